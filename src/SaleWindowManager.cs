/*
 * Decides which sale popup to show and when. It reads the current sale from SalesHandler, maps the
 * sale type to a prefab under prefabs/SaleWindows/, loads and caches that window under the sales
 * camera, and hands it the sale. Checks run two seconds after Start, on resume from pause, every
 * 60 frames, and when a window reports expiry; these show only an unseen sale while a menu scene
 * is loaded. Global events, deeplink promos and store closing can instead force a specific sale.
 * The entry point of an auto-shown sale is kept for Purchase and reset to Resumed afterwards or
 * when sales close.
 */
using Com.EpixCode.Util.Events.EpixEvents;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class SaleWindowManager : MonoSingleton<SaleWindowManager>
{
    #region NGUI EVENTS

    public const string ShowSaleWindowEvent = "OnShowSaleWindow";
    public const string ShowActiveSaleWindowEvent = "OnShowCurrentSaleWindow";

    #endregion

    private bool isLobby
    {
        // True when the active scene name contains "menu" in any case, for example "MainMenu".
        get { return (UnityEngine.Application.loadedLevelName.ToLower().Contains("menu")); }
    }

    public void UpdateProgression()
    {
        CheckIn();
        ShowOnlyIfNewSale();
    }

    /// <summary>
    /// HideAll runs before the null check, so a sale with no window, such as a subscription, still
    /// hides every other sale window. forceOverMonolith applies to a single show and is then reset.
    /// </summary>
    public void ShowCurrentSale(int priority = 110)
    {
        if (currentSale != null)
        {
            currentWindow = PickWindowForSale(currentSale);
            HideAll(currentWindow);
            if (currentWindow == null)
                return;
            currentWindow.SetCurrentSale(currentSale);
            currentWindow.CheckIn();
            ConnectionlessPopupManager.EnableWindow<SalesTrigger>(priority, !forceOverMonolith);
            forceOverMonolith = false;
        }
    }

    public void ShowActiveSale(int priority = 110)
    {
        bool isHighRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false);
        TimedSale activeSale = DefaultHandler<TimedSalesHandler>.Instance.GetFirstActiveLTO(isHighRoller);
        // Does nothing when no active limited-time offer is returned.
        if (activeSale == null)
            return;
        SetSaleAndShow(activeSale.saleType, false, priority);
    }

    /// <summary>
    /// Asks the handler for the given type through ForceSpecificSale, then reads the current sale
    /// back with CheckIn before showing it, so the window shows whatever the handler holds after
    /// that call.
    /// </summary>
    public void SetSaleAndShow(SaleType saleType, bool forceOverMonolith = false, int priority = 110, float price = 0, string extraInfo = "")
    {
        this.forceOverMonolith = forceOverMonolith;
        DefaultHandler<SalesHandler>.Instance.ForceSpecificSale(saleType, price, extraInfo);
        CheckIn();
        ShowCurrentSale(priority);
    }

    /// <summary>
    /// Called by a window whose sale stopped being valid; reloading the sale and the lobby-only
    /// unseen check decide whether a replacement appears.
    /// </summary>
    public void SaleExpired()
    {
        UpdateProgression();
    }

    #region EVENTS

    public void ShowOnClick(IEventObject evento = null)
    {
        ShowCurrentSale();
    }
    public void ShowActiveOnClick(IEventObject evento = null)
    {
        ShowActiveSale();
    }

    public void ShowWindow()
    {
        if (currentWindow)
        {
            currentWindow.Show();
        }
        else
        {
            //send a call so that the preload isn't paused forever
            NotificationCenter.DefaultCenter.PostNotification(this, "OnSalesClosed");
            Debug.LogError("SaleWindowManager.ShowWindow() called but no current sale window is assigned! CurrentSale: " + (currentSale == null ? "null" : currentSale.saleType.ToString()));
        }
    }

    public void CloseCurrentWindow()
    {
        if (currentWindow)
        {
            currentWindow.Hide();
        }
    }

    /// <summary>
    /// Runs whenever an OnSalesClosed notification arrives, including those posted by windows and
    /// by ShowWindow, and clears any pending entry point.
    /// </summary>
    private void OnSalesClosed()
    {
        SaleEntryPoint = TrackerPurchasePoints.Resumed;
    }

    /// <summary>
    /// An entry point other than Resumed is used for this purchase only and then cleared; with
    /// Resumed, the proxy's current purchase point is left unchanged. The purchase id comes from
    /// the manager's current sale, not the window's.
    /// </summary>
    public void Purchase()
    {
        if (SaleEntryPoint != TrackerPurchasePoints.Resumed)
        {
            PurchaseProxy.CurrentPurchasePoint = SaleEntryPoint;
            SaleEntryPoint = TrackerPurchasePoints.Resumed;
        }

        PurchaseProxy.PurchaseSale(SalesHandler.GetPurchaseIdBySale(currentSale), currentSale.saleType, currentSale.originalPrice);
    }
    #endregion

    private static bool simulateForceShow = false;
    /// <summary>
    /// Schedules the same check as Start with three extra seconds, five seconds in total.
    /// </summary>
    public static void SimulateStart(bool forceShow = false)
    {
        if (MonoSingleton<SaleWindowManager>.Instance == null)
        {
            Debug.LogWarning("CS:::null");
            return;
        }
        simulateForceShow = forceShow;
        MonoSingleton<SaleWindowManager>.Instance.DoAsync(3f);
    }

    #region private
    public const string folder = "prefabs/SaleWindows/";
    [SerializeField]
    private GameObject salesCamera;
    [SerializeField, Tooltip("Background that is activated when any window is active")]
    public UIPanel background;
    /// <summary>
    /// Last sale that CheckIn read from SalesHandler; when it is null, ShowCurrentSale does
    /// nothing.
    /// </summary>
    private Sale currentSale;
    private SaleWindow currentWindow;
    /// <summary>
    /// Window cache keyed by prefab name plus sale type, for example
    /// "ReminderWindow_vip_remindervip_reminder"; it is created in Awake.
    /// </summary>
    private Dictionary<string, SaleWindow> saleWindows;
    private bool forceOverMonolith;
    private TrackerPurchasePoints SaleEntryPoint;

    private void CheckIn(IEventObject evento = null)
    {
        currentSale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
    }

    private void ShowOnlyIfNewSale()
    {
        if (currentSale == null || currentSale.seen || !isLobby)
            return;
        if (!isLobby)
            SaleEntryPoint = TrackerPurchasePoints.Auto_Sale_Popup_Game;
        else
            SaleEntryPoint = TrackerPurchasePoints.Auto_Sale_Popup_Lobby;
        ShowCurrentSale();
    }

    /// <summary>
    /// Unity passes false on resume, which schedules a check two seconds later.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
            DoAsync();
    }

    /// <summary>
    /// Deals with a specific async method to check with sales handler and show a window if necessary
    /// </summary>
    /// <param name="simulatedDelay">The delay in seconds param</param>
    private void DoAsync(float simulatedDelay = 0f)
    {
        MonoSingletonSelfGenerating<AsyncExecution>.Instance.Async(InvokedCheckIn, 2f + simulatedDelay);
    }

    /// <summary>
    /// A pending deeplink promo is shown first at priority 115 with its price, then reset to the
    /// default type and to 1.99 so it fires once. The regular check that follows shows only an
    /// unseen sale in a menu scene.
    /// </summary>
    private void InvokedCheckIn()
    {
        if (DeeplinkComponent.Promo != SaleType.SLC_default_saletype)
        {
            SetSaleAndShow(DeeplinkComponent.Promo, false, 115, DeeplinkComponent.PromoPrice);
            DeeplinkComponent.Promo = SaleType.SLC_default_saletype;
            DeeplinkComponent.PromoPrice = 1.99f;
        }
        CheckIn();
        ShowOnlyIfNewSale();
    }

    public void ShowBackground(bool state)
    {
        if (background)
            NGUITools.SetActive(background.gameObject, state);
    }

    /// <summary>
    /// Reopens a sale only when the purchase carries Show_Sale_After_Store, and shows it whether or
    /// not it was already seen.
    /// </summary>
    public void OnStoreClose(PurchaseModel currentPurchase)
    {
        if (!currentPurchase.ContainsInstruction(PurchaseCommands.Show_Sale_After_Store))
            return;
        CheckIn();
        ShowCurrentSale();
    }

    #endregion

    #region MonoBehaviour

    void Start()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSaleStarted");
        DoAsync();
    }

    void OnDestroy()
    {
        this.RemoveGlobalEventListener(ShowSaleWindowEvent, ShowOnClick);
        this.RemoveGlobalEventListener(ShowActiveSaleWindowEvent, ShowActiveOnClick);
    }

    int currentFrame = 0;
    void Update()
    {
        currentFrame++;

        // Every 60 frames, about once a second at 60 fps, the current sale is reloaded and shown
        // if it is new.
        if ((currentFrame % (60)) == 0)
        {
            currentFrame = 0;
            UpdateProgression();
        }
    }

    static bool initialized;
    /// <summary>
    /// The static initialized flag keeps the first instance: only it persists across scenes and
    /// registers listeners, and any later copy destroys itself.
    /// </summary>
    void Awake()
    {
        if (!initialized)
        {
            DontDestroyOnLoad(gameObject);
            this.AddGlobalEventListener(ShowSaleWindowEvent, ShowOnClick);
            this.AddGlobalEventListener(ShowActiveSaleWindowEvent, ShowActiveOnClick);
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSalesClosed");
            if (saleWindows == null)
            {
                saleWindows = new Dictionary<string, SaleWindow>();
            }
            initialized = true;
        }
        else
            Destroy(gameObject);
    }

    #endregion

    /// <summary>
    /// Hides all SaleWindows except the given one.
    /// </summary>
    /// <param name="currentWindow"></param>
    public void HideAll(SaleWindow currentWindow = null)
    {
        // Searches the camera's children on each call, so windows outside the cache are hidden
        // too; without includeInactive, only active windows are found. This local array hides the
        // cache field of the same name.
        var saleWindows = salesCamera.GetComponentsInChildren<SaleWindow>();
        for (var i = 0; i < saleWindows.Length; i++)
        {
            if (saleWindows[i] != currentWindow)
                saleWindows[i].Hide();
        }
    }

    private SaleWindow PickWindowForSale(Sale sale)
    {
        // Reminders load "ReminderWindow_" plus the type name. Game of the week and seasonal sales
        // load a prefab named after the type, the VIP locked machine has its own window, and other
        // timed sales share one window. Seasonal is tested before the timed cases.
        switch (sale.saleType)
        {
            case SaleType.non_purchasers_reminder:
            case SaleType.vip_reminder:
                return LoadSaleWindow("ReminderWindow_" + sale.saleType.ToString());
            case SaleType.game_of_the_week:
                return LoadSaleWindow(sale.saleType.ToString());
            case SaleType.subscription:
                ShowSubscriptionWindow();
                return null;
            default:
                if (sale.IsSeasonalSale)
                {
                    return LoadSaleWindow(sale.saleType.ToString());
                }
                else if (sale.saleType == SaleType.TimedSaleSS_VipLockedMachine)
                {
                    return LoadSaleWindow("SaleWindow_VipUnlockMachine");
                }
                else if (sale.IsTimedSale)
                {
                    return LoadSaleWindow("SaleWindow_LimitedTimeOffers");
                }
                else
                {
                    Debug.LogError("SaleWindowManager - PickWindowForSale: Error trying to load the GameObject window for sale " + sale.saleType.ToString(), this);
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// Marks the sale seen and saves it, so automatic checks do not show it again.
    /// </summary>
    private void ShowSubscriptionWindow()
    {
        //hide all as most likely the user is coming from a notification and will show a random sale window
        HideAll();
        ConnectionlessPopupManager.EnableWindow<SubscriptionWindow>(128, true);
        DefaultHandler<SalesHandler>.Instance.GetCurrentSale().seen = true;
        DefaultHandler<SalesHandler>.Instance.SaveCurrentSale();
    }

    /// <summary>
    /// A cached entry whose object was destroyed compares equal to null under Unity's overloaded
    /// ==, so it is loaded again.
    /// </summary>
    private SaleWindow LoadSaleWindow(string prefabName)
    {
        string storedKey = prefabName + currentSale.saleType.ToString();
        if (saleWindows.ContainsKey(storedKey) && saleWindows[storedKey] != null)
        {
            return saleWindows[storedKey];
        }
        GameObject prefab = Resources.Load<GameObject>(Path.Combine(folder, prefabName));
        if (prefab == null)
        {
            D.LogClientError("NA", "default", this,
                "SalesHandler :: No  window prefab found for type ", prefabName,
                ". Skipping LoadPrefab and hoping it exists within some other window root. Check for other errors relating to type ", prefabName);
            return null;
        }

        // The caller then gets null and shows no window.
        if (transform.Find(prefab.name))
        {
            // alredy instanced
            return null;
        }

        // AddChild parents the copy under the sales camera. OnLoadedAsset then restores the
        // prefab's local transform, takes the camera's layer, and names the copy after the prefab.
        var go = NGUITools.AddChild(salesCamera, prefab);
        OnLoadedAsset(go, prefab);
        var saleWindow = go.GetComponent<SaleWindow>();

        if (saleWindow == null)
        {
            return null;
        }

        if (saleWindows.ContainsKey(storedKey))
        {
            saleWindows[storedKey] = saleWindow;
        }
        else
        {
            saleWindows.Add(storedKey, saleWindow);
        }
        return saleWindow;
    }

    private void OnLoadedAsset(GameObject go, GameObject prefab)
    {
        var t = go.transform;
        t.localPosition = prefab.transform.localPosition;
        t.localRotation = prefab.transform.localRotation;
        t.localScale = prefab.transform.localScale;
        go.layer = salesCamera.layer;
        go.name = prefab.name;
    }
}
