// Whether a store purchase is under way (the store window is up), so pauses caused by it are not treated as the player leaving.
public static class InAppPurchasesManager
{
	public static bool inPurchaseIntent
	{
		get { return AdsWrapper.ShowingIAPWindow; }
	}
}
