using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// This class owns and understands how to interact with the different game objects of the slots game.
// The core run loop then is as follows:
// Player Input(Tap on Spin) -> SetupAndSpin -> Machine Spin Logic(MonoBehaviour).Spin()
//   -> Spin Logic BehaviorTree Creation -> Spin Logic RunTree -> Machine Receives Reel Updates
//   -> Reels Loops Until Spin Logic Leaf Node Calls Reel Target Methods? -> Reels Eventually Stop On Target?
//   -> Reels Tell Machine Reel.Stop()? When all reels are stopped..

//SaveThrottle Allows us to save to the device less often and allows the game to run smoother
//by saving to the device every 20 spins
[ExecuteInEditMode]
public class SlotsEngine : MonoSingletonSelfGenerating<SlotsEngine>
{
    public enum State
    {
        IDLE        = 0,
        WINDUP      = 0x1,
        SPINNING    = 0x2,
        OVERLAY     = 0x4,
        MINIGAME    = 0x8,
        REDEEMING   = 0x10,
        RESPIN      = 0x20,
        AUTOSPIN    = 0x40,
        THIRDSCREEN = MINIGAME
    }

    private State state;
    /// <summary>
    /// State is a bit set: several flags can be on at once, and IDLE is simply all bits clear.
    /// </summary>
    public void SetState(SlotsEngine.State bit) { state |= bit; }
    public void ClearState(SlotsEngine.State bit) { state &= ~bit; }
    /// <summary>
    /// Passing several OR-ed bits returns true when any one of them is set.
    /// </summary>
    public bool HasState(SlotsEngine.State bit) { return (state & bit) > 0; }
    /// <summary>
    /// True only when exactly this bit and no other is set; passing IDLE returns true only when
    /// idle.
    /// </summary>
    public bool HasOnlyState(SlotsEngine.State bit) { return (state ^ bit) == 0; }
    public bool IsIdle() { return state == State.IDLE; }

	public const int racewayTargetPos = 24;
    public bool activateBonusSpinsOnNextMachine = false;

	#region overlays
	// Multiple overlays can be active, keep a list of the names to avoid mishaps.
	private List<string> overlays = new List<string>();
	public int GetOverlayCount() { return overlays.Count; }
	public void AddOverlay(string name)
	{
		overlays.Add(name);
		SetState(State.OVERLAY);
	}
	/// <summary>
	/// A null name removes the oldest overlay. The OVERLAY flag stays on until the list is empty,
	/// so duplicate names need one removal each.
	/// </summary>
	public void RemoveOverlay(string name = null)
	{
		if (overlays.Count == 0) return;

		if (name == null)
			overlays.RemoveAt(0);
		else
			overlays.Remove(name);

		if (overlays.Count <= 0)
			ClearState(State.OVERLAY);
	}
	public void ClearOverlays()
	{
		overlays.Clear();
		ClearState(State.OVERLAY);
	}
	public string GetOverlayName(int index)
	{
		if (index < overlays.Count)
			return overlays[index];
		return string.Empty;
	}
	#endregion

	#region Debugging
	public bool debugForceMinigame;		// Makes the next spin try to turn on a minigame
	public bool debugForceFreespin;		// Ditto for freespins
	public bool debugForceScatter;		// Ditto for multiple scatters - handy for seeing the money spin on certain scatters.. freespins, not any one minigame
	public int  debugForceWildCount;	// Set TOTAL Wilds when we spin.. useful for testing paytable.
	public bool debugForceFixed;		// Forces debugFixedResults as the reel results
	public string[] debugFixedResults = new string[] {"03", "03", "03", "03" , "03"};
	public bool debugForceJackpot;		// Fills all reels with jackpot symbols
    public bool debugGuaranteeJackpotSymbols = false;   //when spinning, FORCES jackpot symbols on reels independently per reel.
    public int debugJackpotSymbolCount;
    public bool debugShowAllSymbols;	// Sets all reels to show all symbols once on each reel
	public bool debugGetBigWins;		// When spinning, makes all wins trigger big wins on all normal spins
	public bool debugForceLoss;			// When spinning, sets wins to zero
	public bool debugForceRubies;		// When spinning, makes re-dos when no rubies, and gets rubies when yes
	public string debugStartBalance = string.Empty;
	public string debugSpinCost = string.Empty;
	public string debugBetLevel = string.Empty;
	public string debugTotalPayout = string.Empty;
	public string debugEndBalance = string.Empty;
	#endregion

	#region member variables
	private decimal cachedCredits;			// Used to track data about the previous balance, anytime within Spin the player has the previous amount displayed so it won't have changed
	private ButtonAutoSpin _spinButton;		// Used to interact with the Video 2x reward - its ok to remove the 2x when unlocked from the Game UI as long as the player clicks Spin
	private bool isAutoSpinning;			// Mostly for tracking data
	private bool firstSpinEver = true;		// Used for tracking data - was adapted from code that tracks when the player moves from login > house > slots
	#endregion

	public bool hasKeys;
    private int keyLevelRequirement;

    private string prefnameBetLevel;
	private string prefnameLineLevel;

	#region Jackpot System
	// Contribution of slots are raised for the jackpot, then within this object's update, does the check of jackpot
	// vs player for wins.. If the player wins, then props descend on jackpots and makes it easier reset jackpot prize
	public List<decimal> jackpotPayoutData = new List<decimal>();
	private int[] scCollectMults = new int[] { 0,0,1,1,1,1 , 2,2,2,2,2, 3,3,3,3, 4,4,4,4,4,4,4, 5,5,5,5,5,5,5,5,5 };
	private int[] scMultTallies = new int[6];
	#endregion

	#region creditOverride
	private int freespinsGained = 0;
	private static bool increaseMultiplierByVideoReward;
	private static decimal videoRewardMultiplier = 1; 
	private static int spinsRemainingForVideoAds = 10;
	private static bool showingAd = false;
	#endregion
	#region racewayData
	private decimal racewayLastBet;
	private string hardCurrencyId = "Tickets";
	private string scoreCurrencyId = "Winnings";
	private string bigwinCurrencyId = "Big Wins ";
	private decimal scPrize;
	private decimal bigwinRunningTotal;
	private Dictionary<string, decimal> gameEventDeltas = new Dictionary<string, decimal>();
	#endregion

	private int saveThrottle = 20;

	/// <summary>
	/// Called every time slots scene is new, this function modifies the save throttle save data if the previous by going
	/// into PlayerPrefs.
	/// </summary>
	private void InitSaveThrottle()
	{
		if (!PlayerPrefs.HasKey("gameplay"))
		{
			return;
		}

		Dictionary<string, object> gameplayDic = Json.Deserialize(PlayerPrefs.GetString("gameplay", "{}")) as Dictionary<string, object>;

		if (gameplayDic == null || !gameplayDic.ContainsKey("save"))
		{
			return;
		}

		// NumberStyles.Any accepts signs, separators and decimals; a value that is not a whole
		// number makes int.Parse throw.
		saveThrottle = int.Parse(gameplayDic["save"].ToString(), System.Globalization.NumberStyles.Any);
	}

	void Start()
	{
		InitSaveThrottle();
	}

	#region Machine Properties

	/// <summary>
	/// The machine being used.
	/// </summary>
	public SlotMachine machine { get; private set; }

	/// <summary>
	/// The blazing factory machine being used (if present).
	/// </summary>
	public BlazingFactorySlotMachine factory { get; private set; }

	/// <summary>
	/// Allows us to specify a new price for a machine; if price is unused, machinePrice is untouched.
	/// </summary>
	public decimal machinePrice = 0;

	/// <summary>
	/// Sets the machine and machine price.  Price value is optional.
	/// </summary>
	/// <param name="mt"></param>
	/// <param name="price"></param>
	public void SetMachine(SlotMachine.MachineType mt, BlazingFactorySlotMachine.FactoryMode fm, decimal price = 0)
	{
		CancelInvoke();
		StartCoroutine(SetMachineCoroutine(mt, fm, price));
	}

	private IEnumerator SetMachineCoroutine(SlotMachine.MachineType mt, BlazingFactorySlotMachine.FactoryMode fm, decimal price = 0)
	{
		// Bet lock is released first so that SetBetLevelFromMode below can change the bet on the
		// new machine.
		betSelectionLocked = false;

		// Bonus tokens and their bet level are read from the old machine before it is replaced,
		// then given to the new one.
		int bonusTokens = 0;
		decimal betLevel = 1;
		if (machine != null)
		{
			bonusTokens = machine.GetTokenCount(SlotMachine.SpinType.BONUS);
			betLevel = machine.NextTokenBetLevel();
		}

		machine = SlotMachine.CreateMachine(mt);
		if (mt == SlotMachine.MachineType.BlazingFactory)
		{
			factory = (BlazingFactorySlotMachine)machine;
			factory.SetFactoryMode(fm);
		}

		// Each step waits a frame so the new machine can initialise before economy, bet and token
		// setup use it.
		yield return null;
		machinePrice = price;

		Economy.recalcPercentageBets();

		yield return null;
		// State is reset wholesale, dropping any flags left from the old machine.
		state = State.IDLE;
		SetBetLevelFromMode();

		if (activateBonusSpinsOnNextMachine)
		{
			yield return null;
			Game.InitBonusSpins();
			activateBonusSpinsOnNextMachine = false;
		}
		else if (bonusTokens > 0)
		{
			yield return null;
			machine.InsertToken(SlotMachine.SpinType.BONUS, betLevel, bonusTokens);
		}

		if (!Game.tournamentMode)
		{
			yield return null;
			InitTokenStorageSystem();
		}

		ClearOverlays();

		yield return null;
		Game.FastFortune.init();
		SetUpJackpotPayouts();

		this.totalMachineSessionLosses = 0;
		this.totalMachineSessionLossesBeforeRecoup = 0;
	}

	/// <summary>
	/// Stops the logic that's cueing behind the scenes for music or turning off the win, but doesn't
	/// *actually* cancel music or particles.
	/// </summary>
	public void CancelAutoAndPending()
	{
		ClearState(State.AUTOSPIN);
		CancelInvoke();
	}

	#endregion

	#region Bet Level
	public static decimal betLevelSelection
	{
		get { return _betLevelSelection; }
		private set { _betLevelSelection = value; }
	}
	private static decimal _betLevelSelection = 0;

	public int betLevelIndex { get; private set; }

	public bool betWrapping = false;
	public bool betSelectionLocked { get; private set; }

	#endregion

