/// <summary>
/// Opens the purchase path at start: App.Purchases is created with the game's products and
/// subscription from its store settings.
/// </summary>
public class PurchasesComponent : AppComponent
{
	public PurchasesComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "PurchasesComponent";
	}

	public override void onStartApp()
	{
		if (App.Purchases != null)
		{
			return;
		}
		StoreConfig store = App.Configuration.storeConfig;
		App.Purchases = new PurchasesHandler(store == null ? new string[0] : store.purchasePackages, store == null ? null : store.subscription);
	}
}
