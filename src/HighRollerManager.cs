using Wellezo.Slots.Core;

using UnityEngine;
using System.Collections;

/// <summary>
/// This class manages several high roller related settings including HighRollerJackpot and HighRollerBetLevels
/// </summary>
public class HighRollerManager : MonoBehaviour, IFeature {

	public UIJackpot uiJackPot;					// referring to the uiJackpot on the machine
	/// <summary>
	/// Static, so only the first HighRollerManager instance ever registers with FD; later scene
	/// loads skip registration.
	/// </summary>
	private static bool initialized = false;	// local flag to make sure this gets initialize once

	private MachineButtonSliderController sliderController;

	/// <summary>
	/// Static so the mode survives scene reloads; Start reads it to restore high roller mode in the
	/// new scene.
	/// </summary>
	static public bool isEnabled = false;				// flag to indicate if this feature is enabled at the machine.

	private GameObject LoadedHighRollerMachinePrefab  = null; 
	private GameObject ExistingHighRollerMachineButton  = null;

	public bool IsAvailable
	{
		get
		{
			if (SlotsApp.game == GlobalGameNames.GameNames.larsons)
				return false;
			else
				return true;
		}
	}

	/// <summary>
	/// Seed passed only when the high roller jackpot is created on toggle-on; the fallback lookup
	/// in onGetHighRollerJackpot uses its own value.
	/// </summary>
	private int jackpotSeed = 3000;				// a jackpotSeed specific to the HR jackpot to meet tighter contribution ranges.
											
	/// <summary>
	/// Register itself from Awake.
	/// </summary>
	void Awake()
	{
		if (initialized)
			return;
		FD.RegisterManager (this);
		initialized = true;
	}

	/// <summary>
	/// If this feature is enabled, we will call FD to set the it to enable once everything is initialized.
	/// </summary>
	IEnumerator Start()
	{
		// Percentage bets must match the remembered mode before any bet logic runs, even while the
		// toggle below is still waiting.
		Economy.usingPercentageBets = isEnabled;
		if (isEnabled)
		{
			// Cleared first because toggleHighRollerMode flips the flag; without this the deferred
			// toggle would switch the mode off instead of restoring it.
			isEnabled = false;
			
			if (MonoSingleton<MachineStateManager_03>.Instance)
			{
				// The toggle refreshes machine buttons and the slider, so it waits until the
				// machines exist; with no state manager it runs at once.
				while (!MonoSingleton<MachineStateManager_03>.Instance.machinesCreated)
				{
					yield return null;
				}
			}
			FD.Execute<HighRollerManager>("toggleHighRollerMode"); // FD call
		}
	}

#region FD_ACTION_METHODS
//====================================================================================
//
//======================================================================================
	
	/// <summary>
	/// This function returns the proper reference to the HR jackpot chosen for this machine.
	/// </summary>
	[FeatureAction]
	public ProgressiveJackpot onGetHighRollerJackpot()
	{
		if(uiJackPot == null)
		{
			// Without a UI jackpot the jackpot is looked up by level name with the final argument
			// false, unlike the true used when the mode is switched on.
			return JackPots.GetJackpotFromLevelName("HighRollerJackpot", 1234567, false);
		}
		return uiJackPot.jackPot;
	}

	/// <summary>
	/// This function returns if the High Roller feature was toggled on.
	/// </summary>
	[FeatureAction]
	public bool isHighRollerEnabled()
	{
		return isEnabled;
	}
#endregion
	
	/// <summary>
	/// Initialize the HighRollerJackpot for the machine jackpot and UI
	/// </summary>
	void initHighRollerJackpot()
	{
		ProgressiveJackpot hrJackpot = JackPots.GetJackpotFromLevelName("HighRollerJackpot", jackpotSeed, true);
		if(uiJackPot != null)
		{
			uiJackPot.jackPot = hrJackpot;
			uiJackPot.Init();
			uiJackPot.isHighRollerJackpot = true;
		}
		UIJackpot.initHighRollerJackpot(hrJackpot);
		Game.currentJackpot = hrJackpot;
	}
	