	public decimal creditsSpentThisSpin { get; private set; }
	public decimal totalMachineSessionLosses { get; private set; }
	public decimal totalMachineSessionLossesBeforeRecoup { get; set; }

	#region Spin Button Runtime

	private ButtonAutoSpin spinButton
	{
		get
		{
			if (_spinButton == null)
				_spinButton = ButtonAutoSpin.Instance;
			return _spinButton;
		}
	}

	/// <summary>
	/// This class is slated to use SelfGenerating MonoSingleton using the Awake() function,
	/// but just in case.
	/// </summary>
	public void Awake()
	{
		init();
		DontDestroyOnLoad(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
    }

    private void OnPurchaseCompleted()
    {
        SlotsRNGGod.luckyDayPurchaseMade();
    }

    public void init()
	{
		betSelectionLocked = false;
		if (machine == null)
			SetMachine(SlotMachine.MachineType.ReelsOne, BlazingFactorySlotMachine.FactoryMode.IceDiamonds, 1);

		if (betLevelSelection == 0)
			betLevelSelection = 1;
	}

    public void ActivateBonusSpins(int count = 5, decimal betLevel = 0)
    {
        machine.InsertToken(SlotMachine.SpinType.BONUS, betLevel, count);
    }

	/// <summary>
	/// Allows for exiting code, running code, or animation to cue the machine to spin again and begin the Machine(MonoBehaviour)
	/// to Spin() coroutine
	/// </summary>
	public void PlayerPressSpinButton()
	{
		// Taps are accepted only when idle or when nothing but AUTOSPIN is set, which blocks taps
		// mid-spin or during overlays.
		if (!IsIdle() && !HasOnlyState(State.AUTOSPIN))
			return;

		Spin();
    }
	
	public void PlayerToggleAutospinButton(bool on = true)
	{
		if (!on)
		{
			CancelAutoAndPending();
		}
		else
		{
			SetState(State.AUTOSPIN);
			if (currentGameEvent == null)
				Spin();
			else
				EventSpin();
		}
	}

	private void Spin()
	{
		// With an overlay open during respin or autospin, the spin is retried every 0.1s; this
		// spin then stops at the state check below because OVERLAY is set.
		if (HasState(State.OVERLAY) && HasState(State.RESPIN | State.AUTOSPIN))
		{
			Invoke("Spin", 0.1f);
		}	
		
		// Any state bit other than AUTOSPIN and RESPIN aborts the spin, which stops spam spins
		// while SPINNING or REDEEMING is still on.
		if ((state & ~(SlotsEngine.State.AUTOSPIN | SlotsEngine.State.RESPIN)) > 0)
			return;

		// The balance is cached before payment so "balance_before_spin" tracking reflects the
		// amount before this spin's cost.
		SaveSnapshot();

		currentSpin++;

		creditsSpentThisSpin = 0;
		debugStartBalance = App.Player.credits.ToString(Game.numberFormatInt);
		debugSpinCost = string.Empty;

		// Queued tokens such as free spins, bonus spins or stored bets are used before any credits
		// are charged.
		if (machine.NextToken() == SlotMachine.SpinType.NONE)
			PayForToken();

		// Still no token means payment failed, either from too few credits or too few event
		// currency, and the spin is dropped.
		if (machine.NextToken() == SlotMachine.SpinType.NONE)
		{
			//Player ran out of bets while on autospin will stop autospin.
			if (HasState(State.AUTOSPIN))
				NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_CancelAutospin");
			return;
		}

		SetState(State.SPINNING);

		RunOnSpinMiscellany();
		machine.RunMachineReelsSpinning();

		debugBetLevel = (machine.spinBetLevel * machine.betBaseMult).ToString(Game.numberFormatInt);
		if (machine.spinType != SlotMachine.SpinType.NORMAL)
			debugSpinCost = "FREE (" + machine.spinType.ToString() + ")";
		
		RunRubySystem();
		RunJackpotSystem();

		SetDebugOverrides();

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinStarted");
	}

	/// <summary>
	/// Anything that is checked after spin is initiated, but that is also expected to remain the same
	/// until spin is finished.
	/// </summary>
	private void SaveSnapshot()
	{
		//Grab the data about the player that here is important for reference later.
		cachedCredits = App.Player.credits;
	}

	private void RunOnSpinMiscellany()
	{
		App.Player.LifetimePlays++;

		SlotsGameSessionEventTracker.OnSpin(machine.spinType == SlotMachine.SpinType.NORMAL);


		// Track Freespins each spin
		if (machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			Dictionary<string, object> locationFreeSpinParameterMap = new Dictionary<string, object>();
			locationFreeSpinParameterMap.Add("Amount", 1);
			App.Tracker.track(Events.LOCATION_FREE_SPIN + " " + LevelManager.CurrentLevel.levelName, locationFreeSpinParameterMap);
		}

		// Track bonus spins each spin
		if (machine.spinType == SlotMachine.SpinType.BONUS)
		{
			Dictionary<string, object> locationBonusSpinParameterMap = new Dictionary<string, object>();
			locationBonusSpinParameterMap.Add("Amount", 1);
			App.Tracker.track(Events.LOCATION_BONUS_SPIN + " " + LevelManager.CurrentLevel.levelName, locationBonusSpinParameterMap);
		}

		// Track play landscape and play portrait with flurry
		if (UISavedLayoutsManager.currentLayoutType == UISavedLayoutsManager.UIMasterLayoutList.LANDSCAPE)
		{
			App.Tracker.track(Events.PLAY_LANDSCAPE, "Amount", 1);
		}
		else
		{
			App.Tracker.track(Events.PLAY_PORTRAIT, "Amount", 1);
		}

		try
		{
			if (!App.Player.isNew)
			{
				firstSpinEver = false;
			}

			if (firstSpinEver)
			{
				Dictionary<string, object> gameInitiatedParameterMap = new Dictionary<string, object>();
				gameInitiatedParameterMap.Add("First Time User", firstSpinEver.ToString().ToLower());
				App.Tracker.track(Events.GAME_INITIATED_FTUX, gameInitiatedParameterMap);
				firstSpinEver = false;
			}
		}
		catch (Exception e)
		{
			D.LogClientError("Error while FTUX tracking in ReelsManager.Spin()");
			Debug.LogException(e);
		}

		racewaySlotSpinStarted(machine.currentPlayPrice);

		PlayerProperties plp = App.Player.Properties;
		plp.TotalSpins += 1;

		// NextToken is checked rather than spinType because the machine may not have consumed the
		// token yet.
		if (machine.NextToken() == SlotMachine.SpinType.NORMAL)
		{
			// Running average of bet size as a share of the pre-bet balance; credits have already
			// been charged here, so the price is added back. Example: price 100 with 900 left
			// gives 100/1000 = 0.1.
			decimal runningTotalNormalizedBet = (plp.AverageNormalizedBet * plp.PaidSpins);
			decimal normalizedBet = machine.currentPlayPrice / (App.Player.credits + machine.currentPlayPrice);
			plp.PaidSpins++;
			plp.TotalSpent += machine.currentPlayPrice;
			plp.AverageNormalizedBet = ((runningTotalNormalizedBet + normalizedBet) / plp.PaidSpins);
		}

		isAutoSpinning = HasState(State.AUTOSPIN);

		SlotsRNGGod.longSessionSpinStart();
	}

	private void RunRubySystem()
	{
		// Rubies drop only on paid spins with every line active, and only when the economy enables
		// them.
		if (Economy.rubySymbolsPerSpinPercent == 0
			|| machine.spinType != SlotMachine.SpinType.NORMAL
			|| machine.lineLevelSelection < machine.numberOfLines
			)
			return;

		if (debugForceRubies)
		{
			machine.AddGameFeatureSymbol(SlotMachine.SYMBOL_XP);
			return;
		}

		// Drop chance in percent is 1.2 times the base bet multiplier; with betBaseMult 10 a roll
		// of 0 to 99 below 12 gives about a 12% chance.
		if (RandomSet.singleInRange(0, 99) < machine.betBaseMult * 1.2m)
			machine.AddGameFeatureSymbol(SlotMachine.SYMBOL_XP);
	}

	/// <summary>
	/// Checks the result for ruby rewards, and then eventually pays them out/calculates levelup
	/// </summary>
	private void CheckRubySystem()
	{
		if (machine.numRubySymbols > 0)
		{
			// At least one ruby is awarded whenever a ruby symbol lands, even when the per-symbol
			// rate rounds lower.
			decimal rubyAward = Math.Round(Math.Max((decimal)machine.numRubySymbols * Economy.rubyPerSymbol, 1));
			PlayerScore.Instance.AddExp(rubyAward);
		}
	}

	private void RunKeySystem()
	{
        if (!hasKeys || machine.spinType != SlotMachine.SpinType.NORMAL)
			return;

        // The key unlock level is looked up only once and cached; while the feature locker or KEYS
        // entry is missing, no keys drop and the lookup is retried next spin.
        if (keyLevelRequirement == 0)
        {
            if (FeatureLocker.Instance == null)
                return;

            FeatureLocker.LockedFeature feat = FeatureLocker.Instance.GetFeatureFromName("KEYS");
            if (feat == null)
                return;
            keyLevelRequirement = feat.unlockLevel;
        }

		if (App.Player.level >= keyLevelRequirement)
		{
			// changed for new HR Economics.
			bool highRoller = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled");
			// High-roller bets count at a tenth, and the cost is capped at xpNeeded*xpThrottle so
			// that huge bets cannot push the chance past the cap.
			decimal adjustedSpinCost = Math.Min(machine.currentPlayPrice / (highRoller ? 10 : 1), Economy.xpNeeded * Economy.xpThrottle);

			// Chance out of 1000 that a key drops; for example cost 50, keyDropRate 0.2 and
			// xpNeeded 1000 give 50*0.2*1000/1000 = 10, which is 1%.
			decimal percent = adjustedSpinCost * (decimal)Economy.keyDropRate * 1000 / Economy.xpNeeded;
			int randomNumber = UnityEngine.Random.Range(0, 1000);

			if (randomNumber < percent)
				App.Player.Properties.keys++;
		}
	}

	private bool PayForToken()
	{
		if (Game.tournamentMode)
		{
			// This is an odd situation.  This method is called when the machine NextToken is NONE.
			// Ideally this would be done with Max not playPrice, but because of this being automated
			// Player's can get to a point where tournament mode uses up extra credits they can't afford.
			// That would be the point where that needs to happen.
			machine.InsertToken(SlotMachine.SpinType.TOURNAMENT, machine.currentPlayPrice, Game.tournamentSpins - machine.GetTokenCount(SlotMachine.SpinType.TOURNAMENT));
			return true;
		}
		
		if (machine.currentPlayPrice > App.Player.credits)
		{
			// autoadjust=true lets the bet drop mid-autospin to the highest affordable level; only
			// when no bet level is affordable does the spin stop.
			if (!SetHighestAffordableBet(true))
			{
				// When idle the player tapped spin themselves, so the out-of-credits screen is
				// shown; otherwise a running autospin is cancelled instead.
				if (IsIdle())
				{
					// This is the "target" for tracking button clicks and going directly to show out of credits
					NotificationCenter.DefaultCenter.PostNotification(this, "ShowOutOfCredits");
				}
				else
				{
					NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_CancelAutospin");
				}
				CancelAutoAndPending();
				return false;
			}
		}

		PlayerScore.Instance.RemoveCredits(machine.currentPlayPrice);
		machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection, 1);
		CurrencyMode.makeCreditBet(betLevelSelection);
		MonoSingleton<GameControlUI>.Instance.bettingTipSpinTracker(betLevelSelection);

		// Saves the bet and line level so that a token already paid for is restored by
		// InitTokenStorageSystem when the app restarts mid-spin. It is cleared again after the
		// payout.
		StoreToken();	// This might never be used except in the event the app is restarted

		debugSpinCost = machine.currentPlayPrice.ToString(Game.numberFormatInt);
		creditsSpentThisSpin = machine.currentPlayPrice;
		SlotsGameSessionEventTracker.CreditsSpentOnSpin(creditsSpentThisSpin);
		NotificationCenter.DefaultCenter.PostNotification(this, "IncreaseVaultPrize", new System.Collections.Hashtable { { "amount", machine.currentPlayPrice }, { "isSpin", true } });

		// Full saves happen every saveThrottle spins and a soft save the rest of the time; a
		// saveThrottle of 0 from the gameplay prefs would throw here.
		if (currentSpin % saveThrottle == 0)
		{
			App.Player.SaveState();
			currentSpin = Math.Min(int.MaxValue, currentSpin);
		}
		else
		{
			App.Player.SoftSave();
		}

		//Every 20 spins trigger a server flush of the player's data
		if (currentSpin % 20 == 0)
			DefaultHandler<ServerHandler>.Instance.RequestDataFlush();

		//Spin spend and location read and updated only on spins.
		Dictionary<string, object> spinSpendParameterMap = new Dictionary<string, object>();
		spinSpendParameterMap.Add("Amount", machine.currentPlayPrice.ToString());
		App.Tracker.track(Events.SPIN_SPEND + " " + LevelManager.CurrentLevel.levelName, spinSpendParameterMap);

		Dictionary<string, object> locationSpinParameterMap = new Dictionary<string, object>();
		locationSpinParameterMap.Add("Amount", 1);
		App.Tracker.track(Events.LOCATION_SPIN + " " + LevelManager.CurrentLevel.levelName, locationSpinParameterMap);

		// Track engagement points - essentially a pseudo xp system which is derived from how much you bet
		decimal scaledXP = this.machine.currentPlayPrice;
		if (Economy.rubySymbolsPerSpinPercent > 0)
		{
			// Engagement XP is scaled by the ruby earn rate when rubies are enabled, and cut to a
			// tenth for high rollers, the same as the key cost.
			scaledXP = Math.Round(scaledXP * Economy.rubyEarnMult);
		}
		// changed for new HR Economics.
		if (FD.Execute<HighRollerManager, bool>("isHighRollerEnabled"))
		{
			scaledXP = scaledXP / 10;
		}
		PlayerScore.Instance.AddExp(scaledXP);

		// When the instance is not ready yet, onMachineLeveling is called back later and adds
		// the machine XP there.
		MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
		if(machineLeveling)
		{
			// Machine XP is an int, so larger XP values are clamped to int.MaxValue.
			machineLeveling.addMachineXP(Game.levelName, (int)Math.Min(scaledXP, int.MaxValue));
		}

		return true;
	}

