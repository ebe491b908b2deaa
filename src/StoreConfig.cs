using UnityEngine;

/// <summary>
/// The per-game store settings asset: the product ids sold, the subscription, the store tabs, the
/// features switched on and the currency theme.
/// </summary>
public class StoreConfig : ScriptableObject
{
	/// <summary>
	/// The store's product ids; the first is a credits pack named "&lt;base&gt;_credits..".
	/// </summary>
	public string[] purchasePackages = new string[0];

	/// <summary>
	/// The subscription's product id.
	/// </summary>
	public string subscription = string.Empty;
	public Consumable[] availablePurchases = new Consumable[0];
	public bool SubscriptionsEnabled;
	public bool scratchCardEnabled;

	/// <summary>
	/// The sale price of the pack marked most popular.
	/// </summary>
	public float MostPopularPackPrice;
	public StoreCurrencyTheme CurrencyTheme = new StoreCurrencyTheme();

	public string[] PurchasePackages
	{
		get { return purchasePackages; }
	}
}
