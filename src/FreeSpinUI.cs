/*
 * Builds and runs the free-spin interface for whichever slot machine is loaded, as a singleton
 * component. Awake adds the free-spin UI prefabs listed in the current machine definition as
 * children, or falls back to PrefabsFromFolder.Init when there is no definition. It then caches
 * typed references to the machine, subscribes to spin notifications and fills any unassigned
 * window field by searching its children. A free-spin round moves `status` from Disabled to
 * InProgress in StartFreeSpin, to Ended in EndFreeSpinDelayed, and back to Disabled in
 * FinishedUIResult. OnSpinStarted and OnSpinEnded drive per-machine streak and respin effects by
 * comparing the spin type just played with the next token.
 */
#region Namespaces
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#endregion

/// <summary>
/// Awake calls GetComponent&lt;PrefabsFromFolder&gt;() and uses the result without a null check, so
/// this attribute is what guarantees the component is present.
/// </summary>
[RequireComponent(typeof(PrefabsFromFolder))]
public class FreeSpinUI : MonoSingleton<FreeSpinUI>
{
	/// <summary>
	/// Delay in seconds that UpdateFreeSpinsText waits before refreshing the payout label when the
	/// coin display mode is NO_COIN_FLY.
	/// </summary>
	public const float		TIME_FOR_COINS_TO_FLY_IN = 0.35f;
	
	//---------------------------------------------------------------------------
	#region Variables
	//---------------------------------------------------------------------------

	[ReadOnlyInInspector]
	public FreeSpinStartBar freeSpinStartBar = null;

	/// <summary>
	/// Hidden in Start and shown or hidden with its tween by SpinHUDSetActive; most methods that
	/// touch it check for null first, because a machine definition may not include it.
	/// </summary>
	[ReadOnlyInInspector]
	public FreeSpinStatusBar freeSpinStatusBar = null;

	[ReadOnlyInInspector]
	public FreeSpinResults   freeSpinResults = null;

	[ReadOnlyInInspector]
	public FreeSpinFlyingStarsPanel flyingStarParent = null;

	/// <summary>
	/// Opened through the window manager by StartChooseABonus, which EndFreeSpinDelayed invokes
	/// only for FiveStar machines.
	/// </summary>
	[ReadOnlyInInspector]
	public ChooseABonus	chooseABonus;

	/// <summary>
	/// Filled by SetupFreeSpinWindows with the last WinMessage found among the children;
	/// freeSpinReachedBonusStar logs an error instead of showing when it is null.
	/// </summary>
	[ReadOnlyInInspector]
	public WinMessage 	additionalSpinsMessage;

	/// <summary>
	/// Its visible stars are reset each time the spin HUD is switched on in yieldSpinUISetActive.
	/// </summary>
	[ReadOnlyInInspector]
	public BonusStarsBar bonusStarsBar;

	[ReadOnlyInInspector]
	public FiveStarFillBar	fiveStarsFillBar;

	[ReadOnlyInInspector]
	public AtlantisCityResults atlantisCityResults;

	[ReadOnlyInInspector]
	public AtlantisCityStarsBonus atlantisCityStarsBonus;
	[ReadOnlyInInspector]
	public BirthdayPartyChoiceSelection birthdayPartyChoice;

	[ReadOnlyInInspector]
	public FreeSpinLockedSymbolsIndicator respinLockedSymbolsIndicator;

	[ReadOnlyInInspector]
	public GoldenDragonUI	goldenDragonUI;

	/// <summary>
	/// Activated by yieldBattleArena only once the window manager has no queued or active windows.
	/// </summary>
	[ReadOnlyInInspector]
	public ChestPickerUI 	chestPicker;

	/// <summary>
	/// Set in the non-Werewolf, non-Pits branch of ShowFreeSpinWindow and cleared at the end of
	/// EndFreeSpinDelayed.
	/// </summary>
	[ReadOnlyInInspector]
	public bool 			ShowingFreeSpinUI;

	/// <summary>
	/// Set by ShowChoosePrize when a chest picker exists and cleared by SubmitBattleArena.
	/// </summary>
	[ReadOnlyInInspector]
	public bool 			isChoosingPrize;

	[ReadOnlyInInspector]
	public WildReSpinPopup wildReSpinPopup;

	[ReadOnlyInInspector]
	public WildStreakMessage wildStreakMessage;

	[ReadOnlyInInspector]
	public WereWolfHotStreakEffect wereWolfHotStreakEffect;

	[ReadOnlyInInspector]
	public HotStreakMessage hotStreakMessage;
	
	[ReadOnlyInInspector]
	public StackStreakMessage stackStreakMessage;

	[ReadOnlyInInspector]
	public FreeSpinsThunderBuffalo freeSpinsThunderBuffalo;