    void onMachineLeveling(Component comp)
    {
        MachineLeveling machineLeveling = comp as MachineLeveling;
        decimal scaledXP = machine.currentPlayPrice;

        // changed for new HR Economics.
        if (FD.Execute<HighRollerManager, bool>("isHighRollerEnabled"))
        {
            scaledXP = scaledXP / 10;
        }

        if (machineLeveling)
        {
            machineLeveling.addMachineXP(Game.levelName, (int)Math.Min(scaledXP, int.MaxValue));
        }
    }

	#region Token Storage system

	private void InitTokenStorageSystem()
	{
		prefnameBetLevel = machine.type.ToString() + "_betLevel";
		prefnameLineLevel = machine.type.ToString() + "_lineLevel";

		string prefLevel = PlayerPrefs.GetString(prefnameBetLevel, string.Empty);
		string prefLine = PlayerPrefs.GetString(prefnameLineLevel, string.Empty);

		// A stored token is restored only when both the bet and the line level were saved;
		// RemoveStoredToken writes empty strings so this check fails after a finished spin.
		if (prefLevel == string.Empty || prefLine == string.Empty)
			return;

		machine.SetLineLevel(int.Parse(prefLine));
		machine.InsertToken(SlotMachine.SpinType.NORMAL, decimal.Parse(prefLevel), 1);
	}

	private void StoreToken()
	{
		PlayerPrefs.SetString(prefnameBetLevel, betLevelSelection.ToString());
		PlayerPrefs.SetString(prefnameLineLevel, machine.lineLevelSelection.ToString());
	}

	private void RemoveStoredToken()
	{
		PlayerPrefs.SetString(prefnameBetLevel, string.Empty);
		PlayerPrefs.SetString(prefnameLineLevel, string.Empty);
	}

	#endregion

	private void SetDebugOverrides()
	{
		if (debugForceMinigame)
			machine.AddMinigameScatter();

		if (debugForceFreespin)
			machine.AddFreespinScatter();

		if (debugForceScatter)
			machine.AddScatter();

		if (debugForceWildCount > 0)
		{
			machine.SetWildCount(debugForceWildCount);
		}

		if (debugShowAllSymbols)
		{
			int n = 0;
			List<string> symbols = new List<string>(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.allSymbols);
			symbols.Sort();

			// Make sure that the ruby isnt our symbol (watch out for reels machine)
			if (symbols.Contains("xp") && Economy.rubySymbolsPerSpinPercent == 0)
			{
				symbols.Remove("xp");
			}

			for (int row = 0; row < machine.numberOfRows; row++)
			{
				for (int reel = 0; reel < machine.numberOfReels; reel++)
				{
					if (n < symbols.Count)
						machine.SetSymbol(reel, row, symbols[n]);
					else
						machine.SetSymbol(reel, row, symbols[n % 2 == 0 ? 1 : 0]); //Set either P0 or P1.

					n++;
				}
			}
		}

		// Don't tally if the debugs weren't set
		if (debugForceMinigame || debugForceFreespin || debugForceScatter || debugForceWildCount > 0)
			machine.Tally();
	}

	#region ExitReelsSpinning

	/// <summary>
	/// Called by the machine when all reels are stopped. Signals the engine, via NotificationCenter,
	/// to start the payout phase.
	/// </summary>
	public void ReelsStopped()
	{
		machine.RunMachineReelsStopped();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_Postspin");
	}

	/// <summary>
	/// Called by the machine when the payout phase is finished to conclude the spin. Current
	/// purpose of state variable if for spam-spin detection.
	/// </summary>
	public void PostspinFinished()
	{
		// Guards against a second call for the same spin: only a spin still in SPINNING is paid
		// out.
		if (!HasState(State.SPINNING))
			return;
		SetState(State.REDEEMING);
		ClearState(State.SPINNING);

		// The video 2x reward applies to the next payout only once, then resets to 1.
		if (increaseMultiplierByVideoReward)
		{
			machine.IncreaseMultiplier(videoRewardMultiplier);
			increaseMultiplierByVideoReward = false;
			videoRewardMultiplier = 1;
		}

		machine.RunMachinePayout();

		if (machine.spinType == SlotMachine.SpinType.TOURNAMENT)
		{
			Game.tournamentPlayer.score += machine.finalCreditPayout;
			Game.playedTournamentSpin();
		}
		else if (machine.finalCreditPayout > 0 && !machine.bigWin) // only perform payout if it's not a big win, we do it at end of bigwin sequence instead
		{
			PlayerScore.Instance.AddCredits(machine.finalCreditPayout, 0.5f, false, !MonoSingleton<GameControlUI>.Instance.WaitForCoinsToUpdateStats);
		}

		debugTotalPayout = machine.finalCreditPayout.ToString(Game.numberFormatInt);
		debugEndBalance = App.Player.credits.ToString(Game.numberFormatInt);

		SlotsGameSessionEventTracker.CreditsGainedFromSpin(machine.finalCreditPayout);

		if (MonoSingleton<BYOCTournamentManager>.Instance != null)
		{
			if (machine.spinType == SlotMachine.SpinType.NORMAL || machine.spinType == SlotMachine.SpinType.BONUS || machine.spinType == SlotMachine.SpinType.RESPIN)
				if (machine.spinType != SlotMachine.SpinType.RESPIN || (machine.type != SlotMachine.MachineType.Werewolf && machine.type != SlotMachine.MachineType.Werewolf2 && machine.type != SlotMachine.MachineType.Pits))
					MonoSingleton<BYOCTournamentManager>.Instance.playRound(machine.spinType == SlotMachine.SpinType.NORMAL ? machine.currentPlayPrice : 0, machine.finalCreditPayout);
		}

		// If the spin type is normal, it means player used a bet, so need to null the last token.  If this doesn't happen and the
		// player restarts the game, the bet will be different than what the player last saw
		if (machine.spinType == SlotMachine.SpinType.NORMAL)
			RemoveStoredToken();

		App.Player.SoftSave();

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinEnded");

		//Systems that run for the Player's Score itself. (Where is synchronous data normally passed around?)
		RunKeySystem();
		CheckRubySystem();
		CheckJackpotSystem();
		RunDoubleUpSystem();

		//Note that "freespinFeatureTriggered" (minigame scatter) is NOT the same as freespinGained
		if (machine.NextToken() == SlotMachine.SpinType.NONE)
			PlayerScore.Instance.CheckForLevelUp();

		RunEndOfSpinMiscellany();

		//Perform or stop autospin logic. First cancel this for safety.
		ClearState(State.RESPIN);
		if (machine.NextToken() == SlotMachine.SpinType.FREESPIN && machine.spinType == SlotMachine.SpinType.FREESPIN)
			SetState(State.RESPIN);
		if (machine.NextToken() == SlotMachine.SpinType.RESPIN)
			SetState(State.RESPIN);

		// Auto or respin chaining pauses when a free-spin feature was just triggered; that
		// feature's own flow takes over.
		if (HasState(State.AUTOSPIN | State.RESPIN) && !machine.freespinFeatureTriggered)
		{
			float bufferTime = 0.8f;
			// Delay between chained spins: 0.8s normally, 1.2s when nudging shows a win.
			if (machine.nudging && machine.finalCreditPayout > 0)
				bufferTime = 1.2f; // slow down autospin a touch when nudging and there's a win
			Invoke("Spin", bufferTime);
		}
		ClearState(State.REDEEMING);
	}

