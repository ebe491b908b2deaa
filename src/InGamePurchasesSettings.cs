/// <summary>
/// Builds the list of in-app product ids for the running game: the configured no-ads upgrade key
/// always comes first, followed by fixed bundle ids only when the game is the fairytale or
/// power-spin slots.
/// </summary>
public class InGamePurchasesSettings 
{
	public static System.Collections.Generic.List<string> GetInGamePurchases () 
	{
		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
		result.Add (App.Configuration.appConfig.Key("noAdsUpgrade"));
		
		if (SlotsApp.game == GlobalGameNames.GameNames.fairytaleSlots)
		{
			result.Add ("slots_fairy_tale_buyboth1");
		}
		
		if (SlotsApp.game == GlobalGameNames.GameNames.powerSpinSlots)
		{
			result.Add ("slots_powerspin_6");
			
			result.Add ("slots_powerspin_7");
			
			result.Add ("slots_powerspin_8");	
		}
		return result;
	}
}