	[ReadOnlyInInspector]
	public BenHurFreeSpinEffect	benHurFreeSpinEffect;

	[ReadOnlyInInspector]
	public LightningRewindFreeSpinEffect	lightningRewindFreeSpinEffect;

	[ReadOnlyInInspector]
	public IceDiamondFreeSpinEffect iceDiamondFreeSpinEffect;

	[ReadOnlyInInspector]
	public WildSuperStarsFreeSpinEffect wildSuperStarsFreeSpinEffect;

	/// <summary>
	/// Cached in Awake from the SlotsEngine singleton.
	/// </summary>
	SlotsEngine				slotsEngine;
	/// <summary>
	/// Each typed machine field below is the result of an `as` cast, so it is null unless the
	/// loaded machine is that exact subclass or derives from it.
	/// </summary>
	AtlantisSlotMachine 	atlantisMachine;
	CasinoSlotMachine		casinoMachine;
	TheFruitSlotMachine 	fruitMachine;
	CasinoDeluxeSlotMachine	casinoDeluxeMachine;
	SharknadoSlotMachine	sharknadoMachine;
	/// <summary>
	/// Gathered in ShowUIElementsBaseOnMachineType, inactive children included.
	/// </summary>
	FreeSpinUIElement[] 	freeSpinUIElements;

	/// <summary>
	/// Looked up by tag in Start; it stays null if no object carries the tag, which StartFreeSpin
	/// tolerates.
	/// </summary>
	[HideInInspector]
	public CurrencyStatView	playerCurrencyStatView;
	//---------------------------------------------------------------------------
	#endregion

	PrefabsFromFolder prefabsFromFolder;
	//---------------------------------------------------------------------------
	#region Properties
	//---------------------------------------------------------------------------

	public bool hasPrizeSelection {
		// True for Knight, Pyramid and AtlantisCity; ShowFreeSpinWindow uses it to choose a longer
		// wait before the start bar appears.
		get { return 
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Knight ||
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Pyramid ||
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.AtlantisCity;
		}
	}
	
	/// <summary>
	/// Only this class sets it: Disabled in Awake and FinishedUIResult, InProgress in
	/// StartFreeSpin, Ended in EndFreeSpinDelayed.
	/// </summary>
	public FreeSpinStatus	status 					{ get; private set; }

	//---------------------------------------------------------------------------
	#endregion

	//---------------------------------------------------------------------------
	#region MonoBehaviour
	//---------------------------------------------------------------------------