	//做开发用的快捷键
	void Update()
	{
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Space))
		{
			FD.Execute<HighRollerManager>("toggleHighRollerMode"); 
		}
	}
	
	/// <summary>
	/// This FD call toggle between HighRollerMode and RegularMode.  It initializes HR jackpot, change the HR BetLevel, and sets the corresponding
	/// money management variables. After variables are set, we will need to change the ICONS, do the UI Marquee transition, rescale the bets just to be safe.
	/// Do not need to worry about adjusting bet or money amount. Repo's logic takes care of it. 
	/// </summary>
	[FeatureAction]
	public bool toggleHighRollerMode()
	{
		// Flipped first so every step below reads the new mode.
		isEnabled = !isEnabled;
		
		// Restart the jackpot if we are switching modes
		if (isEnabled)
		{
			// The jackpot is only rebuilt when entering the mode; leaving it keeps the current
			// jackpot.
			initHighRollerJackpot();
		}
		Economy.usingPercentageBets = isEnabled;
		
		// Limits are scaled by the base credit pack size, e.g. a pack size of 2 gives a minimum of
		// 10 and a maximum of 100000000.
		Economy.minBetPercentageBalance = 5 * Game.base199CreditPackSize; 	//5m
		Economy.maxBetPercentageBalance = 50000000 * Game.base199CreditPackSize; //50000000m 设置玩家在钛机里面下注最小值和最大值
		// Recalculated before and after SetBetLevelFromMode so that bet levels and percentage bets
		// agree with the new limits.
		Economy.recalcPercentageBets();

		//Reallocate Bets (In Repo: Recalculate percent bets, set bet level from current mode, reallocate bets)
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.SetBetLevelFromMode();
		Economy.recalcPercentageBets();
		
		//Toggle High Roller Machine Button
		if (ExistingHighRollerMachineButton)
		{

			// The button exists only after TryHighRollerButtonAddition has run for the current
			// grid.
			NGUITools.SetActive( ExistingHighRollerMachineButton, isEnabled );

			MachineButtonSliderController msc = MonoSingleton<MachineButtonSliderController>.Instance;
			if (msc != null)
			{
				msc.RefreshSlider();
				if (isEnabled)
				{
					// Entering the mode scrolls to the leftmost machine; leaving it recentres on
					// the current machine.
					msc.setToLeftmostMachine();
				}
				else
				{
					MonoSingleton<MachineStateManager_03>.Instance.RunCenterOnMachine();
				}
			}
		}

		// First need to toggle machine buttons		
		// set all icons (to set proper colors)
		if (MonoSingleton<MachineStateManager_03>.Instance != null)
			MonoSingleton<MachineStateManager_03>.Instance.OnCheckMachineButtonStates();
		
		return isEnabled;
	}

	/// <summary>
	/// This FD call will attempt to add the highroller button to the MachineButtonGrid. 
	/// </summary>
	/// <param name="gridObject">The gameobject that contains the Grid</param>
	[FeatureAction]
	public void TryHighRollerButtonAddition(GameObject gridObject)
	{
		// The prefab is cached, so later grids reuse it without loading again.
		if (null == LoadedHighRollerMachinePrefab) //some lobbies does not have the prefab for the HR button.  
												  //If it supports highroller, it has the HR prefab.	
		{	
			LoadedHighRollerMachinePrefab = SlotsResources.Load<GameObject>("NotAutoLoaded/HighRollerMachineButton", ".prefab", true);		
		}		
			
		ExistingHighRollerMachineButton = NGUITools.AddChild(gridObject, LoadedHighRollerMachinePrefab ) as GameObject; // prefab added to grid.
			
		if (ExistingHighRollerMachineButton)
		{
			// Matches the button to the current mode, which may already be on when the lobby is
			// rebuilt.
			NGUITools.SetActive(ExistingHighRollerMachineButton, isEnabled ); // if we are already enabled. e.g. going back to lobby
		}
	}
}
