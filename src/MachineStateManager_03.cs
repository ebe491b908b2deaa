using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class MachineStateManager_03 : MonoSingleton<MachineStateManager_03>
{
	private const int YieldBatchSize = 3;

	[Tooltip("The machine button prefab to use for this game.")]
	[SerializeField] private MachineDisplayRoot_03 machineDisplayPrefab;
	private bool allowMachineLaunching = true;
	[Tooltip("The camera that will be used to view the machines. Not Required, only used to disallow clicking on partially visible Machines.")]
	public Camera viewingCamera;
	private bool levelIsLoading = false;
    public bool machinesCreated = false;

	private Dictionary<string, MachineDisplayRoot_03> machineButtons = new Dictionary<string, MachineDisplayRoot_03>();
	private MachineButtonSliderController sliderController;
	private Coroutine populateRoutine;
	private Coroutine checkStatesRoutine;
	private MachineDisplayRoot_03 newMachineDisplay;
	private MachineButton machineButton;
	DateTime machineDisplayStart;
	double machineDisplaysUpdatedTimeTaken = 0.0;
	int machineDisplaysCountedInAverageUpdate = 0;

	DateTime machinePrefabStart;
	double machinePrefabInstantiationTimeTaken = 0.0;
	int machinePrefabsInstantiated = 0;


	/// <summary>
	/// The states that a machine display can take on (this is a total list, so a display can show 
	/// some combination of these depending on what properties it has).
	/// </summary>
	public enum MachineButtonState
	{
		limitedTimeEventLocked,
		limitedTimeEventAvailable,
		lockedCommingSoon,
		vipEarlyAccessLocked,
		vipEarlyAccessAvailable,
		freePreview,
		lockedLevel,
		lockedVipLevel,
		vipLocked,
		availableWMachineLevel,
		vipAvailable,
		vipLevelAvailable,
    	available // this means that the machine display will show up by default as available and launchable, must be last in the list
	}

	/// <summary>
	/// Returns whether any machine has had their state change from what was last registered.
	/// </summary>
	/// <value><c>true</c> if machine state changed; otherwise, <c>false</c>.</value>
	private bool MachineStateChanged
	{
		set
		{
			foreach (KeyValuePair<string, MachineDisplayRoot_03> nameAndMachineRoot in machineButtons)
			{
				nameAndMachineRoot.Value.machineStateChanged = value;
			}
		}

		get
		{
			return machineButtons.Any(nameMachineRoot =>
			                          nameMachineRoot.Value.machineStateChanged);
		}
	}

	//States of machine in order of priority
	private List<MachineButtonState> MachineStatesInPriority = Enum.GetValues(typeof(MachineButtonState)).Cast<MachineButtonState>().ToList();

	private Dictionary<string, MachineButtonState> lastMachineButtonStates = new Dictionary<string, MachineButtonState>();

	private List<MachineButtonState> AllowableSoftUpdateStates = new List<MachineButtonState>() {
		MachineButtonState.vipEarlyAccessLocked,
	};

	/// <summary>
	/// Sets up the machine button element, and waits for machine setup to complete before attempting to populate.
	/// </summary>
	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachineButtonSliderControllerReady");
	}

	private void OnMachineButtonSliderControllerReady( Notification notification )
	{
		sliderController = notification.sender as MachineButtonSliderController;
		sliderController.MachineSortingDelegate = SortMachineTransforms;
		if (viewingCamera == null)
			viewingCamera = NGUITools.FindInParents<Camera>(sliderController.gameObject);

		populateRoutine = StartCoroutine(PopulateMachineButtons());
	}


	/// <summary>
	/// Populates the machine buttons.
	/// </summary>
	private IEnumerator PopulateMachineButtons()
	{
		yield return new WaitForEndOfFrame();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// The grid stays hidden while buttons are created and checked, and is shown only after
		// states are known.
		NGUITools.SetActive(sliderController.gridObject.gameObject, false);

		// Buttons are created hidden; ActivateDisplay turns them on after their first state check.
		yield return StartCoroutine(AsyncExecution.Instance.MultiAsync(new List<string>(LevelManager.Instance.EasyMachines.Keys), CreateMachineButton, YieldBatchSize));

		yield return StartCoroutine(DownloadMachines());

		// Sent before states are checked, so listeners see buttons that are still inactive.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnMachinesCreated");

		yield return checkStatesRoutine = StartCoroutine(CheckMachineStates());

		// Launching stays blocked from Start until population finishes.
		AllowMachineLaunching(true);

        machinesCreated = true;

		NGUITools.SetActive(sliderController.gridObject.gameObject, true);

        sliderController.HandleMachinesPopulated();
        sliderController.RefreshSlider();

		StartCoroutine(CenterOnMachine());

		NotificationCenter.DefaultCenter.PostNotification(this, "OnMachinesRepositioned");
    }

	private void CreateMachineButton(string definitionName)
	{
		newMachineDisplay = NGUITools.AddChild(sliderController.gridObject.gameObject, machineDisplayPrefab.gameObject).GetComponent<MachineDisplayRoot_03>();
		newMachineDisplay.MachineName = definitionName;
		NGUITools.SetActive(newMachineDisplay.gameObject,false);

		// Add throws on a duplicate key, so each machine name must appear only once in
		// EasyMachines.
		machineButtons.Add(definitionName, newMachineDisplay);
	}

	// for a new player, center on the second available machine; otherwise on the last played machine or the leftmost one
	public void RunCenterOnMachine()
	{
		StartCoroutine(CenterOnMachine());
	}

	private IEnumerator CenterOnMachine()
	{
		// Short delay lets the grid lay out after activation before centering.
		yield return new WaitForSeconds(0.2f);
		// count starts at 1 and triggers above 2, so this centers on the second available machine;
		// nothing happens if fewer exist.
		if (App.Player.experience == 0) {
			int count = 1;
			foreach (KeyValuePair<string, MachineDisplayRoot_03> kvp in machineButtons) {
				if (kvp.Value.currentState == MachineStateManager_03.MachineButtonState.available) {
					count += 1;
					if (count > 2) {
						sliderController.centerOnMachine(kvp.Value.gameObject);
						break;
					}
				}
			}
		}
		else {
			// Over a day since last login, or a last level with no button here, resets the view to
			// the leftmost machine.
			if (App.Player.TimeSinceLastLogin.TotalHours > 24f || !MachineExists(LevelManager.currentLevelName))
				sliderController.setToLeftmostMachine();
			else
				sliderController.centerOnMachine(machineButtons[LevelManager.currentLevelName].gameObject);
		}
	}
		
    /// <summary>
    ///	Custom delegate set onto the cachedSimpleGrid for sorting machine buttons.
    /// </summary>
    /// <param name="machineA">Machine a.</param>
    /// <param name="machineB">Machine b.</param>
    private int SortMachineTransforms(Transform machineA, Transform machineB)
	{
        MachineDisplayRoot_03 machineAButton = machineA.GetComponent<MachineDisplayRoot_03>();
        MachineDisplayRoot_03 machineBButton = machineB.GetComponent<MachineDisplayRoot_03>();

		// Non-machine children sort before machine buttons, and two of them compare equal.
		if (machineAButton == null && machineBButton == null)
			return 0;
		if (machineAButton == null)
			return -1;
		if (machineBButton == null)
			return 1;

		string aName = machineAButton.MachineName;
		string bName = machineBButton.MachineName;

        //if we aren't tracking the state of either machine, just sort alphebetically
        if (!lastMachineButtonStates.ContainsKey(aName) || !lastMachineButtonStates.ContainsKey(bName))
        {
            return aName.CompareTo(bName);
        }

        MachineButtonState machineAState = lastMachineButtonStates[aName];
        MachineButtonState machineBState = lastMachineButtonStates[bName];

        // VIP-level states are treated as "available" for sorting only, so VIP machines sit among
        // the playable ones instead of in their own group.
        if (machineAState == MachineButtonState.lockedVipLevel || machineAState==MachineButtonState.vipLevelAvailable)
            machineAState = MachineButtonState.available;

        if (machineBState == MachineButtonState.lockedVipLevel || machineBState==MachineButtonState.vipLevelAvailable)
            machineBState = MachineButtonState.available;

        // Equal states fall back to the level index, e.g. two available machines with indices 4
        // and 9 keep that order.
        if (machineAState == machineBState)
		{
            return LevelManager.Instance.GetLevelIndex(aName).CompareTo(LevelManager.Instance.GetLevelIndex(bName));
		}

        if (StateGreaterPriorityThan(machineAState, machineBState))
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}

	private bool StateGreaterPriorityThan(MachineButtonState currentState, MachineButtonState targetState)
	{
		// True when currentState sits earlier in the enum than targetState, so earlier-declared
		// states sort first in the grid.
		return StateInIndex(currentState, MachineStatesInPriority.IndexOf(targetState));
	}

	/// <summary>
	/// Determines whether the currentState is Greater Than or equal to enumIndex
	/// </summary>
	/// <returns><c>true</c> if this instance is state greater than enum index the specified currentState enumIndex; otherwise, <c>false</c>.</returns>
	private bool StateInIndex(MachineButtonState currentState, int enumIndex)
	{
		// A missing state gives IndexOf -1, which makes the loop below run zero times, so the
		// result is false; the last index ("available") or beyond returns true for any state.
		enumIndex = Math.Min(enumIndex, MachineStatesInPriority.Count);

		//index starts at 0, so subtract 1 to account for it.
		if (enumIndex >= MachineStatesInPriority.Count - 1)
		{
			return true;
		}

		for (int i = 0; i < enumIndex; i++)
		{
			if (currentState == MachineStatesInPriority.ElementAt(i))
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// When something brings us out of the game - such as an owner setting the time forward, we want to 
	/// re-check all of the machine states and update them if necessary.
	/// </summary>
	void OnApplicationFocus()
	{
		OnCheckMachineButtonStates();
	}

	/// <summary>
	/// When a machine earlyAccess is finished we trigger this
	/// </summary>
	public void OnCheckMachineButtonStates()
	{
		checkStatesRoutine = StartCoroutine(CheckMachineStates());
	}

	/// <summary>
	/// Checks all currently known machine properties and states, running CheckMachineState
	/// method for each.
	/// </summary>
	private IEnumerator CheckMachineStates()
	{
		// Runs in batches of YieldBatchSize per frame so a large machine list does not stall one
		// frame.
		yield return StartCoroutine(AsyncExecution.Instance.MultiAsync(machineButtons, CheckMachineState, YieldBatchSize));
		sliderController.RefreshSlider();

		// Displays are only activated when some state changed; the flag is cleared first so the
		// next pass starts fresh.
		if (!MachineStateChanged)
		{
			yield break;
		}

		MachineStateChanged = false;
		
		// activate the machine displays
		yield return StartCoroutine(AsyncExecution.Instance.MultiAsync(machineButtons, ActivateDisplay, YieldBatchSize));
	}

	/// <summary>
	/// Checks a machine's current state and determines what, if anything, it needs to update.
	/// </summary>
	/// <param name="machineDisplayRoot">Machine display root.</param>
	private void CheckMachineState(KeyValuePair<string, MachineDisplayRoot_03> machineDisplayRoot)
	{
		bool unlocked = false;
		int vipReq = 0;
		bool vipUnlocked = false;
		bool vipUnlockedInEarlyAccessPeriod = false;
		bool isDownloading = false;

		string machineDefinitionName = machineDisplayRoot.Key;

		MachineButtonState currentButtonState = MachineButtonState.available;

		LevelDefinition definition = LevelManager.getLevelDefinition(machineDefinitionName);

		if (definition.isGameEvent)
		{
			currentButtonState = MonoSingleton<GameEventsManager>.Instance.getEvent(definition.gameEventType) != null ? MachineButtonState.limitedTimeEventAvailable : MachineButtonState.limitedTimeEventLocked;
		}
		else
		{
			TimeSpan timeTillRelease;

			if (definition.releaseDateTime == DateTime.MinValue)
			{
				//no release date has been specified - use one second so the machine counts as released
				timeTillRelease = TimeSpan.FromSeconds(1);
			}
			else
			{
				DateTime now = DateTimeCheat.GetSimulatedDateTime();
				// Positive once the simulated clock is past the release time; zero counts as not
				// yet released.
				timeTillRelease = now.Subtract(definition.releaseDateTime);
			}

			unlocked = definition.unlockLevel <= App.Player.level || DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale5_UnlockMachines);
			vipReq = definition.vipReqLevel;
			vipUnlocked = (DefaultHandler<VipHandler>.Instance.GetVIPLevel() >= definition.vipReqLevel) || App.Player.Properties.VipUnlockedMachines.Contains(machineDefinitionName);
			// timeTillRelease is negative before release, so -TotalDays is the days left; e.g. 2
			// days left with an early-access window of 3 gives true.
			vipUnlockedInEarlyAccessPeriod = (MachineVIPEarlyUnlock.vipEarlyAccessTime > -timeTillRelease.TotalDays);

			// VIP requirement is checked before player level, so a VIP machine never shows
			// lockedLevel even when the player's level is too low.
			if (timeTillRelease.TotalSeconds > 0)
			{
				
				//It's released, but the player does not yet have the VIP status needed to actually play it
				if (vipReq > 0 && !vipUnlocked)
				{
					currentButtonState = MachineButtonState.lockedVipLevel;
				}
				//It's released, the player has the VIP status needed to play it
				else if (vipReq > 0 && vipUnlocked)
				{
					currentButtonState = MachineButtonState.vipLevelAvailable;
				}
				//The player's level is insufficient
				else if (!unlocked)
				{
					currentButtonState = MachineButtonState.lockedLevel;
				}
                else
                {
                    currentButtonState = MachineButtonState.available;
                }
			}
			// it has not been released yet, but we are in the VIP early access period
			else if (vipUnlockedInEarlyAccessPeriod)
			{
				// VIP level 3 is the threshold for playing in early access; lower VIP levels see
				// the locked early-access state.
				currentButtonState = DefaultHandler<VipHandler>.Instance.GetVIPLevel() >= 3 ? MachineButtonState.vipEarlyAccessAvailable : MachineButtonState.vipEarlyAccessLocked;
			}
			// it has not been released yet and we are not in early access period
			else
			{
				currentButtonState = MachineButtonState.lockedCommingSoon;
			}

			if (definition.downloadOnly && !LoadRemoteAsset.Instance.AssetLoaded(definition.levelName, definition.bundleVersion))
				isDownloading = true;
		}

		// First sighting always marks the display changed so CheckMachineStates goes on to
		// activate it.
		if (!lastMachineButtonStates.ContainsKey(machineDefinitionName))
		{
			lastMachineButtonStates.Add(machineDefinitionName, currentButtonState);
            machineDisplayRoot.Value.Downloading = isDownloading;
            machineDisplayRoot.Value.machineStateChanged = true;
            machineDisplayRoot.Value.updateButtonDisplay(lastMachineButtonStates[machineDefinitionName], false);
        }
		else if (lastMachineButtonStates[machineDefinitionName] != currentButtonState || AllowableSoftUpdateStates.Contains(currentButtonState) || machineDisplayRoot.Value.Downloading != isDownloading)
		{
			machineDisplayRoot.Value.machineStateChanged = lastMachineButtonStates[machineDefinitionName] != currentButtonState;
			machineDisplayRoot.Value.Downloading = isDownloading;
			// The assignment stores the new state before it is passed on; the soft flag is true
			// only when the state is unchanged and in the soft list.
			machineDisplayRoot.Value.updateButtonDisplay(lastMachineButtonStates[machineDefinitionName] = currentButtonState, !machineDisplayRoot.Value.machineStateChanged && AllowableSoftUpdateStates.Contains(currentButtonState));
		}
	}

	private void ActivateDisplay(KeyValuePair<string, MachineDisplayRoot_03> machineDisplayRoot)
	{
		// extra investigating to track down issue
		
		// if in main menu run extended checks
		if(Game.currentScene == GameScene.Menus)
		{
			if(machineDisplayRoot.Value == null)
			{
				Debug.LogError("Null machineDisplayRoot.Value found in main menu for key " + machineDisplayRoot.Key);
				return;
			}
			
			if(machineDisplayRoot.Value.gameObject == null)
			{
				Debug.LogError("Null machineDisplayRoot.Value.gameObject found in main menu for key " + machineDisplayRoot.Key);
				return;
			}
		}
		// if not in main menu, run normal checks and dont log error
		else
		{
			if(machineDisplayRoot.Value == null)
			{
				return;
			}
			
			if(machineDisplayRoot.Value.gameObject == null)
			{
				return;
			}
		}
		
		// if we are in main menu, we know these are not null, and when we aren't in main menu we do our own check
		NGUITools.SetActive(machineDisplayRoot.Value.gameObject, true);
	}

	/// <summary>
	/// Checks the states and info of all the buttons, displays or refreshes the buttons when they're added.
	/// </summary>
	public void InitializeAndGenerateButtons()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");

		populateRoutine = StartCoroutine(PopulateMachineButtons());		
	}

	void Start()
	{
		AllowMachineLaunching(false);
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMachineButtonSliderControllerReady");
	}

	private void OnDataReady( Notification notification )
	{
        // Data updates before population finishes are ignored, since PopulateMachineButtons checks
        // states itself.
        if (!machinesCreated)
            return;

        OnCheckMachineButtonStates();
	}

	private IEnumerator DownloadMachines()
	{
		yield return StartCoroutine(AsyncExecution.Instance.MultiAsync(LevelManager.Instance.MachinesToDownload, (KeyValuePair<string, int> assetBundle) =>
		{
			// Bundles already held at the listed version are skipped; others start downloading
			// without waiting for them to finish.
			if (LoadRemoteAsset.Instance.AssetLoaded(assetBundle.Key, assetBundle.Value))
			{
				return;
			}

			LoadRemoteAsset.Instance.DownloadBundle(assetBundle.Key, assetBundle.Value);
		}, YieldBatchSize));
    }

	public void NotifyMachineDownloaded( string machineName )
	{
		// Downloads for machines outside EasyMachines cause no recheck.
		if (!LevelManager.Instance.EasyMachines.ContainsKey(machineName))
			return;

		OnCheckMachineButtonStates();
	}

	/// <summary>
	/// Deals with determining a level's launch state - ie whether the player
	/// is ok to launch, needs walls, needs more credits, etc.
	/// </summary>
	/// <param name="machineName">Machine name.</param>
	public IEnumerator HandleUnlockedMachineClicked(string machineName)
	{
        // Once a level transition has started, further clicks are ignored.
        if (levelIsLoading)
        {
            yield break;
        }

		if (!allowMachineLaunching)
		{
            yield break;
		}

        if (!MachineExists(machineName))
	    {
	        yield break;
	    }

		// need to know this for inter-scene stats tallying at bonus games
		BigWinCollectionsManager.lastMachineName = machineName;

		yield return StartCoroutine(LaunchLevel(machineName));
	}

	/// <summary>
	/// Starts the launch level coroutine.
	/// </summary>
	/// <param name="levelName">Level name.</param>
	public void RunLaunchLevelCoroutine(string levelName="")
	{
		StartCoroutine(LaunchLevel (levelName));
	}

	/// <summary>
	/// Takes care of launching the given level.
	/// </summary>
	/// <param name="levelName">Level name.</param>
	public IEnumerator LaunchLevel(string levelName="")
	{
        yield return null;

		// A level that cannot be set as current stops here, before any transition or loading flag.
		if (!LevelManager.Instance.SetCurrentLevel(levelName, true))
		{
            yield break;
		}

        yield return null;

        LevelManager.Instance.StartTransitionToLevel();

        // Set after the transition starts, and nothing shown here clears it.
        levelIsLoading = true;

		BigWinCollectionsManager.lastMachineName = levelName;

        NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon");
	}

	/// <summary>
	/// Returns whether machines are able to be launched (or clicked) at the moment.
	/// </summary>
	/// <value><c>true</c> if machine launching is allowed; otherwise, <c>false</c>.</value>
	public bool isMachineLaunchingAllowed
	{
		get
		{
			return allowMachineLaunching;
		}
	}

    /// <summary>
    /// Toggles whether machine launching is allowed.
    /// </summary>
    /// <param name="state"></param>
    public void AllowMachineLaunching(bool state)
	{
		allowMachineLaunching = state;
	}

	/// <summary>
	/// Clicks a machine that's been opened.
	/// </summary>
	/// <param name="levelName">Level name.</param>
	public void ClickAMachine(string levelName)
	{
		StartCoroutine(HandleUnlockedMachineClicked(levelName));
	}

	/// <summary>
	/// Determines whether a machine exists which corresponds to the given level.
	/// </summary>
	/// <returns><c>true</c> if this instance machine exists for level the specified levelName; otherwise, <c>false</c>.</returns>
	/// <param name="levelName">Level name.</param>
	public bool MachineExists(string levelName)
	{
		MachineDisplayRoot_03 machine = GetAMachineForLevel(levelName);

        if (null == machine)
        {
            return false;
        }

        return true;
	}

	public MachineDisplayRoot_03 GetAMachineForLevel(string levelName)
	{
		if (!machineButtons.ContainsKey(levelName))
		{
			return null;
		}

		return machineButtons[levelName];		
	}

	public static void LaunchTournamentSlot(string levelName, decimal price, bool isFree)
	{
		MachineDisplayRoot_03 machine = MonoSingleton<MachineStateManager_03>.Instance.GetAMachineForLevel(levelName);
		
		if (null == machine)
		{
            return;
		}

		MonoSingleton<MachineStateManager_03>.Instance.StartCoroutine(MonoSingleton<MachineStateManager_03>.Instance.HandleUnlockedMachineClicked(levelName));
		
		// removes tournament credits
		PlayerScore.Instance.RemoveCredits(price);

	    // The event name carries the whole-number part, e.g. price 12.75 gives "... 12", while the
	    // exact amount goes in the payload.
	    App.Tracker.track(Events.TOURNAMENT_SPEND + " " + System.Math.Truncate(price).ToString(), "Amount", (object) price);

		CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, 0.3f, CameraManager.Instance.CurrentlyActiveGameObject);

		Game.tournamentMode = true;
		// Copied right away so the tournament flag remains known after tournamentMode is later
		// changed.
		Game.wasPlayingTournamentMode = Game.tournamentMode;

		// LaunchLevel runs from the click handler started above.
	}


	public static void LaunchBYOCMachine(string levelName)
	{
		MachineDisplayRoot_03 machine = MonoSingleton<MachineStateManager_03>.Instance.GetAMachineForLevel(levelName);
	
		MonoSingleton<MachineStateManager_03>.Instance.StartCoroutine(MonoSingleton<MachineStateManager_03>.Instance.HandleUnlockedMachineClicked(levelName));

		CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, 0.3f, CameraManager.Instance.CurrentlyActiveGameObject);

	}

    public static bool LaunchMachineFromAnyScene(string levelName)
    {
		// Blocking overlay goes up before the level check and is not removed here if that check
		// fails.
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay("MachineStateManager_03(blocking)");

		// 3f/2f is a 1.5 second loading delay.
		LevelManager.Instance.loadLevelDelay = (3f/2f);
	
        if (!LevelManager.Instance.SetCurrentLevel(levelName, true))
        {
            return false;
        }

        LevelManager.Instance.StartTransitionToLevel();

        BigWinCollectionsManager.lastMachineName = levelName;

        NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon", new Hashtable());

        return true;
    }

	public void HandleSceneTransitionStarted()
	{
		// Stops the running coroutines started earlier, using their stored handles.
		if (checkStatesRoutine != null)
			StopCoroutine(checkStatesRoutine);
		if (populateRoutine != null)
			StopCoroutine(populateRoutine);
	}
}