	void Awake()
	{
		status = FreeSpinStatus.Disabled;
		prefabsFromFolder = GetComponent<PrefabsFromFolder>();
		
		// With a definition, only the prefabs it lists are instantiated; without one, the whole
		// PrefabsFromFolder set is loaded instead.
		if (MachineTypeDefinition.Current != null) {
			LoadFreeSpinUIFromMachineDefinition(MachineTypeDefinition.Current);
		} else {
			if (Application.isEditor) {
				Debug.LogError(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type + " MachineTypeDefinition not found, " +
				               "add one to Resources/prefabs/MachineTypeDefinitions when you get a chance! Falling back to creating " +
				               "all possible FreeSpinUIs...", gameObject);
			}
			prefabsFromFolder.Init();
		}
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		// These casts run after the prefabs are added, and only the one matching the machine's
		// class is non-null.
		atlantisMachine = slotsEngine.machine as AtlantisSlotMachine;
		casinoMachine = slotsEngine.machine as CasinoSlotMachine;
		fruitMachine = slotsEngine.machine as TheFruitSlotMachine;
		casinoDeluxeMachine = slotsEngine.machine as CasinoDeluxeSlotMachine;
		sharknadoMachine = slotsEngine.machine as SharknadoSlotMachine;
		
		// The handlers are the public methods of the same names in the Notifications region;
		// OnPlayerWin does nothing.
		NotificationCenter.DefaultCenter.AddObserver( this, "OnPlayerWin" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinStarted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
		// Runs after the prefabs were added as children, so GetFreeSpinWindow can find them;
		// outside play mode the fields are left as assigned.
		if(Application.isPlaying)
		{
			SetupFreeSpinWindows();	
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// For FiveStar the fill bar is turned on; if an inactive ancestor still hides it, the
		// nearest inactive ancestor is activated and the bar's own active flag is set again
		// afterwards.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FiveStar) {
			NGUITools.SetActiveSelf(fiveStarsFillBar.gameObject, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FiveStar);
		
			if(!fiveStarsFillBar.gameObject.activeInHierarchy)
			{
				// Only the closest inactive ancestor is switched on, so a higher inactive ancestor
				// would still keep the bar hidden.
				Transform par = FindInactiveParent(fiveStarsFillBar.transform);
				if(par)
					NGUITools.SetActive(par.gameObject, true);
			}
			
			NGUITools.SetActiveSelf(fiveStarsFillBar.gameObject, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FiveStar);
		}

		// The status bar starts hidden until StartFreeSpin calls SpinHUDSetActive(true).
		if (freeSpinStatusBar) NGUITools.SetActive(freeSpinStatusBar.gameObject, false);

		GameObject g = GameObject.FindGameObjectWithTag("PlayerCreditsStatView");
		if(g == null)
		{
			Debug.LogError("Didn't find object with tag 'PlayerCreditsStatView', please tag the main player's currency stat view with this tag. Have a nice day.");
		} else
		{
			playerCurrencyStatView = g.GetComponent<CurrencyStatView>();
		}

		// Filtering of machine-specific elements is deferred one frame through LateStart.
		StartCoroutine( LateStart() );
	}

	IEnumerator LateStart()
	{
		// Waits one frame so the filtering runs after this first frame's Start calls.
		yield return null;
		ShowUIElementsBaseOnMachineType();
	}

	void OnDisable()
	{
		// Cancels every pending Invoke on this component, such as a delayed payout update, sound
		// or choose-a-bonus window.
		CancelInvoke();	
	}

	#endregion

	//---------------------------------------------------------------------------
	#region Methods
	//---------------------------------------------------------------------------

	public void ShowChoosePrize()
	{
		// Without a chest picker, only a warning is logged and isChoosingPrize stays unchanged.
		if (chestPicker != null){
			isChoosingPrize = true;
			StartCoroutine(yieldBattleArena());
		}else{
			Debug.LogWarning("BattleArena/ChestPicker is null for a " + LevelManager.CurrentLevel.machineType.ToString() + " reel set");
		}
	}

	public void ShowFreeSpinWindow()
	{
		// Werewolf and Pits skip the start bar: both status bars are hidden, the overlay named
		// here is removed, and the spin is pressed at once, so `status` is not set to InProgress
		// in this branch.
		if (slotsEngine.machine.type == SlotMachine.MachineType.Werewolf || slotsEngine.machine.type == SlotMachine.MachineType.Pits) {
			MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
			MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
			slotsEngine.RemoveOverlay("ReelsManager.OnSlotsEngine_SpinEnded");
			slotsEngine.PlayerPressSpinButton();
			switch (slotsEngine.machine.type){
				case SlotMachine.MachineType.Werewolf:
					// The state is set to Warming before StartHotStreak is called.
					wereWolfHotStreakEffect.state = WereWolfHotStreakEffect.HotStreakState.Warming;
					wereWolfHotStreakEffect.StartHotStreak();
					break;
				case SlotMachine.MachineType.Pits:
					hotStreakMessage.Show();
					hotStreakMessage.PlayIntialLockedParticle();
					break;
			}
		}else{
			
			// Autospin is cancelled so the machine waits at the start bar instead of spinning on.
			ButtonAutoSpin.Instance.CancelAutoSpin();
			
			ShowingFreeSpinUI = true;
			
			if (hasPrizeSelection) {
				// Example: a Pyramid machine with finalCreditPayout 500 waits 2.5 s, with 0 it
				// waits 1.5 s, and any other machine type waits 0.2 s.
				StartCoroutine(yieldFreeSpinWindow(slotsEngine.machine.finalCreditPayout > 0 ? 2.5f : 1.5f));
			} else {
				
				StartCoroutine(yieldFreeSpinWindow(0.2f));
			}
			
			RefreshStarsInBar();
			
			MonoSingleton<GameControlUI>.Instance.TweenReelFrames(false);
			SoundManager.StopMusic();
		}
	}

	private void StartFreeSpin()
	{
		// The spin loop sound stops even when the overlay check below returns early.
		MonoSingleton<SlotsSounds>.Instance.reels.StopSpinLongerLoop();
		// While an overlay state is active, such as the one EndFreeSpinDelayed adds, pressing
		// start does nothing and `status` keeps its old value.
		if( slotsEngine.HasState( SlotsEngine.State.OVERLAY ) )
			return;
		
		freeSpinStartBar.CloseAnimation();
		// Asks the player credits view to hold its displayed value while free spins run.
		if (playerCurrencyStatView) playerCurrencyStatView.HoldDisplayValue(true);
		SpinHUDSetActive(true);

		if (atlantisCityStarsBonus) atlantisCityStarsBonus.Show();
		if (freeSpinsThunderBuffalo) freeSpinsThunderBuffalo.Show();
		if (respinLockedSymbolsIndicator) respinLockedSymbolsIndicator.ShowRespins();

		if (LevelManager.CurrentLevel != null && LevelManager.CurrentLevel.soundSet != null) {
			SoundManager.Play(LevelManager.CurrentLevel.soundSet.freeSpinsMusic, true);
		}
		// `status` is set to InProgress before the spin is pressed.
		status = FreeSpinStatus.InProgress;
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.PlayerPressSpinButton();
	}
	
	public void SubmitBattleArena()
	{
		isChoosingPrize = false;
	}

	IEnumerator yieldFreeSpinWindow(float delay)
	{
		// The first wait uses the delay chosen in ShowFreeSpinWindow; after the bottom bar is
		// hidden, one more frame passes before the queue is polled.
		yield return new WaitForSeconds(delay);
		MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
		
		yield return null;
		// Polls every frame until the window manager has no queued and no active windows, so the
		// start bar does not open over another window.
		while ( OtherWindowsManager.Instance.DebugGetQueuedWindowsCount() > 0 || OtherWindowsManager.Instance.DebugGetActiveWindowsCount() > 0 )
		{
			yield return null;
		}
		if(freeSpinStartBar)
		{
			if (freeSpinStartBar.spinsStartLabel)
			{

				// Starburst and DoubleDiamond use their own localization key with an inline
				// fallback; both texts format the remaining FREESPIN token count into {0}.
				if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst || slotsEngine.machine.type == SlotMachine.MachineType.DoubleDiamond)
				{
					freeSpinStartBar.spinsStartLabel.text = string.Format(
						Localization.Localize("x_random_bonus_spins", "{0} Random Bonus Spins!"),
						MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN));

				}
				else
				{
					freeSpinStartBar.spinsStartLabel.text = string.Format(
						Localization.Localize("you_earned_x_bonus_spins"),
						MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN));
				}
			}
			// Shown through the window manager, not activated directly.
			OtherWindowsManager.Instance.ShowWindow(freeSpinStartBar.gameObject);
		}else{
			// A missing start bar is only logged; the notifications and sound below still fire.
			Debug.LogError("No Free Spin Start Bar... Add it to the " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type + " MachineTypeDefinition.");
		}
		NotificationCenter.DefaultCenter.PostNotification(null, "OnFreeSpinsStart");
		NotificationCenter.DefaultCenter.PostNotification(null, "OnTournamentDisable");
		
		// Invoke looks the method up by its name string, so renaming PlayFreeSpinSoundDelayed
		// would silently stop the sound.
		Invoke("PlayFreeSpinSoundDelayed", 0.2f);
	}
		
	IEnumerator yieldBattleArena()
	{
		// Same wait-for-empty-window-queue loop as in yieldFreeSpinWindow.
		while ( OtherWindowsManager.Instance.DebugGetQueuedWindowsCount() > 0 || OtherWindowsManager.Instance.DebugGetActiveWindowsCount() > 0 )
		{
			yield return null;
		}
		
		NGUITools.SetActive(chestPicker.gameObject, true);
	}

	public void UpdateFreeSpinsText()
	{
		// In NO_COIN_FLY mode the payout label is refreshed 0.35 s later; CancelInvoke with no
		// name first clears all pending Invokes on this component, not only an earlier payout
		// update.
		if( MonoSingleton<GameControlUI>.Instance.showCoinStacks == GameControlUI.CoinShowType.NO_COIN_FLY ) {
			CancelInvoke();
			Invoke("UpdateFreeSpinsPayout", TIME_FOR_COINS_TO_FLY_IN);
		} else {
			UpdateFreeSpinsPayout();
		}
		
		// The spins-remaining count is refreshed at once in both modes.
		UpdateFreeSpinsRemaining();	
	}

	public void UpdateFreeSpinsRemaining()
	{
		// No label is refreshed while the machine is nudging.
		if (slotsEngine.machine.nudging) return;

		if (freeSpinStatusBar)
			freeSpinStatusBar.SetSpinsRemainingLabel(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN) );

		if (atlantisCityStarsBonus)
			atlantisCityStarsBonus.SetSpinsRemainingLabel(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetTokenCount(SlotMachine.SpinType.FREESPIN) );
		
	}

	public void UpdateFreeSpinsPayout()
	{
		// During a BigWins game event the label shows finalCreditPayout; otherwise it shows the
		// running totalFreespinPayout.
		if (freeSpinStatusBar)
			freeSpinStatusBar.SetTotalWinLabel( slotsEngine.currentGameEvent != null && slotsEngine.currentGameEvent.type == GameEvent.Type.BigWins ?
			                                   slotsEngine.machine.finalCreditPayout :
			                                   MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout);
	}

	public void SpinHUDSetActive(bool isActive)
	{
		// With no status bar there is nothing to tween, so no coroutine starts.
		if (!freeSpinStatusBar) return;
		StartCoroutine(yieldSpinUISetActive(isActive));
	}
	
	IEnumerator yieldSpinUISetActive(bool isActive)
	{
		// When showing, the object must be activated before the tween plays, or the tween would
		// not be visible.
		if (isActive) {
			NGUITools.SetActive(freeSpinStatusBar.gameObject, true);
			bonusStarsBar.ResetVisibleStars();
		}

		// The tween plays backward to show the HUD and forward to hide it.
		freeSpinStatusBar.spinHUDTween.Play(!isActive);
		
		// Example: a tween with duration 0.3 and delay 0.1 waits 0.4 s before a hidden HUD is
		// deactivated.
		yield return new WaitForSeconds(freeSpinStatusBar.spinHUDTween.duration + freeSpinStatusBar.spinHUDTween.delay);
		
		if (!isActive) {
			NGUITools.SetActive(freeSpinStatusBar.gameObject, false);
		}
	}

	void ShowUIElementsBaseOnMachineType()
	{
		// Inactive elements are included so that ones left disabled can still be turned on.
		freeSpinUIElements = GetComponentsInChildren<FreeSpinUIElement>(true);
		foreach(FreeSpinUIElement element in freeSpinUIElements)
		{
			// An element stays active only if its machineType collection contains the current
			// machine type.
			NGUITools.SetActiveSelf(element.gameObject, element.machineType.Contains(slotsEngine.machine.type));
		}
	}
	
	public void EndFreeSpin()
	{
		StartCoroutine(EndFreeSpinDelayed());
	}

	IEnumerator EndFreeSpinDelayed()
	{
		// The overlay added here blocks StartFreeSpin until it is removed after the wait.
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay("FreeSpinUI.EndFreeSpinDelayed");
		// Waits 3.2 s when finalCreditPayout is above zero, otherwise 0.2 s.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout > 0) {
			yield return new WaitForSeconds(3.2f);
		} else {
			yield return new WaitForSeconds(0.2f);
		}
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay("FreeSpinUI.EndFreeSpinDelayed");

		// The level's sound connection plays if one exists; otherwise music is stopped when the
		// level has a sound set.
		if (SoundManager.SoundConnectionsContainsThisLevel(LevelManager.CurrentLevel.levelName) != -1) {
			SoundManager.PlayConnection(LevelManager.CurrentLevel.levelName, false, 0);
		} else if ( LevelManager.CurrentLevel != null && LevelManager.CurrentLevel.soundSet != null) {
			SoundManager.StopMusic();
		}

		// FiveStar opens the choose-a-bonus window after 0.1 s and writes its own total into the
		// status bar; the cast assumes the machine is a FiveStarSlotMachine.
		if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.FiveStar) {
			
			Invoke("StartChooseABonus", .1f);
			FiveStarSlotMachine fiveStar = (FiveStarSlotMachine)MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
			freeSpinStatusBar.SetTotalWinLabel(fiveStar.totalFreespinPayout);
			
			MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
			
		} else if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.AtlantisCity &&
		           LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.ThunderBuffalo) {
			
			// AtlantisCity and ThunderBuffalo do not get the generic results here; every other
			// machine type except FiveStar does.
			SpinResults();
			
		}
		
		// The flag, status and both notifications are updated at the end for every machine type.
		ShowingFreeSpinUI = false;
		status = FreeSpinStatus.Ended;
		NotificationCenter.DefaultCenter.PostNotification(null, "OnFreeSpinsEnd");
		NotificationCenter.DefaultCenter.PostNotification(null, "OnTournamentEnable");
	}
	
	
	/// <summary>
	/// Passes 0, which the overload below treats as "use the machine's totalFreespinPayout".
	/// </summary>
	public void SpinResults() { SpinResults(0); }
	public void SpinResults(decimal winnings)
	{
		// Because zero is the sentinel, an explicit 0 behaves the same as the parameterless call.
		if (winnings == 0) {
			winnings = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout;
		}
		
		MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
		// The results window is queued only when no game event is running; the HUD hiding and
		// FinishSpinResults below happen in both cases.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null) {
			if (freeSpinResults) {
				freeSpinResults.amount.text = winnings.ToString(Game.numberFormatInt);
				freeSpinResults.spinsResultsLabel.text = "with Free Spins!";
				// The proxy uses the three callbacks below to activate the results, check whether
				// they are still showing, and deactivate them.
				QueuedWindowProxy.GenerateAndQueueProxy(freeSpinResults.gameObject,
				                                        new QueuedWindowProxy.QueuedProxySetting(OnQueueEnabled,
				                                        										 OnCheck, 
				                                        										 OnQueueDisabled,
				                                        										 5,
				                                        										 WindowDarkenType.None ));
			} else {
				Debug.LogError("No Free Spin Results Bar... Add it to the " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type + " MachineTypeDefinition.");
			}

		}
		SpinHUDSetActive(false);
		MonoSingleton<GameControlUI>.Instance.FinishSpinResults();
	}
	/// <summary>
	/// Called by the queued proxy when the results window reaches the front.
	/// </summary>
	void OnQueueEnabled(){
		NGUITools.SetActive(freeSpinResults.gameObject, true);
	}
	/// <summary>
	/// Reports whether the results window is still active and enabled.
	/// </summary>
	bool OnCheck(){
		return freeSpinResults.isActiveAndEnabled;
	}
	/// <summary>
	/// Called by the queued proxy when the results window leaves the queue.
	/// </summary>
	void OnQueueDisabled(){
		NGUITools.SetActive(freeSpinResults.gameObject, false);
	}

	void ShowAtlantisResults()
	{
		// The overlay is added here and this method does not remove it.
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay("FreeSpinUI.ShowAtlantisResults");
		
		NGUITools.SetActive(atlantisCityResults.gameObject, true);
		// atlantisMachine is only non-null on Atlantis machines.
		atlantisCityResults.atlantasTotalBonusCount.text = atlantisMachine.totalFreespinBonusSymbols.ToString();
		atlantisCityResults.atlantasTotalBonusValue.text = atlantisMachine.finalFreespinExtraBonus.ToString(Game.numberFormatInt);
	}

	void ResultsUISetActive(bool isActive)
	{
		NGUITools.SetActive(freeSpinResults.gameObject, isActive);
		// The continue button is enabled whichever state is requested.
		freeSpinResults.continueButton.isEnabled = true;
	}

	public void FinishedUIResult()
	{
		// Returns `status` to Disabled, which ends the round cycle that StartFreeSpin began.
		status = FreeSpinStatus.Disabled;
	}

	public void OnStartFreeSpinPressed()
	{
		StartFreeSpin();
	}

	public void ShowBirthdayPartyChoice()
	{
		birthdayPartyChoice.Show();
	}

	public void Spin2xLabelSetActive(bool isActive)
	{
		if (freeSpinStatusBar && freeSpinStatusBar.freeSpin2XLabel) {
			NGUITools.SetActive(freeSpinStatusBar.freeSpin2XLabel.transform.parent.gameObject, isActive);
		}
	}
	
	public void Spin3xLabelSetActive(bool isActive)
	{
		if (freeSpinStatusBar && freeSpinStatusBar.freeSpin3XLabel) {
			NGUITools.SetActive(freeSpinStatusBar.freeSpin3XLabel.transform.parent.gameObject, isActive);
		}
	}

	public void freeSpinReachedBonusStar(int num = 1)
	{
		if (additionalSpinsMessage) {
			// Example: num 3 shows "+3"; the default num of 1 shows "+1".
			additionalSpinsMessage.ShowMessage("+" + num);
		} else {
			Debug.LogError("No additionalSpinsMessage loaded in machine type " + slotsEngine.machine.type);
		}
	}

	public void RefreshStarsInBar()
	{
		// Both checks use >=, so a multiplier of 3 shows the 2x and the 3x labels, a multiplier of
		// 2 shows only the 2x label, and 1 hides both.
		MonoSingleton<FreeSpinUI>.Instance.Spin2xLabelSetActive(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.creditWinningsMult >= 2);
		MonoSingleton<FreeSpinUI>.Instance.Spin3xLabelSetActive(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.creditWinningsMult >= 3);
	}

	void StartChooseABonus()
	{
		// Opened through the window manager like the start bar.
		OtherWindowsManager.Instance.ShowWindow(chooseABonus.gameObject, 63 );
	}

	void PlayFreeSpinSoundDelayed() {
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.freeSpinsStartSound, "UI");
	}
	
	//---------------------------------------------------------------------------
	#endregion

	//---------------------------------------------------------------------------
	#region Notifications
	//---------------------------------------------------------------------------

	// When the player's win is changed, it will trigger this notification
	public void OnPlayerWin ( Notification notification )
	{		
		
	}

	// When the spin is started, it will trigger this notification
	public void OnSpinStarted ( Notification notification )
	{

		// The popup is shown on each Starburst respin start and hidden in OnSpinEnded when the
		// respin run ends.
		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst && slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
		{
			wildReSpinPopup.ShowEffect();
		}
	}

	// When the spin end this nofication will trigger to stop the counter loop anim.
	public void OnSpinEnded ( Notification notification )
	{
		// A streak of 1 shows the wild streak message; a streak of 0 hides a visible message and
		// rewrites the primary win label with Game.DubZilch.last_awarded_amount.
		if(slotsEngine.machine.type == SlotMachine.MachineType.CasinoDeluxe || slotsEngine.machine.type == SlotMachine.MachineType.Casino)
        {			
			if( (casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak == 1) || ( casinoMachine != null && casinoMachine.winningStreak == 1))
			{
				wildStreakMessage.Show();
			}
			if( (casinoDeluxeMachine != null && casinoDeluxeMachine.winningStreak == 0) || ( casinoMachine != null && casinoMachine.winningStreak == 0))
			{
				if (wildStreakMessage.gameObject.activeSelf) {
					wildStreakMessage.Hide();
					if (MonoSingleton<WinValueDisplay>.Instance != null) {
						MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, Game.DubZilch.last_awarded_amount, string.Empty, string.Empty);
					}
				}
			}
        }

		// spinType is the spin just finished and NextToken the next one: a free spin with respins
		// left shows the free-spin message, a normal spin followed by a respin shows the regular
		// one, and the end of a respin run or a free spin with no respins hides it.
		if (slotsEngine.machine.type == SlotMachine.MachineType.Sharknado)
		{
			if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && sharknadoMachine.freeGameRespins > 0)
			{
				stackStreakMessage.ShowFreeSpins();
			} 
			else if(slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL  && slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN)
			{
				stackStreakMessage.ShowRegular();
			}
			if( (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN  && slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN) ||
			   (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && sharknadoMachine.freeGameRespins == 0))
			{
				stackStreakMessage.Hide();
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.Plato)
		{
			// Bet selection is locked when a respin run is about to start and unlocked when the
			// last respin of the run has ended.
			if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
				slotsEngine.LockBetSelection();
			
			if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN  && slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN )
				slotsEngine.UnlockBetSelection();
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.Pits)
		{
			// The same start and end checks bracket the Pits hot streak: the bottom bar is hidden,
			// the message and music start, then everything is reversed when the run ends.
			if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN  && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
			{
				MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
				hotStreakMessage.Show();
				if (LevelManager.CurrentLevel.soundSet != null && LevelManager.CurrentLevel.soundSet.freeSpinsMusic != null) {
					SoundManager.Play(LevelManager.CurrentLevel.soundSet.freeSpinsMusic,true);
				}
				hotStreakMessage.PlayIntialLockedParticle();	
			}
			
			if( slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN  && slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN )
			{
				hotStreakMessage.Hide();
				// Music is stopped only when the sound set has no background music.
				if (LevelManager.CurrentLevel.soundSet != null && LevelManager.CurrentLevel.soundSet.backgroundMusic == null) {
					SoundManager.StopMusic();
				}
				MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN &&
		        slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN)
			{
				wildReSpinPopup.HideEffect();
			}

		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			// BlazingFactory reads spinType and tokens from slotsEngine.factory rather than from
			// slotsEngine.machine.
			if (slotsEngine.factory.spinType == SlotMachine.SpinType.RESPIN &&
			   slotsEngine.factory.NextToken() != SlotMachine.SpinType.RESPIN)
			{
				// At the end of a respin run, only the effect matching the factory's current mode
				// is hidden.
				if (slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.BenHur) {
					benHurFreeSpinEffect.HideEffect();
				} if (slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.LightningRewind) {
					lightningRewindFreeSpinEffect.HideEffect();
				} if (slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.IceDiamonds) {
					iceDiamondFreeSpinEffect.HideEffect();
				} if (slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.WildSuperStars) {
					wildSuperStarsFreeSpinEffect.HideEffect();
				}
			}
			// At the start of a respin run the mode's effect is shown; LightningRewind receives
			// the number of RESPIN tokens.
			if(slotsEngine.factory.spinType == SlotMachine.SpinType.NORMAL && slotsEngine.factory.NextToken() == SlotMachine.SpinType.RESPIN)
			{
				if(slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.LightningRewind)
				{
					lightningRewindFreeSpinEffect.ShowEffect(MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.GetTokenCount(SlotMachine.SpinType.RESPIN));
				} if (slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.BenHur) {
					benHurFreeSpinEffect.ShowEffect();
				} if (slotsEngine.factory.mode == BlazingFactorySlotMachine.FactoryMode.WildSuperStars)
				{
					wildSuperStarsFreeSpinEffect.ShowEffect();
				}
			}
		}

		
	}
	//---------------------------------------------------------------------------
	#endregion

	T GetFreeSpinWindow<T>() where T : Component
	{
		// Inactive children are searched too; if several match, the last in the returned order is
		// used, and null is returned when none match.
		Component[] results = gameObject.GetComponentsInChildren(typeof(T), true);
		if (results.Length > 0) {
			return results[results.Length - 1] as T;
		}
		return null;
	}

	public void LoadFreeSpinUIFromMachineDefinition(MachineTypeDefinition currentMachine)
	{
		// Each prefab is instantiated as a child through NGUITools.AddChild and reported, together
		// with its source prefab, to PrefabsFromFolder.OnLoadedAsset.
		foreach (GameObject prefab in currentMachine.freeSpinUIPrefabs) {
			GameObject child = NGUITools.AddChild(gameObject, prefab);
			prefabsFromFolder.OnLoadedAsset(child, prefab);
		}
	}
	
	public void SetupFreeSpinWindows()
	{
		// Only fields that are unassigned, or whose object was destroyed, are filled, so
		// references set in the Inspector are kept.
		if (!freeSpinStartBar) {
			freeSpinStartBar = GetFreeSpinWindow<FreeSpinStartBar>();
		}
		if (!freeSpinStatusBar) {
			freeSpinStatusBar = GetFreeSpinWindow<FreeSpinStatusBar>();
		}
		if (!freeSpinResults) {
			freeSpinResults = GetFreeSpinWindow<FreeSpinResults>();
		}
		if (!birthdayPartyChoice) {
			birthdayPartyChoice = GetFreeSpinWindow<BirthdayPartyChoiceSelection>();
		}
		if (!chooseABonus) {
			chooseABonus = GetFreeSpinWindow<ChooseABonus>();
		}
		if (!additionalSpinsMessage) {
			additionalSpinsMessage = GetFreeSpinWindow<WinMessage>();
		}
		if (!bonusStarsBar) {
			bonusStarsBar = GetFreeSpinWindow<BonusStarsBar>();
		}
		if (!fiveStarsFillBar) {
			fiveStarsFillBar = GetFreeSpinWindow<FiveStarFillBar>();
		}
		if (!atlantisCityResults) {
			atlantisCityResults = GetFreeSpinWindow<AtlantisCityResults>();
		}
		if (!atlantisCityStarsBonus) {
			atlantisCityStarsBonus = GetFreeSpinWindow<AtlantisCityStarsBonus>();
		}
		if (!flyingStarParent) {
			flyingStarParent = GetFreeSpinWindow<FreeSpinFlyingStarsPanel>();
		}
		if (!respinLockedSymbolsIndicator) {
			respinLockedSymbolsIndicator = GetFreeSpinWindow<FreeSpinLockedSymbolsIndicator>();
		}
		if (!chestPicker) {
			chestPicker = GetFreeSpinWindow<ChestPickerUI>();
		}
		if (!goldenDragonUI) {
			goldenDragonUI = GetFreeSpinWindow<GoldenDragonUI>();
		}
		if (!wildReSpinPopup) {
			wildReSpinPopup = GetFreeSpinWindow<WildReSpinPopup>();
		}
		if (!wildStreakMessage) {
			wildStreakMessage = GetFreeSpinWindow<WildStreakMessage>();
		}
		if (!wereWolfHotStreakEffect) {
			wereWolfHotStreakEffect = GetFreeSpinWindow<WereWolfHotStreakEffect>();
		}
		if (!hotStreakMessage) {
			hotStreakMessage = GetFreeSpinWindow<HotStreakMessage>();
		}
		if (!stackStreakMessage) {
			stackStreakMessage = GetFreeSpinWindow<StackStreakMessage>();
		}
		if (!freeSpinsThunderBuffalo) {
			freeSpinsThunderBuffalo = GetFreeSpinWindow<FreeSpinsThunderBuffalo>();
		}
		if (!benHurFreeSpinEffect) {
			benHurFreeSpinEffect = GetFreeSpinWindow<BenHurFreeSpinEffect>();
		}
		if (!lightningRewindFreeSpinEffect) {
			lightningRewindFreeSpinEffect = GetFreeSpinWindow<LightningRewindFreeSpinEffect>();
		}
		if (!iceDiamondFreeSpinEffect) {
			iceDiamondFreeSpinEffect = GetFreeSpinWindow<IceDiamondFreeSpinEffect>();
		}
		if (!wildSuperStarsFreeSpinEffect) {
			wildSuperStarsFreeSpinEffect = GetFreeSpinWindow<WildSuperStarsFreeSpinEffect>();
		}
	}
	

	/// <summary>
	/// Walks up the parents recursively and returns the nearest one whose own active flag is off,
	/// or null at the root. Example: bar → Panel (active) → Root (inactive) returns Root.
	/// </summary>
	private Transform FindInactiveParent(Transform t)
	{
		if(t.parent && !t.parent.gameObject.activeSelf)
		{
			return t.parent;
		}
		else if(t.parent == null)
		{
			return null;
		}
		else
		{
			return FindInactiveParent(t.parent);
		}
	}
}
