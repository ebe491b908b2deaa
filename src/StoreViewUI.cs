/*
 * Handles the store's screen side: turning the store camera and main window on and off, and
 * sending popups such as receipts, notices, VIP and bonus windows into StoreWindowManager's queue.
 * Each popup prefab is loaded through prefabsFromFolder the first time it is read and then cached
 * in its backing field. Most show methods call EnableStoreCamera before they queue a window. The
 * static ShowStoreWindowAfterReceipts flag, written by several show methods, is read by
 * StoreWindowManager when its queue empties to decide whether the main store window comes back.
 * CloseStore undoes the opening steps and resets specialMode.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreViewUI : MonoSingleton<StoreViewUI>
{
	private StoreReceiptConsolidated _StoreReceiptConsolidated;
	private StoreReceiptQueue _StoreReceiptQueue;
	private StoreClubReceiptDisplay _StoreClubReceiptDisplay;
	private VipHelpWindow _VipHelpWindow;
	private VipStatusWindow _VipStatusWindow;
	private StorePurchaseFailedMessage _StorePurchaseFailedMessage;
	private OutOfCreditsMessage _OutOfCreditsMessage;
	private ScaledUpsell _UpsaleWindow;
	private GeneralStoreMessagePopup _GeneralStoreMessagePopup;
	private ChainBonusWindow _ChainBonusWindow;
	private PyramidBonusWindow _PyramidBonusWindow;
	private SimpleScratchCard _simpleScratchCard;
	public ScratchCard scratchCard;
	
	[SerializeField]
	private Camera StoreCamera;
	[SerializeField]
	private StoreTabs storeTabs;
	[SerializeField]
	private GameObject storeWindow;
	[SerializeField]
	private CameraOperator camOperator;
	
	[SerializeField]
	private ExternalStoreWindowControl externalWindowControl;
	
	[SerializeField]
	public CurrencyStatView statView;
    
	// Special variables
	private PharaohsIdolBonusReceipt pharaohsIdolBonusReceipt;
	
	[SerializeField]
	public StoreWindowManager _StoreWindowManager;
	
	[SerializeField] private PrefabsFromFolder prefabsFromFolder;

    /// <summary>
    /// Read by StoreWindowManager.CloseCurrentWindow once the last queued window closes; the most
    /// recent writer decides, so a later ShowNotification or ShowReceipts call replaces what an
    /// earlier one set.
    /// </summary>
    public static bool ShowStoreWindowAfterReceipts = true;
	
	public UIAtlas StoreAtlas;
	
	public ConsumableAmountPair[] testStoreReceipts;

    private CameraOperator _StoreCameraOperator;

	/// <summary>
	/// Passed to StoreTabs.UpdateForSpecialMode by OpenStore, where only "multiplier" has any
	/// effect; CloseStore sets it back to "none".
	/// </summary>
	public string specialMode = "none";
	/// <summary>
	/// Cleared by the first EnableStoreCamera call that passes true, so the instant stat refresh
	/// happens once per instance.
	/// </summary>
	private bool firstTimeStoreOpened = true;

	#region properties
	/// <summary>
	/// Each window property below loads its prefab on the first read and keeps it. A later read
	/// loads it again only if the cached object compares equal to null, which in Unity also holds
	/// for a destroyed object.
	/// </summary>
	private StoreReceiptConsolidated storeReceiptConsolidated {
        get {
            if( null == _StoreReceiptConsolidated ) {
                _StoreReceiptConsolidated = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<StoreReceiptConsolidated>( false );
            }
            
            return _StoreReceiptConsolidated;
        }
    }
	
	private StoreReceiptQueue storeReceiptQueue {
        get {
            if( null == _StoreReceiptQueue ) {
                _StoreReceiptQueue = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<StoreReceiptQueue>( false );
            }
            
            return _StoreReceiptQueue;
        }
    }

	private StoreClubReceiptDisplay clubPointsReceipt
	{
        get {
            if ( null == _StoreClubReceiptDisplay ) {
                _StoreClubReceiptDisplay = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<StoreClubReceiptDisplay>( false );
            }
            
            return _StoreClubReceiptDisplay;
        }
    }
	
	private VipHelpWindow vipHelpWindow {
        get {
            if( null == _VipHelpWindow ) {
                _VipHelpWindow = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<VipHelpWindow>( false );
            }
            
            return _VipHelpWindow;
        }
    }
	
	private VipStatusWindow vipStatusWindow {
        get {
            if( null == _VipStatusWindow ) {
                _VipStatusWindow = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<VipStatusWindow>( false );
            }
            
            return _VipStatusWindow;
        }
    }

	private StorePurchaseFailedMessage purchaseFailedMessage {
        get {
            if( null == _StorePurchaseFailedMessage ) {
                _StorePurchaseFailedMessage = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<StorePurchaseFailedMessage>( false );
            }
            
            return _StorePurchaseFailedMessage;
        }
    }
	
	private OutOfCreditsMessage OutOfCreditsMessageWindow {
        get {
            if( null == _OutOfCreditsMessage ) {
                _OutOfCreditsMessage = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<OutOfCreditsMessage>( false );
            }
            
            return _OutOfCreditsMessage;
        }
    }
	
	private ScaledUpsell UpsaleWindow {
        get {
            if( null == _UpsaleWindow ) {
                _UpsaleWindow = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<ScaledUpsell>( false );
            }
            
            return _UpsaleWindow;
        }
    }
	
	private GeneralStoreMessagePopup MessagePopup {
        get {
            if( null == _GeneralStoreMessagePopup ) {
                _GeneralStoreMessagePopup = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<GeneralStoreMessagePopup>( false );
            }
            
            return _GeneralStoreMessagePopup;
        }
    }
    
    private ChainBonusWindow chainBonusWindow {
		get {
            if( null == _ChainBonusWindow ) {
                _ChainBonusWindow = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<ChainBonusWindow>( false );
            }
            
            return _ChainBonusWindow;
        }
    }
    
    private PyramidBonusWindow pyramidChainBonusWindow {
		get {
            if( null == _PyramidBonusWindow ) {
                _PyramidBonusWindow = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<PyramidBonusWindow>( false );
            }
            
            return _PyramidBonusWindow;
        }
    }
    
    private SimpleScratchCard simpleScratchCard {
        get {
            if( null == _simpleScratchCard ) {
                _simpleScratchCard = this.prefabsFromFolder.LoadStrictlyTypeNamedPrefab<SimpleScratchCard>( false );
            }
            
            return _simpleScratchCard;
        }
    }
	
	/// <summary>
	/// True only while statView exists, is active and enabled, and still has tick time left;
	/// StoreWindowManager.Update waits for this to turn false before it closes a deactivated
	/// window.
	/// </summary>
	public bool StatIsCountingUp
	{
		get
		{
			if (null == statView) return false;
			
			if (! statView.isActiveAndEnabled) return false;
			
			return (0f < statView.GetTickTimeLeft())? true : false;
		}
	}
	
	/// <summary>
	/// Taken from StoreCamera on first use; CloseStore turns this operator off, while
	/// EnableStoreCamera turns on camOperator.
	/// </summary>
	private CameraOperator StoreCameraOperator
	{
		get
		{
			if(null == _StoreCameraOperator){
				_StoreCameraOperator = StoreCamera.GetComponent<CameraOperator>();
			}
			return _StoreCameraOperator;
		}
	}
	
	#endregion
	
	public void UpdatePackages() {
		
	}
	
	/// <summary>
	/// Reads StoreRootOnDemand.Instance and logs an error when that is null, but returns the
	/// singleton instance in every case.
	/// </summary>
	public static StoreViewUI GetInstance()
	{
		if (null == StoreRootOnDemand.Instance)
			Debug.LogError("Failed to instantiate Store. :(");

		return MonoSingleton<StoreViewUI>.Instance;
	}
	
	/// <summary>
	/// Checks whether or not the store is open.
	/// </summary>
	/// <returns></returns>
	public bool StoreCameraActive() 
	{
		return StoreCamera.gameObject.activeInHierarchy;
	}
	
	/// <summary>
	/// The camera is turned on and the "Store" overlay added only when the camera is not already
	/// active, but OnStoreOpened is posted on every call. Callers passing false skip the instant
	/// refresh and leave firstTimeStoreOpened set.
	/// </summary>
	private void EnableStoreCamera(bool considerFirstTimeOpened = false) {
		
		if (considerFirstTimeOpened && this.firstTimeStoreOpened) {
			this.statView.RefreshLabel (TickUpLabel.TickOptions.Instant);
			this.firstTimeStoreOpened = false;
		}
		
		if(!StoreCameraActive())
		{
			this.camOperator.TurnOn();
			NGUITools.SetActive(this.StoreCamera.gameObject, true);
			
			if (SlotsEngine.Instance)
				SlotsEngine.Instance.AddOverlay("Store");
		}
		
		NotifyStoreOpened();
	}
	
	/// <summary>
	/// Opens the store on the given tab, refreshes its contents and applies
	/// the current special mode.
	/// </summary>
	public void OpenStore(Consumable tab = Consumable.credits, bool forceUpdateStatView = false) {
			
		// Will not update during receipt time.
		EnableStoreCamera(!forceUpdateStatView);
		
		// When forced, the first-open instant refresh was skipped above and the stat view ticks up
		// here instead.
		if (forceUpdateStatView)
			UpdateStatView();
		
		this.ShowStoreWindowUI(true);
		
		// Contents are refreshed before the tab switch is requested; the switch itself finishes at
		// the end of the frame in StoreTabs.
		RefreshTabs();
		storeTabs.SwitchToTab(tab);
		
		storeTabs.UpdateForSpecialMode(this.specialMode);
	}
	
	void NotifyStoreOpened() {
		NotificationCenter.DefaultCenter.PostNotification( this, "OnStoreOpened" );
	}
	
	/// <summary>
	/// Call to close the store.
	/// </summary>
	public void OnClick()
	{
		CloseStore();
	}
	
	/// <summary>
	/// The special mode, the queued windows and the main window are all cleared before the camera
	/// is turned off.
	/// </summary>
	public void CloseStore() {
		
		this.specialMode = "none";
		this.storeTabs.ClearSpecialMode();
		
		this._StoreWindowManager.CloseAndClearWindows();
        
        NGUITools.SetActive( this.storeWindow, false );
        
        // If TurnOff returns false the method stops here: the controller is not told, the stat
        // view is not updated, no data flush is requested and the "Store" overlay stays.
        if( !StoreCameraOperator.TurnOff() ) {
            return;
        }
		
		// Let the store controller know this view is closed.
        MonoSingleton<StoreController>.Instance.HandleStoreClose();
		
		UpdateStatView();
		
		DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
		
		if (SlotsEngine.Instance)
			SlotsEngine.Instance.RemoveOverlay("Store");
	}
	
	// ------------------------------------------------
	
	void Awake()
	{
		statView.SetHoldDisplayValue(true);
		NGUITools.SetActive(statView.gameObject, true);
	}
	
    public void UpdateStatView() {
		statView.RefreshLabel( TickUpLabel.TickOptions.TickUpOnly );
    }
	
	/// <summary>
	/// Does nothing when storeWindow has no StoreFrontWindow; the VIP bar is refreshed only if one
	/// is found under it.
	/// </summary>
	public void UpdateStoreFront() {
		StoreFrontWindow storeFront = this.storeWindow.GetComponent<StoreFrontWindow>();
		
		if (null == storeFront)
			return;
		
		storeFront.Refresh();
		
		VIPBarDisplay vipBar = storeFront.GetComponentInChildren<VIPBarDisplay>();
		
		if (null != vipBar )
			vipBar.Refresh();
	}
	
	/// <summary>
    /// Duplicates the given window and puts the copy in the store window queue.
    /// </summary>
	/// <param name="originalWindow"> The window to duplicate and queue.</param>
    public void QueueWindow(GameObject originalWindow) {
        
        // The copy goes into the queue, not the window that was passed in.
        GameObject window = externalWindowControl.GetDuplicateWindow(originalWindow);
        
        EnableStoreCamera(false);
		
		StoreWindowManager.Instance.Add(window);
    }
	
	/// <summary>
	/// Makes the whole window visible. Private store stuffs.
	/// </summary>
	public void ShowStoreWindowUI( bool isActive )
	{
		if (this.storeWindow.activeSelf == isActive) return;
		
		NGUITools.SetActive(storeWindow, isActive);
	}
	
	public void ShowNotification(string message, PromptType prompt = PromptType.GenericStore, bool messageIsLocalizationKey = false, bool showStoreAfterMessage = false) {
		
        EnableStoreCamera(false);
		
		this.MessagePopup.Setup(message, prompt, messageIsLocalizationKey);
		
		// Set after Setup; when this popup is the last window to close, the main store window
		// comes back only if showStoreAfterMessage was true.
		StoreViewUI.ShowStoreWindowAfterReceipts = showStoreAfterMessage;
		StoreWindowManager.Instance.Add(this.MessagePopup.gameObject);
    }
	
	public void ShowUpsellWindow() {
		
		EnableStoreCamera(false);
		StoreWindowManager.Instance.Add(this.UpsaleWindow.gameObject);
    }
	
	public void ShowOutOfCredits() {
        
		EnableStoreCamera(false);
		StoreWindowManager.Instance.Add(this.OutOfCreditsMessageWindow.gameObject);
    }
	
	public void ShowPurchaseFailed() {
		
		// Taken before EnableStoreCamera turns the camera on, so the main window comes back after
		// the notice only if the store was already open.
		StoreViewUI.ShowStoreWindowAfterReceipts = MonoSingleton<StoreViewUI>.Instance.StoreCameraActive();
		
		EnableStoreCamera(false);
		// With the chain bonus enabled the failure notice goes to the head of the queue and hides
		// the window on screen; otherwise it waits behind the windows already queued.
		if (ChainBonusHandler.isBonusEnabled) {
			statView.RefreshLabel (TickUpLabel.TickOptions.Instant);
			StoreWindowManager.Instance.AddAtBeginig(purchaseFailedMessage.gameObject);
		} else {
			statView.RefreshLabel (TickUpLabel.TickOptions.Instant);
			StoreWindowManager.Instance.Add(this.purchaseFailedMessage.gameObject);
		}
    }
	
	// For display of chain bonus
	public void UpdateUIPrePurchase() {
		statView.RefreshLabel (TickUpLabel.TickOptions.Instant);
		UpdateConsolidatedReceiptPrePurchase ();
	}
	
	private void UpdateConsolidatedReceiptPrePurchase() {
		storeReceiptConsolidated.PrepReceipt ();
	}
	
	public void ShowConsolidatedReceipts(PurchaseModel purchased) {
		
		// Set before the null checks, so with a null purchase the flag still ends up equal to
		// whether the store camera is active.
		StoreViewUI.ShowStoreWindowAfterReceipts = (purchased != null && purchased.ContainsInstruction (PurchaseCommands.Show_Store_After_Receipts)) || MonoSingleton<StoreViewUI>.Instance.StoreCameraActive();
		
		if (purchased == null) {
			Debug.Log("purchased is null");
			return;
		}
		
		if (purchased.EasyAmountsList == null) {
			Debug.Log("easy list is null");
			return;
		}
                   
        // Special case for Deep Pockets purchase
        if (purchased.EasyAmountsListIsEmpty() && purchased.PurchaseType != Consumable.special)
        {
            // Special purchases may have an empty list and still reach ShowReceipt; any other type
            // with no amounts logs a client error and shows nothing.
            D.LogClientError("A purchase of type " + purchased.PurchaseType + " had an empty EasyAmountsList. Couldn't show any receipt!");
            return;
        }
		
		// The camera is turned on only after every check has passed.
		EnableStoreCamera(false);

		storeReceiptConsolidated.ShowReceipt(purchased);
	}
	
	public void QueueStoreTrigger() {
		//::: This trigger fires on ShowStoreReceipts
		storeReceiptQueue.DidShowReceipts = true;
	}
	
	public void ShowReceipts(PurchaseModel purchased){
		
		StoreViewUI.ShowStoreWindowAfterReceipts = (purchased != null && purchased.ContainsInstruction (PurchaseCommands.Show_Store_After_Receipts)) || MonoSingleton<StoreViewUI>.Instance.StoreCameraActive();
		
		if (purchased == null) {
			Debug.Log("purchased is null");
			return;
		}
		
		if (purchased.EasyAmountsList == null) {
			Debug.Log("easy list is null");
			return;
		}
		
		// Unlike ShowConsolidatedReceipts, an empty list ends the call here for every purchase
		// type.
		if (purchased.EasyAmountsListIsEmpty())
			return;
		
		// Passes the flag just computed, and the overload writes the same value back.
		ShowReceipts(purchased.EasyAmountsList, StoreViewUI.ShowStoreWindowAfterReceipts);
	}
	
    public void ShowReceipts(List<ConsumableAmountPair> ezAmounts, bool showStoreAfter = true) {
		
		// Returns before touching the flag or the camera when there are no amounts. Passing true
		// here lets a receipt be the call that performs the first-open instant refresh.
		if (ezAmounts.Count <= 0) return;
		
		StoreViewUI.ShowStoreWindowAfterReceipts = showStoreAfter;
		
		EnableStoreCamera(true);
		
		storeReceiptQueue.ShowStoreReceipts(ezAmounts);
	}
	
	public void ShowClubPointsGained(int amount)
	{
		EnableStoreCamera(false);	// redundant because bonus game is coming from store receipts.
		
		clubPointsReceipt.ShowPointsGained(amount);
	}
	
	/// <summary>
	/// Queues the idol bonus receipt window if it needs displaying.
	/// </summary>
	public void ShowPharaohsIdolBonusReceipt( )
	{
		// Queued only when the static ReceiptNeedsDisplaying is set; this path does not turn on
		// the camera.
		if (PharaohsIdolBonusReceipt.ReceiptNeedsDisplaying)
		{
			StoreWindowManager.Instance.Add(this.pharaohsIdolBonusReceipt.gameObject);
		}
	}
	
	public void ShowScratchCard(PurchaseModel purchase, ScratchCardType scratchCardType)
	{
		EnableStoreCamera (false);
		simpleScratchCard.SetUpScratcher(purchase,scratchCardType);
		StoreWindowManager.Instance.Add(simpleScratchCard.gameObject);
	}
	
	public void ShowVipWindow() {
		EnableStoreCamera(false);
		vipHelpWindow.Init();
		StoreWindowManager.Instance.Add(vipHelpWindow.gameObject);
	}
	
	public void ShowVipStatusWindow(PurchaseModel purchased = null) {
		EnableStoreCamera(false);
		vipStatusWindow.Setup(purchased);
		StoreWindowManager.Instance.Add(vipStatusWindow.gameObject);
	}
	
	/// <summary>
	/// Builds receipts from testStoreReceipts with values 0, 1000, 2000 and so on by index, and
	/// shows them without turning on the camera or changing the flag.
	/// </summary>
	public void OpenStoreReceiptTest() {
		List<ConsumableAmountPair> ectPairs = new List<ConsumableAmountPair>();
		for (int i=0; i<testStoreReceipts.Length; i++) {
			ConsumableAmountPair tempPair = testStoreReceipts[i];
			tempPair.Value = i * 1000;
			
			ectPairs.Add(tempPair);
		}
		
		storeReceiptQueue.ShowStoreReceipts(ectPairs);
	}
	
	public void ShowChainBonusWindow() {
        
        // Don't show.
        if ( ChainBonusHandler.isBonusEnabled == false ) return;

        EnableStoreCamera(false);
        
		// The bonus type chooses the window; any other type queues nothing, although the camera is
		// already on by this point.
		if (ChainBonusHandler.Instance.ChainBonusEnabled == ChainBonusHandler.ChainBonusType.ChainBonus)
		{
			chainBonusWindow.Init ();
        	StoreWindowManager.Instance.Add(chainBonusWindow.gameObject);
		}
		//pyramid win
		else if (ChainBonusHandler.Instance.ChainBonusEnabled == ChainBonusHandler.ChainBonusType.PyramidBonus)
		{
			pyramidChainBonusWindow.Init ();
        	StoreWindowManager.Instance.Add(pyramidChainBonusWindow.gameObject);
		}
	}

	public void ClearStoreWindows() {
		// Checked because the Instance lookup goes through StoreViewUI and can return null.
		if ( StoreWindowManager.Instance != null ) {
			StoreWindowManager.Instance.CloseAndClearWindows();
		}
	}
	
	#region store refresh
	public void RefreshTabs()
	{
		storeTabs.RefreshTabContents();
	}
	#endregion
}
