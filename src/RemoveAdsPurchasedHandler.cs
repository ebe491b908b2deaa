using UnityEngine;
using System;

/// <summary>
/// Removes ads when purchased
/// </summary>

public class RemoveAdsPurchasedHandler : SpecialPurchaseHandler {

    public static event EventHandler RemoveAdsPurchased;

	public override string PackageId {
		get {
			return App.Configuration.appConfig.Key("noAdsUpgrade");
		}
	} // entry in settings.plist to check against

    public static bool PurchasedRemoveAds {
        get {
            // Purchase writes 2, so a stored 1 still counts as not purchased.
            return PlayerPrefs.GetInt(noAdsKey, 0) > 1; // anything > 1 means they bought the ads
        }

        set {
            PlayerPrefs.SetInt(noAdsKey, (value ? 2 : 0));
        }
    }

    /// <summary>
    /// False before storage exists or while the ADS feature is locked; otherwise defers to the ad
    /// wrapper.
    /// </summary>
    public static bool PlayerSeesAds {
        get {
            // has player upgraded to be able to see the ad    
            if (App.Storage == null) {

                return false;
            }
            else if (!FeatureLocker.IsFeatureUnlocked("ADS", 9)) {
                return false;
            }

            return AdsWrapper.InterstitialAdsEnabled();
        }
    }

    /// <summary>
    /// Handles actually removing ads for now
    /// </summary>

	public override void HandlePurchase(ref PurchaseModel purchased) {
        Debug.Log("PURCHASED NO ADS");
        // Written and saved to PlayerPrefs first so the flag persists even if the later server
        // flush or state save fails.
        PlayerPrefs.SetInt(noAdsKey, 2);
        PlayerPrefs.Save();
        App.Player.no_ads = 2;
        App.Player.MaxItemPurchased = "removeads1";
        // Adds a fixed amount to lifetime spend; this value feeds UIPlayerCard's spending display.
        App.Player.TotalPurchase += 2.99f; // dealing with no versioning of global data
        DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
        App.Player.SaveState();
        // Listeners are raised only after local and player state have been updated.
        RaiseRemoveAdsPurchased();
        StoreController.GetInstance().ShowNotification("remove_ads_thank_you", PromptType.OK);
	}

    public override bool CanHandlePurchase(string id) {
        return id == PackageId;
    }

    private static string noAdsKey = "player_no_ads";

	bool initialized;

    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

    void OnDataReady() {
        Initialize();
    }

    /// <summary>
    /// Guards against running twice when OnDataReady arrives again.
    /// </summary>
    void Initialize() {
        // avoid disabling on reset
        if (initialized) {
            return;
        }

        this.initialized = true;
    }

    void RaiseRemoveAdsPurchased() {
        EventHandler handler = RemoveAdsPurchased;
        if (handler != null) {
            handler(this, EventArgs.Empty);
        }
    }
}
