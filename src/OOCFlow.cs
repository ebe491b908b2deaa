using UnityEngine;

/// <summary>
/// This handles the logic for all of the OOC flows
/// </summary>
public class OOCFlow : MonoBehaviour
{
    public const string WhaleFlow = "WhaleFlow";
    public const string PurchaserFlow = "PurchaserFlow";
    public const string NonPurchaserFlow = "NonPurchaserFlow";

    [SerializeField]
    private bool logDebug;

    /// <summary>
    /// Found lazily in the scene and cached; stays null when no OOCFlow exists, and Show and Log
    /// then throw.
    /// </summary>
    private static OOCFlow instance;
    public static OOCFlow Instance {
        get {
            if (instance == null) instance = FindObjectOfType<OOCFlow>();
            return instance;
        }
    }

    private bool ShowAd;
    private bool showDisplayAd;
    private bool OOCFlowWaitingForStoreClose;
    private decimal initialPlayerAmount;

    protected bool showing;     // Bool that tracks whether the first ooc window is showing, will be turned off when the margin put on the OOC flow is released,
                                // so the user can't queue up lots of OOC windows
    
    public static bool Showing {
        get {
            if (Instance == null) return false;
            return Instance.showing;
        }
    }

    public bool ShowDisplayAd {
        get {
            return showDisplayAd;
        }
    }

    /// <summary>
    /// Subscribes by method name, so OnStoreClose and OnSalesClosed must keep these exact names.
    /// </summary>
    void Awake()
    {
        pririto.events.NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
        pririto.events.NotificationCenter.DefaultCenter.AddObserver(this, "OnSalesClosed");
        
    }

    /// <summary>
    /// Runs the out-of-credits sequence: message, optional consolation, sale, then waits for the
    /// store to close. The showing flag blocks re-entry until the flow ends.
    /// </summary>
    public static void Show()
    {
        if (Instance.showing) return; // The windows is already showing, our margin is still on
        Instance.showing = true;

        if (ButtonAutoSpin.Instance != null) // Cancel autospin anywhere where we're going to show an OOC flow
            ButtonAutoSpin.Instance.CancelAutoSpin();

        ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>((int)metaPopupId.OutOfCredits, true);

        // When a consolation award is shown, the rest of the flow is skipped and the guard is
        // released so a later OOC can run.
        if (ConsolationAward.TryShowConsolation()) {
            Log("CS: Purchaser is Whale with consolation. Aborting.");
            Instance.showing = false;
            return;
        }

        if (MonoSingleton<SaleWindowManager>.Instance != null) {
            PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Auto_Sale_Popup_Game;
            MonoSingleton<SaleWindowManager>.Instance.ShowCurrentSale(11);
        }

        // Make sure the OOC still exists after showing the OOC message
        if (null == Instance)
            return;

        // Stores the credits held now; OnStoreClose and OnSalesClosed compare against it to spot a
        // purchase.
        Instance.initialPlayerAmount = App.Player.credits;

        var flowToShow = FlowToShow();
        Log("CS: FLOW TO SHOW= " + flowToShow);
        switch (flowToShow)
        {
            case NonPurchaserFlow:
                Instance.showDisplayAd = true;
                break;
        }

        // OnStoreClose acts only while this is set, so it continues the flow once per Show.
        Instance.OOCFlowWaitingForStoreClose = true;      
    }

    /// <summary>
    /// A credit gain since Show is treated as a purchase and ends the flow without offers or ads.
    /// </summary>
    void OnStoreClose()
    {        
        if (App.Player.credits > initialPlayerAmount)
        {
            CancelFlow();
            return;
        }

        // Shows the more-games popup if allowed; otherwise goes straight to the ad step.
        if (OOCFlowWaitingForStoreClose)
        {
            Log("CS: Showing network bonus prompt");

            if (MoreGamesBonusManager.CanShowMoreGames)
            {
                ConnectionlessPopupManager.EnableWindow<MoreGamesPopup>((int)metaPopupId.MoreGamesPopup, true);
            }
            else
            {
                OnMoreGamesClosed();
            }

            OOCFlowWaitingForStoreClose = false;
        }
    }


    /// <summary>
    /// Should be called from the window closes
    /// </summary>
    public static void OnMoreGamesClosed()
    {
        // Returns early when no flow is active, so a second close call cannot show a second ad.
        if (Instance == null || !Instance.showing) return;       // We hit a case where two additional OOC popups were triggered at the same time

        Instance.DisplayAd();
        Instance.showing = false;
    }

    /// <summary>
    /// Only ends the flow when credits rose; otherwise the flow keeps waiting for the store to
    /// close.
    /// </summary>
    void OnSalesClosed()
    {
        if (App.Player.credits > initialPlayerAmount)
        {
            CancelFlow();
            return;
        }
    }

    /// <summary>
    /// Shows one interstitial only for non-purchasers flagged in Show, and clears the flag so it
    /// plays once.
    /// </summary>
    public void DisplayAd()
    {
        Log("CS: ON STORE CLOSE OOC showDisplayAd=" + this.showDisplayAd + " !IsPurchaser()=" + !AdsWrapper.IsPurchaser());
        if (this.showDisplayAd && !AdsWrapper.IsPurchaser())
        {
            this.showDisplayAd = false;
            Log("CS: Showing an ad!");
            AdsWrapper.ShowInterstitial(InterstitialContext.OOCFLOW);
        }
    }

    /// <summary>
    /// Resets every flow flag so the next out-of-credits event starts a new flow.
    /// </summary>
    public void CancelFlow()
    {
        this.showDisplayAd = false;
        this.OOCFlowWaitingForStoreClose = false;
        this.showing = false;
    }

    public static string FlowToShow() {
        if (AdsWrapper.IsPurchaser()) {
            return PurchaserFlow;
        } else {
            return NonPurchaserFlow;
        }
    }

    private static bool IsFirstTimer()
    {
        return GetTimesGoneOOC()==0 && App.Player.TotalPurchase<=0;
    }

    private static int GetTimesGoneOOC()
    {
        return PlayerPrefs.GetInt("times_ooc",0);
    }

    /// <summary>
    /// Counts from 1 on the first call, but returns 0 then, not the stored value.
    /// </summary>
    private static int IncrementTimesOOC()
    {
        int value = 0;
        if (PlayerPrefs.HasKey("times_ooc"))
        {
            value = PlayerPrefs.GetInt("times_ooc");
            value++;
            PlayerPrefs.SetInt("times_ooc", value);
        }
        else
        {
            PlayerPrefs.SetInt("times_ooc", 1);
        }
        PlayerPrefs.Save();

        return value;
    }

    /// <summary>
    /// Logs at error level only when logDebug is set on the instance.
    /// </summary>
    static void Log(string message) {
        if (Instance.logDebug)
            Debug.LogError(message, Instance.gameObject);
    }
}