	/// <summary>
	/// Updated functionality after a spin, both from miscellany to last-second Challenge/Quest notifications
	/// Testing new stats-related code as of Oct 1, 2014
	/// </summary>
	private void RunEndOfSpinMiscellany()
	{
		// Check Changes in bet, increasing and decreasing.
		if (machine.spinBetLevel < AdsNonBuyerScore.Instance.CurrentBet)
		{
			AdsNonBuyerScore.Instance.CurrentBet = machine.spinBetLevel;
			AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Decreasing_Bet);
		}
		if (machine.spinBetLevel > AdsNonBuyerScore.Instance.CurrentBet)
		{
			AdsNonBuyerScore.Instance.CurrentBet = machine.spinBetLevel;
			AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Increasing_Bet);
		}

		// Tied to achievement(DONT FUCK WITH IT)
		if (machine.sampleMG_Spins == 10)
		{
			AchievementsManager.UnlockAchievement(AchievementsManager.SLOTS_10_SPINS);
		}

		// Track win?
		if (machine.spinType != SlotMachine.SpinType.TOURNAMENT)
		{
			Dictionary<string, object> customParams = new Dictionary<string, object>();
			customParams.Add("Amount", Math.Min(machine.finalCreditPayout, int.MaxValue).ToString());
			string eventName = ((machine.spinType == SlotMachine.SpinType.FREESPIN) ? Events.FREE_SPIN_WIN : Events.SPIN_WIN) + " " + LevelManager.CurrentLevel.levelName;
			App.Tracker.track(eventName, customParams);
		}

		if (QueensFavorManager.Instance != null && !machine.jackpotHit)
		{
			if (machine.spinType == SlotMachine.SpinType.NORMAL || machine.spinType == SlotMachine.SpinType.BONUS || machine.spinType == SlotMachine.SpinType.RESPIN)
				if (machine.spinType != SlotMachine.SpinType.RESPIN || (machine.type != SlotMachine.MachineType.Werewolf && machine.type != SlotMachine.MachineType.Werewolf2 && machine.type != SlotMachine.MachineType.Pits))
					QueensFavorManager.Instance.addWinnings(machine.finalCreditPayout, machine.NextToken() == SlotMachine.SpinType.NONE);
		}

		// Randomize engagement points
		if (machine.spinType == SlotMachine.SpinType.NORMAL)
			SlotsRNGGod.incrementEngagement(2);

		// Big-win payouts donate elsewhere; free spins donate once, with the total, on the last
		// free spin.
		if (!machine.bigWin)
		{
			if (machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				if (machine.NextToken() == SlotMachine.SpinType.NONE)
				{
					// Player needs to complete all freespins before we calc new total vault earned percentage
					DonationsManager.ContributeDonation(machine.totalFreespinPayout, true);
				}
			}
			else
			{
				DonationsManager.ContributeDonation(machine.finalCreditPayout, false);
			}
		}

		// not sure how the following is intended to work, but its weird
		if (machine.finalCreditPayout > 0)
		{
			ChallengeTracker.Instance.Won(machine.finalCreditPayout);
			Game.FastFortune.gainWinnings(machine.finalCreditPayout);
			if (spinButton.Set2xVideReward)
				spinButton.Set2xVideReward = false;
		}
		else
		{
			MonoSingleton<GameControlUI>.Instance.showBettingTip();
			float showAdsPendingTime = 0f;
			// When a level-up is pending, the ad waits just under a second so the two do not
			// overlap.
			if (WaitForLevelUp)
				showAdsPendingTime = .99f;
			if (spinButton.Set2xVideReward)
				spinButton.videoReward();
			totalMachineSessionLosses += creditsSpentThisSpin;
			// Ads never interrupt a free-spin or respin chain, whether it is running now or queued
			// next.
			if (!machine.freespinFeatureTriggered && machine.spinType != SlotMachine.SpinType.FREESPIN && machine.spinType != SlotMachine.SpinType.RESPIN
			   && machine.NextToken() != SlotMachine.SpinType.RESPIN && machine.NextToken() != SlotMachine.SpinType.FREESPIN)
			{
				StartCoroutine(showAds(showAdsPendingTime));
			}
		}

		// Update Player Scores and chalenges thingies
		App.Player.Properties.AddWinningToMachine(LevelManager.currentLevelName, machine.finalCreditPayout);
		ChallengeTracker.Instance.Spun(LevelManager.currentLevelName);
		if (machine.bigWin)
		{
			ClubManager.contribute(ClubManager.ClubPointsEarned_BigWin, ContributionCondition.BIG_WIN);
			ChallengeTracker.Instance.GotBigWin(machine.finalCreditPayout);
		}
		if (machine.spinType == SlotMachine.SpinType.NORMAL)
		{
			ChallengeTracker.Instance.Bet(machine.currentPlayPrice);
		}
		if (machine.spinType != SlotMachine.SpinType.NORMAL && machine.totalFreespinPayout > 0 && machine.NextToken() == SlotMachine.SpinType.NONE)
		{
			ChallengeTracker.Instance.FreespinsWon(machine.totalFreespinPayout);
		}
		if (machine.jackpotHit)
		{
			ChallengeTracker.Instance.WonJackpot(machine.finalCreditPayout);
		}
		if (machine.freespinsGained > 0)
		{
			freespinsGained += machine.freespinsGained;
		}
		if (freespinsGained > 0 && machine.NextToken() == SlotMachine.SpinType.NONE)
		{
			ChallengeTracker.Instance.FreeSpinsEarned(freespinsGained);
			freespinsGained = 0;
		}

		// Aaand update the racers
		racewaySlotSpinComplete(machine.finalCreditPayout);

		// Precog advances only after plain paid losses with no feature and nothing queued; any
		// feature or big win resets it.
		if (machine.spinType == SlotMachine.SpinType.NORMAL && !SlotsRNGGod.precogActive && !machine.anyFeatureHit && machine.NextToken() == SlotMachine.SpinType.NONE)
			SlotsRNGGod.advancePrecog();
		if (SlotsRNGGod.precogActive)
		{
			if (machine.anyFeatureHit || machine.bigWin)
				SlotsRNGGod.resetPrecog();
		}

		// Counts down on every spin; the video popup can only show once this reaches 0 or less.
		spinsRemainingForVideoAds--;

		//Updates what we call Wild Token Stats - things that we think factor into "happiness".
		PlayerProperties plp = App.Player.Properties;
		if (machine.freespinFeatureTriggered)
			plp.FreespinFeatureHits += 1;
		if (machine.bigWin)
			plp.BigWins += 1;
		if (machine.jackpotHit)
			plp.JackpotWins += 1;
		if (machine.spinType == SlotMachine.SpinType.FREESPIN)
			plp.FreespinWon += machine.finalCreditPayout;
		if (machine.spinType == SlotMachine.SpinType.RESPIN)
		{
			if (machine.type == SlotMachine.MachineType.Werewolf || machine.type == SlotMachine.MachineType.Werewolf2)
				plp.FreespinWon += machine.finalCreditPayout; // track pack-attack freeRespin bonus
		}
		plp.TotalWon += machine.finalCreditPayout;
		plp.biggest_win = Math.Max(plp.biggest_win, machine.finalCreditPayout);

		TrackSpinComplete();
	}

	private void TrackSpinComplete()
	{
		Dictionary<string, object> customParams = new Dictionary<string, object>();
		customParams.Add("machine", Game.levelName);
		customParams.Add("machine_type", machine.type.ToString());
		customParams.Add("balance_before_spin", cachedCredits);
		customParams.Add("bet", machine.currentPlayPrice);

		MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, null) as MachineLeveling;
		if (machineLeveling != null)
		{
			customParams.Add("machine_level", machineLeveling.getMachineLevel(Game.levelName));
		}

		// Max bet is compared against the top of the bet ladder.
		bool isMaxBet = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinBetLevel >= Economy.getBet(Economy.getBetCount() - 1);
		if (isMaxBet)
			customParams.Add("isMaxBet", isMaxBet);

		customParams.Add("amount_won", machine.finalCreditPayout);
		customParams.Add("overall_rtp", machine.currentPlayPrice > 0 ? (machine.finalCreditPayout / machine.currentPlayPrice) : 0);
		// Both ratios use 0 when the divisor is 0, so they never divide by zero.
		customParams.Add("normalized_bet", cachedCredits > 0 ? (machine.currentPlayPrice / cachedCredits) : 0);
		customParams.Add("auto_spin", isAutoSpinning);
		customParams.Add("big_win", machine.bigWin);
		customParams.Add("Feature Hit", machine.freespinFeatureTriggered);
		customParams.Add("Jackpot Win", machine.jackpotHit);
		customParams.Add("freespin_indicator", machine.spinType != SlotMachine.SpinType.NORMAL);
		customParams.Add("High Roller", FD.Execute<HighRollerManager, bool>("isHighRollerEnabled"));
		customParams.Add("Time Stamp", System.DateTime.UtcNow.ToString());
		customParams.Add("Free Preview Mode", MachineNewTemporaryUnlock.isNewTemporaryUnlocked(Game.levelName).ToString());
		customParams.Add("VIP Early Access", MachineVIPEarlyUnlock.isVIPEarlyUnlocked(Game.levelName).ToString());
		App.Tracker.track("Spin Complete", customParams);
	}

	#endregion

	#endregion

	#region machine data tracking
	public static bool WaitForLevelUp { get; set; }

	private System.Collections.IEnumerator showAds(float delay)
	{
		if (machine.freespinFeatureTriggered || machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			yield return null;
		}
		
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
	
		// && binds before ||, so this reads as (HackVideoAds && no event) || (popup due && rewards
		// available).
		if (AdsWrapper.HackVideoAds && MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null || (showVideoAdPopup() && AdsWrapper.VideoRewardsAvailable()))
		{
			AdsWrapper.ShowVideoPopup = false;
			AdsWrapper.RewardedVideosCallback = videoReward;
			if (ButtonAutoSpin.Instance != null) {
				ButtonAutoSpin.Instance.CancelAutoSpin();
			}
			ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>(128, true);
			yield return null;
		}
		showingAd = AdsWrapper.ShowIngameInterstitial();
		if (showingAd && ButtonAutoSpin.Instance != null) {
			ButtonAutoSpin.Instance.CancelAutoSpin();
		}
	}

	private void videoReward()
	{
		increaseMultiplierByVideoReward = true;
		videoRewardMultiplier = 2;
		if (!AdsWrapper.FTUXWatchingVideoApplied)
		{
			AdsWrapper.ReadyToGuaranteeAWin = true;
		}
		if (AdsWrapper.HackVideoAds)
		{
			AppLovinWrapper.LoadNextVideo();
		}
	}

	private bool showVideoAdPopup()
	{
		bool AdPending = SlotsRNGGod.boostedSpins == 0 && SlotsRNGGod.luckySpins == 0 && SlotsRNGGod.earlySessionSpins == 0 && !SlotsRNGGod.isInFTUX && AdsWrapper.ShowVideoPopup;
		bool Vunlocked = FeatureLocker.IsFeatureUnlocked("VIDEO ADS 2016");  
		// Relies on the SpinType enum order: only NONE and NORMAL sort at or below NORMAL.
		bool NoFreeSpinsQueued = machine.NextToken() <= SlotMachine.SpinType.NORMAL;
		bool NoGameEventPlayed = currentGameEvent == null;

		return AdPending && spinsRemainingForVideoAds <= 0 && Vunlocked && NoFreeSpinsQueued && NoGameEventPlayed;
	}
	#endregion

	#region topLevelModeControls
    
	private int currentSpin;

	private void SetUpJackpotPayouts()
	{
		jackpotPayoutData.Clear();
		int numReels = machine.numberOfReels;
		// Some machine types use a jackpot reel count that differs from their physical reel count;
		// only the 5 and 3 counts get a payout table here.
		if (machine.type == SlotMachine.MachineType.MeltyReels)
		{
			numReels = 3;
		}
		if (machine.type == SlotMachine.MachineType.Catapult)
		{
			numReels = 3;
		}
		if (machine.type == SlotMachine.MachineType.Pits)
		{
			numReels = 2;
		}
		if (machine.type == SlotMachine.MachineType.TheFruit)
		{
			numReels = 9;
		}
		if (machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			numReels = 3;
		}

		// Index is the jackpot symbol count, scaled by the machine base multiplier; for example
		// with betBaseMult 10 this gives 0, 10, 70, 200.
		if (numReels == 5)
		{
			jackpotPayoutData.Add(0);
			jackpotPayoutData.Add(1  * machine.betBaseMult);
			jackpotPayoutData.Add(7  * machine.betBaseMult);
			jackpotPayoutData.Add(20 * machine.betBaseMult);

		}
		if (numReels == 3)
		{
			jackpotPayoutData.Add(.5m * machine.betBaseMult);
			jackpotPayoutData.Add(5 * machine.betBaseMult);
		}
	}

	private void RunJackpotSystem()
	{
		// Just in case something went weird on the server and/or the data files don't agree with the actual machines that have jackpots
		machine.jackpotHit = false;
		if (!LevelManager.CurrentLevel.progressiveJackPot)
			return;

		if (machine.spinType != SlotMachine.SpinType.NORMAL)
            return;
        if(Economy.getJackpotMultiplierForBetLevel(machine.spinBetLevel) == 0)
            return;

		// Roll range for the jackpot check; the thresholds below (10000000 for a hit, 450000,
		// 300000 and 100000 for symbol teasers) are all on this scale.
		int jackpotRoll = RandomSet.singleInRange(0, 10000000);

		if (debugGuaranteeJackpotSymbols)
        {
			jackpotRoll = 1;
        }
            
            if (debugForceJackpot || SlotMachine.EasyJackpotHack)
			jackpotRoll = 10000000;

		// Jackpot Boost!
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale7_2xChanceToWinJackpot))
		{
			jackpotRoll += 1;
		}

		// This reel count must match the one used in SetUpJackpotPayouts for the same machine
		// types, since both decide how many jackpot symbols make a full set.
		int numReels = machine.numberOfReels;
		if (machine.type == SlotMachine.MachineType.MeltyReels)
		{
			numReels = 3;
		}
		if (machine.type == SlotMachine.MachineType.Catapult)
		{
			numReels = 3;
		}
		if (machine.type == SlotMachine.MachineType.Pits)
		{
			numReels = 2;
		}
		if (machine.type == SlotMachine.MachineType.TheFruit)
		{
			numReels = 9;
		}
		if (machine.type == SlotMachine.MachineType.BlazingFactory)
		{
			numReels = 3;
		}

		// A roll of exactly 10000000 is the jackpot; singleInRange is called with 10000000 as its
		// upper bound, and the debug or hack flags force this value, while the timed-sale bonus of
		// +1 lets 9999999 reach it as well, doubling the odds.
		if (jackpotRoll >= 10000000) // This is the "JACKPOT HIT!"
		{
			Debug.LogError("(Not an error) Got a JACKPOT WIN!!!! (" + LevelManager.CurrentLevel.levelName + ")");
			if (Game.currentJackpot == null)
			{
				Debug.LogError("Error: Game.jackpot is null... attempting to load or generate new jackpot.");
				Game.currentJackpot = JackPots.GetJackpotFromLevelName(LevelManager.CurrentLevel.levelName, 1234567, false);
				Game.currentJackpot.DataReady();
			}

			machine.AddJackpotSymbols(numReels, true, 0, true, Game.currentJackpot.TotalValue);
		}
		else
		{
			// Determines the number of each goldbug/jackpot symbol, and the payout amount of each (used for lucky ones)
			RandomSet set = new RandomSet();
			// Payout per symbol count, indexed by how many jackpot symbols are added; 5-reel
			// machines use 1, 7 and 20 for counts 2, 3 and 4, while the 3-reel branch overwrites
			// entries 1 and 2 with 0.5 and 5. A zero entry means the symbols land without a
			// payout.
			decimal[] jackPrp = new decimal[] { 0, 0, 1, 7, 20 };
			// Only rolls below 450000 out of 10000000 (4.5%) place any jackpot symbols on a 5-reel
			// machine; the weights 8750/1000/245/5 then pick 1 to 4 symbols out of 10000.
			if (numReels == 5 && jackpotRoll < 450000)
			{                            // 0  1  2   3     4
				set.add(1, 8750);  // 8750 000 000 000 000
				set.add(2, 1000);  // 0750 100 000 000 000
				set.add(3, 245);   // 0500 090 024 000 000
				set.add(4, 5);     // 0250 008 002 002 001
			}
			// 3-reel machines show jackpot symbols on 1% of rolls (below 100000), with one symbol
			// 90% and two symbols 10% of that time.
			if (numReels == 3 && jackpotRoll < 100000)
			{                            // 0  1 1.55
				set.add(1, 90);    // 90 045 000
				set.add(2, 10);    // 10 005 010
				jackPrp[1] = .5m;
				jackPrp[2] = 5;
			}
			if (numReels == 2 && jackpotRoll < 300000)
			{
				machine.AddJackpotSymbols(1, false, 0, false, 0); // manually set one GB so that others get modified later as needed
			}
			if (numReels == 9 && jackpotRoll < 450000)
			{
				int goldbugsToAdd = 8;
				// Counts down from 8 and stops early with chance 1 in 2*n*n at each step, so large
				// counts are rare; at n=8 the stop chance is 1 in 128, and if no step stops the
				// loop ends at 1.
				for (; goldbugsToAdd > 1; goldbugsToAdd--)
					if (RandomSet.singleInRange(1, goldbugsToAdd * goldbugsToAdd * 2) == 1)
						break;

				machine.AddJackpotSymbols(goldbugsToAdd, false, 0, false, 0); // manually set one GB so that others get modified later as needed
			}

			// This is run the when there's a hit but not a payout, because need to identify how many goldbugs to replace with symbols
			if (set.count() > 0)
			{
				int num = set.roll();
				if (debugGuaranteeJackpotSymbols)
				{
					// Debug cycling: the count runs 1, 2, ... numReels-1 and then wraps, so
					// successive spins walk through every non-jackpot symbol count. On a 5-reel
					// machine it goes 1,2,3,4,1,...
					num = debugJackpotSymbolCount = (debugJackpotSymbolCount % (numReels - 1)) + 1;
				}
				machine.AddJackpotSymbols(num, jackPrp[num] > 0, jackPrp[num], false, 0);
			}
		}
	}

	private void CheckJackpotSystem()
	{
		if (machine.jackpotHit)
		{
			Game.currentJackpot.ClaimJackpot();

			//The new way to handle the jackpot system.
			ConnectionlessPopupManager.EnableWindow<JackPotWinEffect>(128, true);
		}
	}

	/// <summary>
	/// Turns out there was already a System in place for this, but as usual, very wonky.
	/// </summary>
	private void RunDoubleUpSystem()
	{
		// The double-up amount resets on each paid spin, keeps adding up across respins and free
		// spins, and is zeroed for every other spin type.
		if (machine.spinType == SlotMachine.SpinType.NORMAL)
			Game.DubZilch.last_awarded_amount = machine.finalCreditPayout;
		else if (machine.spinType == SlotMachine.SpinType.RESPIN || machine.spinType == SlotMachine.SpinType.FREESPIN)
			Game.DubZilch.last_awarded_amount += machine.finalCreditPayout; // gradual add not reset.  just perpetuate additive
		else
			Game.DubZilch.last_awarded_amount = 0;
	}
	#endregion

	#region Legacy Code

	#region NewBetControlSystem

	
	#region Bet Controls
	/// <summary>
	/// We adjust the bet selection a certain number of times, and then some cleanup.
	/// </summary>
	/// <param name="lev">The value we're setting the bet to.</param>
	public void SetBetLevel(decimal lev, bool autoadjust = false)
	{
		if (betSelectionLocked || (!autoadjust && !IsIdle()))
			return;

		// The previous bet is recorded before the change so that the ads score compares old
		// against new.
		AdsNonBuyerScore.Instance.CurrentBet = betLevelSelection;

		betLevelSelection = lev;

		CalcBetLevelIndex();

		if (MonoSingleton<TotalBetLabel>.Instance != null)
			MonoSingleton<TotalBetLabel>.Instance.UpdateTotalBet();

		if (BetControls.Instance != null)
			BetControls.Instance.SetText();

		if(MonoSingleton<LinesButton>.Instance != null)
			MonoSingleton<LinesButton>.Instance.UpdateLinesLabel();

		NotificationCenter.DefaultCenter.PostNotification(this, "OnBetSelectionChange");
	}

	/// <summary>
	/// Calculates the total lines selection and the bet index based on the new bet selected.
	/// </summary>
	private void CalcBetLevelIndex()
	{
		this.betLevelIndex = 0;
		// The index is the last ladder entry at or below the bet, and stays 0 when the bet is
		// below every entry; the ladder is assumed to be sorted ascending.
		for (int i = (0); (i < Economy.getBetCount()) && (Economy.getBet(i) <= betLevelSelection); i++)
		{
			betLevelIndex = i;
		}
	}

	/// <summary>
	/// Max isn't necessarily highest in case a machine entry comes on later.  This is because we use default
	/// functionality to update to the "best" bet.
	/// </summary>
	public void SetMaxBetLevel()
	{
		Economy.recalcPercentageBets();
		SetBetLevel(Economy.getBet(Economy.getBetCount() - 1));
	}

	/// <summary>
	/// Looks for the highest bet the Player can afford between the bottom and top of the bet ladder. Will
	/// disable autospin of this change happens.
	/// </summary>
	public bool SetHighestAffordableBet(bool autoadjust = false)
	{
		if (betSelectionLocked || (!autoadjust && !IsIdle()))
			return false;

		Economy.recalcPercentageBets();

		int getPoint = Economy.getBetCount() - 1;

		// Walks down from the top bet until one fits in the balance; the result is false when even
		// the lowest bet is too expensive.
		while (machine.PlayPriceForBetLevel(Economy.getBet(getPoint)) > App.Player.credits)
		{
			getPoint--;
			if (getPoint < 0)
				return false;
		}
		SetBetLevel(Economy.getBet(getPoint), autoadjust);
		return true;
	}

	public void DoubleBetLevel()
	{
		SetBetLevel(Math.Min(betLevelSelection * 2, Economy.getBet(Economy.getBetCount() - 1)), false);
	}

	/// <summary>
	/// Increases bet level, tells the clumps about it, and it all does cleanup behind the scenes.
	/// </summary>
	public void IncrementBet()
	{
		Economy.recalcPercentageBets();
		for (int i = (0); i < Economy.getBetCount(); i++)
		{
			if (Economy.getBet(i) > betLevelSelection)
			{
				SetBetLevel(Economy.getBet(i));
				return;
			}
		}

		if (betWrapping)
			SetBetLevel(Economy.getBet(0));
	}

	/// <summary>
	/// Decrements bet level and tells the clumps, plus updates the display.
	/// </summary>
	public void DecrementBet()
	{
		Economy.recalcPercentageBets();
		for (int i = Economy.getBetCount() - 1; i >= 0; i--)
		{
			if (Economy.getBet(i) < betLevelSelection)
			{
				SetBetLevel(Economy.getBet(i));
				return;
			}
		}

		if (betWrapping)
			SetBetLevel(Economy.getBet(Economy.getBetCount() - 1));
	}

	/// <summary>
	/// Are we wrapping?
	/// </summary>
	/// <returns>Whether the bet can advance at all.</returns>
	public bool CanIncrementBet()
	{
		Economy.recalcPercentageBets();
		for (int i = 0; i < Economy.getBetCount(); i++)
		{
			if (Economy.getBet(i) > betLevelSelection)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Can we decrement the bet?
	/// </summary>
	/// <returns>Whether the bet can decrement at all.</returns>
	public bool CanDecrementBet()
	{
		Economy.recalcPercentageBets();
		for (int i = Economy.getBetCount() - 1; i >= 0; i--)
		{
			if (Economy.getBet(i) < betLevelSelection)
			{
				return true;
			}
		}

		return false;
	}
	#endregion

	/// <summary>
	/// We probably need to do this more in the future when game modes require it, but for now this is where this work for the futures based off our game modes
	/// </summary>
	public void SetBetLevelFromMode()
	{
		if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SubscriptionLike)
		{
			SetPercentBetLevel(0.025m);
		}
		else if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SocialMatch)
		{
			SetPercentBetLevel(0.05m);
			// Social match caps the bet at the fourth-highest ladder entry, which needs at least
			// four bets.
			if (betLevelSelection > Economy.getBet(Economy.getBetCount() - 4))
				SetBetLevel(Economy.getBet(Economy.getBetCount() - 4));
		}
		else if (FD.Execute<HighRollerManager, bool>("isHighRollerEnabled"))
		{
			SetBetLevel(Economy.getBet(0));
		}
		else
		{
			decimal betValue = CurrencyMode.getCreditBetMode();
			// here goes the old code of SetBetLevelFromMode for regular non-HR games
			decimal newBetLevel = betValue;
			if (Economy.getBetCount() < 1) return;
			if (!Economy.usingPercentageBets)
				newBetLevel = Math.Min(newBetLevel, Economy.getBet(Economy.getBetCount() - 1));
			// Walking downward, the last assignment is the smallest bet at or above betValue, the
			// player's usual bet; if none is, the clamped betValue is kept.
			for (int i = Economy.getBetCount() - 1; i >= 0; i--)
			{
				if (Economy.getBet(i) >= betValue)
					newBetLevel = Economy.getBet(i);
			}
			SetBetLevel(newBetLevel);
		}
	}
	/// <summary>
	/// Pegs the bet level to the number of credits the player has so far. Currently restricted to the SOCIAL_MATCH mode.
	/// </summary>
	public void SetPercentBetLevel(decimal percent)
	{
		decimal percentbet = App.Player.credits * percent;
		decimal newBetLevel = Economy.getBet(0);
		int i = 0;
		// The highest bet whose play price fits within the given share of the balance; it falls
		// back to the lowest bet, even if that bet costs more.
		while (i < Economy.getBetCount() && machine.PlayPriceForBetLevel(Economy.getBet(i)) <= percentbet)
		{
			newBetLevel = Economy.getBet(i++);
		}
		SetBetLevel(newBetLevel);
	}
	/// <summary>
	/// Force the bet selection to remain the same across all bet level changes.
	/// </summary>
	public void LockBetSelection()
	{
		betSelectionLocked = true;
	}

	public void UnlockBetSelection()
	{
		betSelectionLocked = false;
	}
	#endregion

	/// <summary>
	/// Random number of spins to "sample" the hit rate of the machine for sales purposes. The spins
	/// can be forced with the debug flags force perfect rolls.
	/// </summary>
	public void SampleSpins(int count)
	{
		SetState(State.SPINNING);
		// Keeps running after count reaches 0 until queued free spins and the like are used up, so
		// the sample includes whole features.
		while (count > 0 || machine.NextToken() != SlotMachine.SpinType.NONE)
		{
			if (machine.NextToken() == SlotMachine.SpinType.NONE)
			{
				machine.InsertToken(SlotMachine.SpinType.NORMAL, betLevelSelection, 1);
				count--;
			}
			machine.RunMachineReelsSpinning();
			machine.RunMachineReelsStopped();
			if (machine.minigameFeatureTriggered)
			{
				switch (LevelManager.CurrentLevel.miniGame)
				{
					case LevelManager.MiniGame.None:  
						break;
					case LevelManager.MiniGame.Catch: 
						machine.minigameCreditValue = CatchManager.sampleGame(); 
						break;
					case LevelManager.MiniGame.Hunt:  
						machine.minigameCreditValue = HuntManager.sampleGame();  
						break;
					case LevelManager.MiniGame.Luck:  
						machine.minigameCreditValue = PressLuckManager.sampleGame(); 
						break;
					case LevelManager.MiniGame.Match:
						machine.minigameCreditValue = MatchManager.sampleGame(); 
						break;
					case LevelManager.MiniGame.Tap:
						machine.minigameCreditValue = TapManager.sampleGame();
						break;
					case LevelManager.MiniGame.Wheel:
						machine.minigameCreditValue = WheelManager.sampleGame();
						break;
					default:          
						machine.minigameCreditValue = MatchManager.sampleGame(); 
						break;
				}
			}
			machine.RunMachinePayout();
		}
		machine.PrintSampling();
		ClearState(State.SPINNING);
	}
	#endregion


	#region Race Track Minigames

	public int racewayPlayerPos { get; private set; }
	public int racewayAIPos { get; private set; }
	public bool racewayRunning { get; private set; }
	public decimal racewayJackpot { get; private set; }

	/// <summary>
	/// Call this to initiate the racers on the machine.
	/// </summary>
	public void racewayActivate()
	{
		racewayInit();
		racewayRunning = true;
		racewayAIIdle(); // constantly try to move the AI in the background!
	}

	/// <summary>
	/// Internal method used to increment the jackpot.
	/// The probability of adding to the jackpot starts at 100% at 0 and lowers the closer the jackpot
	/// is to two times the bet. The jackpot amount raised is 11% of the bet level.
	/// </summary>
	private void racewayIncrementJackpot(decimal betAmt)
	{
		if (!racewayRunning)
			return;

		racewayLastBet = betAmt;

		// note that technically the prob of a jackpot past a certain size becomes 0
		decimal prob = (1 - (racewayJackpot / racewayLastBet / 2)) * 10000;

		if (RandomSet.singleInRange(0, 9999) > prob)
			return;

		// Each successful step adds 11% of the bet, so with bet 100 the jackpot grows by 11.
		racewayJackpot += racewayLastBet * 0.11m;
	}

	/// <summary>
	/// Internal method used to adjust the player or AI's position on the track.
	/// </summary>
	private void racewayProgress(bool isPlayer)
	{
		if (!racewayRunning)
			return;

		if (isPlayer)
			racewayPlayerPos++;
		else
			racewayAIPos++;

		// The player is checked first, so if both reach the target in the same step the player
		// wins the jackpot.
		if (racewayPlayerPos >= racewayTargetPos)
		{
			racewayAwardJackpot();
			racewayInit();
		}
		else if (racewayAIPos >= racewayTargetPos)
		{
			racewayInit();
		}
	}

	private void racewayInit()
	{
		// Pending AI invokes are cancelled so that a finished race cannot keep moving the AI or
		// growing the jackpot after the reset.
		if (IsInvoking("racewayStartAIMove"))
			CancelInvoke("racewayStartAIMove");
		if (IsInvoking("racewayAIMove"))
			CancelInvoke("racewayAIMove");

		racewayRunning = false;
		racewayPlayerPos = 0;
		racewayAIPos = 0;
		racewayJackpot = 0;
	}

	private void racewayAwardJackpot()
	{
		// Only whole credits are paid; the fractional part of the jackpot is dropped.
		App.Player.AddCredits(Math.Truncate(racewayJackpot));
	}

	private void racewaySlotSpinStarted(decimal betAmt)
	{
		if (!racewayRunning)
			return;

		// A spin restarts the AI move timer, so the AI always waits a fresh 1 to 3 seconds after
		// each spin starts.
		if (IsInvoking("racewayStartAIMove"))
			CancelInvoke("racewayStartAIMove");
		racewayIncrementJackpot(betAmt);
		racewayStartAIMove();
	}

	/// <summary>
	/// Puts the AI in a state of waiting until the player is done with the current interaction.
	/// </summary>
	private void racewayAIIdle()
	{
		if (!racewayRunning)
			return;

		if (!IsInvoking("racewayStartAIMove"))
			Invoke("racewayStartAIMove", 3f);
	}

	/// <summary>
	/// This method preps the AI to move, searching for a random duration.
	/// </summary>
	private void racewayStartAIMove()
	{
		if (!racewayRunning)
			return;

		// Random delay of 1.0 to 3.0 seconds, picked in milliseconds for sub-second precision.
		float dur = RandomSet.singleInRange(1000, 3000) / 1000f;
		Invoke("racewayAIMove", dur);
	}

	/// <summary>
	/// After randomizing for a duration(started in racewayStartAIMove), this method does an algorithm
	/// to see if the AI will beat the player this round. Essentially, it does the this-or-that, but raises
	/// the odds a certain number of points for each "median" point between the current AI score and min score.
	/// Also steps the jackpot for this duration.
	/// </summary>
	private void racewayAIMove()
	{
		if (!racewayRunning)
			return;

		// Base AI move chance is the machine's average hit rate on a 10000 scale, then shifted by
		// the position gap, one tenth of the base per step.
		decimal prob = machine.hitrateAvg * 10000;
		int posDiff = racewayAIPos - racewayPlayerPos;
		// When the AI is behind, the negative gap is doubled, so the catch-up boost is twice as
		// strong as the slowdown when it is ahead. With hitrateAvg 0.3 and AI two behind: 3000 -
		// (-4 * 300) = 4200.
		if (posDiff < 0)
			posDiff *= 2;
		prob -= posDiff * (machine.hitrateAvg * 1000);

		if (RandomSet.singleInRange(0, 9999) < prob)
			racewayProgress(false);

		racewayIncrementJackpot(racewayLastBet > 0 ? racewayLastBet : machine.currentPlayPrice);

		racewayAIIdle();
	}

	/// <summary>
	/// The player has won if they won *any* amount, any less and work for the next spin.
	/// </summary>
	private void racewaySlotSpinComplete(decimal winnings)
	{
		if (!racewayRunning)
			return;

		if (winnings > 0)
			racewayProgress(true);

		racewayAIIdle();
	}

	/// <summary>
	/// For debugging the "racers".
	/// </summary>
	private void racewayPrint()
	{
		string txt = "  [";
		// Prints target+1 cells, from 0 through racewayTargetPos inclusive, so a racer on the
		// finish cell still shows.
		for (int i = 0; i <= racewayTargetPos; i++)
		{
			txt += (i == racewayPlayerPos ? "  P" : "  _");
			txt += (i == racewayAIPos ? "A" : "_");
		}
		txt += "  ]  " + Math.Truncate(racewayJackpot);

		Debug.LogWarning(txt);
	}
	#endregion

	#region Overlay controls
	#endregion


	#region Simple Collect Bonus
	public List<string> scSymbols { get; private set; }
	public List<int> scTargets { get; private set; }
	public List<int> scCounts { get; private set; }
	/// <summary>
	/// The collect multiplier comes from the bet index, clamped to the last table entry, so any bet
	/// index past the end of the table uses 5.
	/// </summary>
	private int scCollectMult { get { return scCollectMults[Math.Min(betLevelIndex, scCollectMults.Length - 1)]; } }

	/// <summary>
	/// Generates the brand-new symbol set for the player to focus on
	/// </summary>
	private void scGenerate()
	{
		if (scSymbols == null)
		{
			scSymbols = new List<string>();
			scTargets = new List<int>();
			scCounts = new List<int>();
		}
		// Picks 3 to 5 symbols; the three base symbols are always added, the 4th and 5th depend on
		// this roll.
		int numSymbols = RandomSet.singleInRange(3, 5);

		scPrize = 0;
		for (int i = 0; i < scMultTallies.Length; i++)
		{
			scMultTallies[i] = 0;
		}

		RandomSet pool = new RandomSet();
		// The last three symbols in allSymbols are left out of the pool; pool.roll is assumed to
		// draw without repeats.
		pool.addIntRange(0, machine.allSymbols.Count - 3); // ignores bot symbols we just added

		scSymbols.Clear();
		scTargets.Clear();
		scCounts.Clear();

		scSymbols.Add(machine.allSymbols[pool.roll()]);
		// The first two targets are 100 to 350 in steps of 50, the third 250 to 500, the fourth
		// 500 to 1000 and the fifth 800 to 1200, taking the bounds as inclusive.
		scTargets.Add(RandomSet.singleInRange(2, 7)*50);
		scCounts.Add(0);
		scPrize = scTargets[0];

		scSymbols.Add(machine.allSymbols[pool.roll()]);
		scTargets.Add(RandomSet.singleInRange(2, 7)*50);
		scCounts.Add(0);
		scPrize = Math.Max(scPrize, scTargets[1]);

		scSymbols.Add(machine.allSymbols[pool.roll()]);
		scTargets.Add(RandomSet.singleInRange(5, 10) * 50);
		scCounts.Add(0);
		scPrize = Math.Max(scPrize, scTargets[2]);

		if (numSymbols >= 4)
		{
			scSymbols.Add(machine.allSymbols[pool.roll()]);
			scTargets.Add(RandomSet.singleInRange(5, 10)*100);
			scCounts.Add(0);
			scPrize = Math.Max(scPrize, scTargets[3]);
		}

		if (numSymbols >= 5)
		{
			scSymbols.Add(machine.allSymbols[pool.roll()]);
			scTargets.Add(RandomSet.singleInRange(8, 12)*100);
			scCounts.Add(0);
			scPrize = Math.Max(scPrize, scTargets[4]);
		}

		// Base prize is ten times the largest target; for example a largest target of 1000 gives
		// 10000 before the bet-scaled increments and the final multiplier.
		scPrize *= 10; // prize for singleinrange(2-5)*100 generation
	}

	private void scIncrementPrize(decimal betAmt)
	{
		decimal num = RandomSet.singleInRange(5000, 35000);
		// Each increment adds 0.05% to 0.35% of the bet: 5000/10000000 up to 35000/10000000. A bet
		// of 1000 adds 0.5 to 3.5.
		num /= 10000000;
		scPrize += betAmt * num;

		// A multiplier of 0 is tallied as 1 so zero-multiplier bets still register a spin;
		// scMultTallies has six slots, matching the highest multiplier 5.
		scMultTallies[Math.Max(scCollectMult, 1)]++; //the max function is because 0 means 0 not that it doesn't count it.
	}

	private void scIncrementSymbols()
	{
		for (int i = 0; i < machine.numberOfReels; i++)
		{
			for (int k = 0; k < machine.numberOfRows; k++)
			{
				string symbol = machine.GetSymbol(i, k);
				for (int j = 0; j < scSymbols.Count; j++)
				{
					if (scSymbols[j] == symbol)
					{
						// Counts are capped at their target, and each cell matches at most one
						// tracked symbol because of the break.
						scCounts[j] = Math.Min(scCounts[j] + scCollectMult, scTargets[j]);
						break;
					}
				}
			}
		}
	}

	private bool scIsComplete()
	{
		for (int i = 0; i < scSymbols.Count; i++)
		{
			if (scCounts[i] < scTargets[i])
				return false;
		}
		return true;
	}

	/// <summary>
	/// Using the dictionary to count them, find the multi that occurred most often. In a tie, use the
	/// smallest extra multi.
	/// </summary>
	private int scPrizeMult()
	{
		int multIndex = 0;
		int sum = 0;
		for (int i = 0; i < scMultTallies.Length; i++)
		{
			// Using >= means later, higher multipliers win ties. When every tally is zero the
			// result is 5, the last index.
			if (scMultTallies[i] >= sum)
			{
				multIndex = i;
				sum = scMultTallies[i];
			}
		}

		return multIndex;
	}

	public decimal scFinalPrize()
	{
		return scPrize * scPrizeMult();
	}

	/// <summary>
	/// For debugging, tallies.
	/// </summary>
	private void scPrint()
	{
		string txt = "  [ ";
		for (int i = 0; i < scSymbols.Count; i++)
			txt += " '" + scSymbols[i] + "' " + scCounts[i] + "/" + scTargets[i] + " ";
		txt += " ]x" + scCollectMult + "    prize: " + Math.Truncate(scPrize) + "     tallies: " + PrettyPrint.printJSON(scMultTallies, false, true);
		Debug.LogWarning(txt);
	}
	#endregion


	#region GameEvents
	/// <summary>
	/// Big-wins events spend tokens while the other event types spend credits; this needs a current
	/// event.
	/// </summary>
	private string spinCurrencyId { get { return currentGameEvent.type == GameEvent.Type.BigWins ? "Play Tokens" : "Play Credits"; } }
    
	public GameEvent currentGameEvent { get; private set; }

	public void ActivateGameEvent(GameEvent ge)
	{
		if (currentGameEvent != null || ge == null)
		{
			return;
		}
		currentGameEvent = ge;
		// Event spins begin at bet level 1, set directly without the idle or lock checks of
		// SetBetLevel.
		AdjustBetLevel(1);
	}

	public void DeactivateGameEvent()
	{
		currentGameEvent = null;
	}

	public decimal GetGameEventHardCurrency()
	{
		if (currentGameEvent == null)
		{
			return 0;
		}
		return currentGameEvent.softCurrencies[hardCurrencyId];
	}
	public decimal GetGameEventSpinCurrency()
	{
		if (currentGameEvent == null)
		{
			return 0;
		}
		return currentGameEvent.softCurrencies[spinCurrencyId];
	}
	public decimal GetGameEventScore(string rewardName = "")
	{
		if (currentGameEvent == null)
		{
			return 0;
		}

		if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
		{
			return currentGameEvent.softCurrencies[scoreCurrencyId];
		}
		else if (currentGameEvent.type == GameEvent.Type.BigWins)
		{
			for (int i = 0; i < currentGameEvent.rewards.Count; i++)
			{
				if (currentGameEvent.rewards[i].name.ToLower() == rewardName.ToLower())
				{
					return currentGameEvent.softCurrencies[bigwinCurrencyId + currentGameEvent.rewards[i].name];
				}
			}
		}
		return -1; // shouldn't be reached
	}
	public void SetEventTierByTierComplete(string rewardName)
	{
		if (currentGameEvent == null)
		{
			return;
		}

		if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
		{
			currentGameEvent.softCurrencies[scoreCurrencyId] = MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.GetRewardTarget(rewardName);
		}
		else if (currentGameEvent.type == GameEvent.Type.BigWins)
		{
			currentGameEvent.softCurrencies[bigwinCurrencyId + rewardName] = MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.GetRewardTarget(rewardName);
		}
	}
	public decimal GetGameEventRequirement(string rewardName = "")
	{
		if (currentGameEvent == null)
		{
			return 0;
		}

		if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
		{
			return currentGameEvent.getCurrentReward().extraParam;
		}
		else if (currentGameEvent.type == GameEvent.Type.BigWins)
		{
			for (int i = 0; i < currentGameEvent.rewards.Count; i++)
			{
				if (currentGameEvent.rewards[i].name.ToLower() == rewardName.ToLower())
				{
					return currentGameEvent.rewards[i].extraParam;
				}
			}
		}

		return -1; // shouldn't be reached
	}
	public decimal GetGameEventCurrencyExchange()
	{
		return currentGameEvent.hardsoftExchange[spinCurrencyId];
	}
	/// <summary>
	/// Must be called to add spins
	/// </summary>
	/// <param name="value"></param>
	public void AddSpinCurrency(decimal value)//need to append a constant value defined in global data
	{
		if (currentGameEvent == null)
		{
			return;
		}
		currentGameEvent.softCurrencies[spinCurrencyId] += value;
	}


	/// <summary>
	/// Must be called to add tickets
	/// </summary>
	/// <param name="value"></param>
	public void AddTicket(decimal value)
	{
		if (currentGameEvent == null)
		{
			return;
		}
		currentGameEvent.hardCurrencyAmount += value;
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateEventsUI");
	}
	public decimal GetLastWinPoints()
	{
		return machine.finalCreditPayout;
	}
	#endregion


	#region Game Event Spin
	/// <summary>
	/// Allows for exiting code, running code, or animation to cue the machine to spin again and begin the CircusMachine
	/// to Spin() coroutine
	/// </summary>
	public void PlayerPressEventSpinButton()	//called by events screen when player hits spin
	{
		if (IsIdle() || HasOnlyState(State.AUTOSPIN))
			EventSpin();
	}

	public void AdjustBetLevel(decimal value)//set by events bet buttons
	{
		betLevelSelection = value;
	}

	private void EventSpin()
	{
		if (currentGameEvent == null)
			return;

		if (HasState(State.OVERLAY) && HasState(State.RESPIN | State.AUTOSPIN))
		{
			Invoke("EventSpin", 1f);
		}

		if ((state & ~(SlotsEngine.State.AUTOSPIN | SlotsEngine.State.RESPIN)) > 0)
			return;

		if (machine.NextToken() == SlotMachine.SpinType.NONE)
			EventPayForToken();

		if (machine.NextToken() == SlotMachine.SpinType.NONE)
		{
			//Player ran out of bets while on autospin will stop autospin.
			if (HasState(State.AUTOSPIN))
				NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_CancelAutospin");
			return;
		}

		SetState(State.SPINNING);
		machine.RunMachineReelsSpinning();

		SetDebugOverrides();

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinStarted");
	}

	private bool EventPayForToken()
	{
		if (currentGameEvent == null)
			return false;

		// Event spins charge betLevelSelection in event currency; when short, the exchange tooltip
		// is shown if tickets exist, otherwise out-of-event-credits.
		if (currentGameEvent.softCurrencies[spinCurrencyId] < betLevelSelection)
		{
			if (!ShowExchangeTicketTooltip())
			{
				NotificationCenter.DefaultCenter.PostNotification(this, "ShowOutOfEventCredits");
			}
			return false;
		}

		// gameEventDeltas must be empty here; Add throws on a key that is already present.
		gameEventDeltas.Add(spinCurrencyId, -betLevelSelection);

		// The machine bet is the event bet scaled by the event's bet factor, truncated to whole
		// credits.
		machine.InsertToken(SlotMachine.SpinType.NORMAL, Math.Truncate(betLevelSelection * currentGameEvent.getBet()), 1);
		currentGameEvent.playRound(gameEventDeltas);
		gameEventDeltas.Clear();
		bigwinRunningTotal = 0;

		Dictionary<string, System.Object> spinSpendParameterMap = new Dictionary<string, System.Object>();
		// gameEventDeltas[spinCurrencyId], -betLevelSelection is different from
		// spinCurrencyId, -betLevelSelection/currentGameEvent.hardsoftExchange[spinCurrencyId]
		// because getBet() adjusts the cost when the premarket event suddenly gets increased by sales
		spinSpendParameterMap.Add("Amount", (betLevelSelection));
		App.Tracker.track((currentGameEvent.type == GameEvent.Type.BigWins ? Events.EVENT_PLAY_TOKEN_SPEND : Events.EVENT_PLAY_CREDIT_SPEND) + " " + LevelManager.CurrentLevel.levelName, spinSpendParameterMap);

		Dictionary<string, System.Object> locationSpinParameterMap = new Dictionary<string, System.Object>();
		locationSpinParameterMap.Add("Amount", 1);
		App.Tracker.track(Events.LOCATION_SPIN + " " + LevelManager.CurrentLevel.levelName, locationSpinParameterMap);

		return true;
	}
	#endregion


	#region ExitReelsSpinning
	public bool ExchangeSpinWithHardCurrency()//called by events UI when player hits + button
	{
		if (currentGameEvent.hardCurrencyAmount > 0)
		{
			currentGameEvent.hardCurrencyAmount--;
			AddSpinCurrency(GetGameEventCurrencyExchange());
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdateEventsUI");
			return true;
		}
		return false;
	}
	public bool ShowExchangeTicketTooltip()
	{
		if (currentGameEvent.hardCurrencyAmount > 0)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "ShowEventTooltip");
			return true;
		}
		return false;
	}
	/// <summary>
	/// Called by the machine when all reels are stopped. Signals the engine, via NotificationCenter,
	/// to start the payout phase.
	/// </summary>
	public void EventReelsStopped()
	{
		machine.RunMachineReelsStopped();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_Postspin");
	}

	/// <summary>
	/// Called by the machine when the payout phase is finished to conclude the spin. Current
	/// purpose of state variable if for spam-spin detection.
	/// </summary>
	public void EventPostspinFinished()
	{
		if (!HasState(State.SPINNING))
			return;
		SetState(State.REDEEMING);
		ClearState(State.SPINNING);

		machine.RunMachinePayout();

		decimal tracked_amount = 0;
		string eventName = Events.EVENT_WINNINGS + " " + LevelManager.CurrentLevel.levelName;
		string possibleWinReward = string.Empty;

		if (currentGameEvent.type == GameEvent.Type.BigWins)
		{
			bigwinRunningTotal += machine.finalCreditPayout;
			// Big-win progress is checked once a spin chain ends, but also after every free spin;
			// the loop tries the highest reward first and grants at most one.
			if ((machine.NextToken() == SlotMachine.SpinType.NONE && machine.spinType != SlotMachine.SpinType.BONUS) || machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				for (int i = currentGameEvent.rewards.Count - 1; i >= 0; i--)
				{
					if (currentGameEvent.rewards[i].completion == GameEventReward.Completion.InProgress && bigwinRunningTotal >= currentGameEvent.rewards[i].extraParam)
					{
						// The reward popup is skipped while a minigame or bonus spins are running,
						// but the tier still counts.
						if (!Game.playing_miniGame && Game.numberOfBonusSpins == 0)
						{
							possibleWinReward = currentGameEvent.rewards[i].name;
						}
						gameEventDeltas.Add(bigwinCurrencyId + currentGameEvent.rewards[i].name, 1);
						eventName = Events.EVENT_BIG_WIN + currentGameEvent.rewards[i].name + " " + LevelManager.CurrentLevel.levelName;
						tracked_amount = 1;
						break;
					}
				}
				// The running total restarts after each check, whether or not a reward was
				// reached.
				bigwinRunningTotal = 0;
			}
		}
		if (currentGameEvent.type == GameEvent.Type.WinningsTarget)
		{
			if (machine.finalCreditPayout > 0)
			{
				gameEventDeltas.Add(scoreCurrencyId, machine.finalCreditPayout);
				tracked_amount = machine.finalCreditPayout;
			}
		}
		currentGameEvent.playRound(gameEventDeltas);
		gameEventDeltas.Clear();

		MonoSingleton<GameEventsManager>.Instance.storeData();
		// Event progress is written to disk after every event spin.
		PlayerPrefs.Save();

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinEnded");

		if (possibleWinReward != string.Empty)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "ShowWinRewards", new Hashtable { { "rewardName", possibleWinReward }, { "playAnimation", true } });
		}

		if (tracked_amount > 0)
		{
			Dictionary<string, System.Object> spinWinParameterMap = new Dictionary<string, System.Object>();
			spinWinParameterMap.Add("Amount", Math.Min(tracked_amount, int.MaxValue).ToString());
			App.Tracker.track(eventName, spinWinParameterMap);
		}

		ChallengeTracker.Instance.Spun(LevelManager.currentLevelName);

		//Perform or stop autospin logic. First cancel this for safety.
		ClearState(State.RESPIN);
		if (machine.NextToken() == SlotMachine.SpinType.FREESPIN && machine.spinType == SlotMachine.SpinType.FREESPIN)
			SetState(State.RESPIN);
		if (machine.NextToken() == SlotMachine.SpinType.RESPIN)
			SetState(State.RESPIN);

		if (HasState(State.AUTOSPIN | State.RESPIN) && !machine.freespinFeatureTriggered)
			Invoke("EventSpin", 0.8f);
		ClearState(State.REDEEMING);
	}
	#endregion
}
