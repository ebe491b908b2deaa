/*
 * Routes every in-app purchase through one static entry point that prepares a PurchaseModel and
 * then hands it to App.Purchases. Buttons carrying PurchasePointTracker write the shared
 * CurrentPurchasePoint when clicked. Purchase later copies that point into any model that arrived
 * without one, so the click must happen before the purchase call. PurchaseSale and
 * PurchaseRemoveAds only build a model with an extra instruction and then funnel into the same
 * Purchase method. The pause intent and the IAP-window flag are set before the store call, but the
 * intent event is tracked only after the store reports that the purchase started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stores the string value of a Consumable and the corresponding decimal value.
/// </summary>
[System.Serializable]
public class ConsumableAmountPair : SerializableKeyValuePair<Consumable, decimal>
{
    public ReceiptType ReceiptType;
    public int Scale = 1;

    /// <summary>
    /// Leaves ReceiptType at the enum's default value and Scale at its initialiser of 1.
    /// </summary>
    public ConsumableAmountPair(Consumable key, decimal value)
    {
        Key = key;
        Value = value;
    }

    /// <summary>
    /// A call with only a key and a value binds to the two-argument constructor, because C# prefers
    /// the overload that needs no optional defaults.
    /// </summary>
    public ConsumableAmountPair(Consumable key, decimal value, int scale = 1, ReceiptType receiptType = ReceiptType.NONE)
    {
        Key = key;
        Value = value;
        Scale = scale;
        this.ReceiptType = receiptType;
    }
}

public class PurchaseUserInfo
{
    public float total_purchase = 0f;

    public PurchaseUserInfo()
    {

    }

    public override string ToString()
    {
        return string.Format("[PurchaseUserInfo] total_purchase: {0}", total_purchase);
    }
}

/// <summary>
/// Attatch a PurchasePointTracker to UI buttons that show an in-app purchase event.  This
/// will track what user interface elements cause a briefing to trigger, so we can see where
/// our purchases are coming from.
/// </summary>
public class PurchasePointTracker : MonoBehaviour
{
    [SerializeField]
    private TrackerPurchasePoints currentPoint;

    /// <summary>
    /// Must run before the store opens, because it sets the shared point that Purchase copies into
    /// models that have none.
    /// </summary>
    private void OnClick()
    {
        PurchaseProxy.CurrentPurchasePoint = currentPoint;

        // The lobby store button also lives in the game scene, where it is tagged Store_Game_Button
        if (currentPoint == TrackerPurchasePoints.Store_Lobby_Button && Application.loadedLevelName.Contains("Game"))
        {
            PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Store_Game_Button;
        }

        // Counts a store visit for every tracked click, whether or not a purchase follows.
        AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Visit_Store);
    }
}

/// <summary>
/// 	Purchasing APIs.
/// </summary>
public class PurchaseProxy
{
    /// <summary>
    /// Shared by all callers and never reset after a purchase, so a later purchase without its own
    /// point inherits the last clicked button.
    /// </summary>
    private static TrackerPurchasePoints currentPurchasePoint = TrackerPurchasePoints.None;

    /// <summary>
    ///   The current purchase point. This is used to track what UI elements lead to the user coming to the store.
    ///   See PurchasePointTracker.
    /// </summary>
    /// <value>The type of the current purchase.</value>
    public static TrackerPurchasePoints CurrentPurchasePoint
    {
        get
        {
            return currentPurchasePoint;
        }
        set
        {
            currentPurchasePoint = value;
        }
    }

    /// <summary>
    /// Gets the prefix prepended to purchase ids. Currently no prefix is used.
    /// </summary>
    /// <returns></returns>
    private static string GetPurchasePrefix()
    {
        return string.Empty;
    }

    /// <summary>
    /// Purchase the specified SKU.
    /// </summary>
    /// <param name="sku">Sku.</param>
    public static void Purchase(string sku)
    {
        Purchase(new PurchaseModel(){Id = sku});
    }
	
    /// <summary>
    /// 	Makes a call to native store functions to display the purchase screen for the given purchase.
    /// </summary>
    /// <param name='purchase'>
    /// 	Purchase.
    /// </param>
	public static void Purchase(PurchaseModel purchase)
	{
	    // A missing store is only logged; the purchase still goes ahead.
	    if (StoreRootOnDemand.Instance == null)
	    {
	        UnityEngine.Debug.LogError("Failed to instantiate Store. :(");
	    }

        // remove any credits already in the model so they are not doubled
	    if (purchase.Credits != 0)
	    {
            UnityEngine.Debug.LogWarning("Tried to make a purchase on purchase procy w/ a non-empty purchase model. This would cause credits to be unexpectedly doubled.");
            // Adding the negative of the current total cancels it: a model whose Credits reads 500
            // gets a reward of -500 credits.
            purchase.AddReward(Consumable.credits.ToString(), -purchase.Credits);
        }
        
	    string purchasePrefix = GetPurchasePrefix();

        purchase.Id = purchasePrefix + purchase.Id;

        // A point set explicitly by the caller wins; only None is replaced by the shared value.
        if (purchase.TrackerPurchasePoint == TrackerPurchasePoints.None)
        {
            purchase.TrackerPurchasePoint = currentPurchasePoint;
        }

        // Posted before the store call, so listeners are notified even if the purchase then fails
        // to start.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnPurchaseIntent");

        // indicate the app will be paused for a transaction in progress.
		TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Transaction;

        // Indicate the IAP window is being shown so we know if we need to pause
        AdsWrapper.ShowingIAPWindow = true;
				
        // Actually start the purchase
        bool purchaseStarted = App.Purchases.Purchase(purchase);

        // Do not track the intent if the purchase did not start.
        if (!purchaseStarted)
        {
            // Returns with ShowingIAPWindow and the transaction pause intent still set.
            return;
        }

        var parameters = new Dictionary<string, object>();
        parameters.Add("sku", purchase.Id);
        parameters.Add("Long Session", SlotsRNGGod.longSessionGained);

        App.Tracker.track(Events.PURCHASE_INTENT, parameters, false);
    }
	
	/// <summary>
	/// 	Makes a call to native store functions to display the purchase screen for the given Item Sku.
	/// 
	/// 	Launch a sale with this API. Do not use Purchase() directly
	/// </summary>
	/// <param name='sku'>
	/// 	Sku.
	/// </param>
	/// <param name='saleType'>
	/// 	Sale type.
	/// </param>
	/// <param name='originalPrice'>
	/// 	Original price without the discount.
	/// </param>
	public static void PurchaseSale(string sku, SaleType saleType, float originalPrice)
	{
        PurchaseModel pm = new PurchaseModel();
        pm.Id = sku;
        pm.SaleType = saleType;
        pm.AddInstruction(PurchaseCommands.Process_Sale);
        // TargetSalePrice receives the original, undiscounted price that was passed in, not the
        // sale price.
        pm.TargetSalePrice = originalPrice;

	    Purchase(pm);
	}

    public static void PurchaseRemoveAds(string sku)
    {
        PurchaseModel pm = new PurchaseModel();
        pm.Id = sku;
        // The instruction is carried on the model; Purchase itself does not act on it.
        pm.AddInstruction(PurchaseCommands.Show_Remove_Ads_Message);

        Purchase(pm);
    }
}
