using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// MACHINE LEVELING (ex. Machine Progressive XP system)
/// Handles upgrading the experience levels of each machine.
/// Level affects emissive level on reels.
/// XP earned based on number of spins played on any currently leveling machine.
/// </summary>
public class MachineLeveling : MonoBehaviour
{
	public const string id = "MachineLeveling";
	
	public static int DEFAULT_XP = 0;
	public static int DEFAULT_LEVEL = 1;

	// Levels
	[HideInInspector]
	public Dictionary<string,MachineLevelInfo> levelInfos = new Dictionary<string, MachineLevelInfo>();
	
	
	// Level up
	private bool checkForLevelUp;
	
	
	// Leveling UI
	public UILabel	machineLevelLabel;
	public UILabel	machineExpLabel;
	public UISlider	machineExpSlider;
	public SliderParticleEffect machineSliderEffect;
	public MachineLevelingInfoTip machineLevelUpWindow;
	public Transform LevelUpMiniDisplay;
	public Transform levelUpGlow;
	/// <summary>
	/// Starting just below zero makes the animated fill loop run at least once even when the
	/// machine's xp is 0.
	/// </summary>
	private float displayExp = -0.01f;

	public int totalBonusCreditsShow;
	
	// local internal current machine being played for use by other functions
	// sloppy way to get around needing to pass it as a parameter
	private string _currentMachine = string.Empty;
	private string currentMachine
	{
		get
		{
			if (string.IsNullOrEmpty(_currentMachine))
			{
				Debug.LogError("Trying to use currentMachine value before it has been set. Defaulting currentMachine to " + Game.levelName + " (Game.levelName).");
				_currentMachine = Game.levelName;
			}
			
			return _currentMachine;
		}
		set
		{
			_currentMachine = value;
		}
	}
	
	private bool hasStarted = false;
	private int bonusBefore;
	private bool levelUp;
	private int difference;

	public static bool hackedBonusCollect { get; set; }
	public static int hackedBonusAmount { get; set; }
	/// <summary>
	/// Handles awake
	/// </summary>
	private void Awake()
	{
		// Observers are registered in Awake rather than Start, so a data-ready notification that
		// arrives before Start still reaches this object; the handler then ignores it until Start
		// has run.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		
		// added this to fix race case, where we tried to set xp too early and it got overwritten by loading at PlayerDataRetrieved
		// using awake is terrible, but that's life
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerImportResponded");
	}
	
	/// <summary>
	/// Handles start
	/// </summary>
	private void Start()
	{
		// Set before anything else, so OnEnable and OnDataReady can tell whether Start has run;
		// until then both return without touching data or UI.
		hasStarted = true;
		
		// Set the start exp for updating UI
		displayExp = -0.01f;
		
		// Disable level up halo
		if (levelUpGlow)
			NGUITools.SetActive(levelUpGlow.gameObject, false);
			
		load();
		InstantiatorManager.RegisterInstance(id, this);
	}
	
	/// <summary>
	/// Updates level xp on machine leveling UI enable.
	/// </summary>
	private void OnEnable()
	{
		if (!hasStarted)
			return; // the object won't be correctly set up yet
		
		// Update level
		if (machineLevelLabel && machineExpLabel && machineExpSlider)
		{
			updateExperienceUIQuick (machineLevelLabel, machineExpLabel, machineExpSlider, Game.levelName);
		}
	}
	
	/// <summary>
	/// Handles on data ready notification
	/// </summary>
	private void OnDataReady()
	{
		// do nothing if we haven't started - in this case our data will get loaded in
		// when we call start later
		if (!hasStarted)
		{
			return;
		}
		
		// just load in data and save it
		load();
		save();
		
		// In the lobby before any machine of this session (Game.levelName empty) there is no machine for the bar to show.
		if (machineLevelLabel && machineExpLabel && machineExpSlider && !string.IsNullOrEmpty(Game.levelName))
		{
			updateExperienceUIQuick (machineLevelLabel, machineExpLabel, machineExpSlider, Game.levelName);
		}
	}
	
	/// <summary>
	/// Handles OnServerImportResponded message
	/// </summary>
	private void OnServerImportResponded()
	{
		OnDataReady();
	}
	
	/// <summary>
	/// Handles Update every frame
	/// </summary>
	private void Update()
	{
		// hack to test out machine level up while testing
		if (Application.isEditor && Input.GetKey(KeyCode.M))
		{
			if (	Input.GetKey(KeyCode.LeftShift)
				|| 	Input.GetKey(KeyCode.RightShift))
			{
				resetMachineXP(currentMachine);
			}
			else
			{
				// Editor-only test key: M adds half the current level's requirement, and never
				// less than 50 xp; Shift+M clears the current machine's xp.
				addMachineXP(currentMachine, Mathf.Max(levelInfos[currentMachine].econXPNeeded / 2, 50));
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the LevelInfo objects in levelInfos for every level definition
	/// </summary>
	public void load()
	{
		if (LevelManager.Instance == null)
			return; // Do load on demand
		if (App.Player == null)
		{
			return; // Do load on demand
		}	
			
		// A machine already held keeps its level and xp; a machine not held yet, or saved at a higher level (a server import),
		// takes its saved level and xp (level 1 and 0 xp when never saved).
		Dictionary<string, MachineLevelInfo> held = new Dictionary<string, MachineLevelInfo>(levelInfos);
		levelInfos.Clear();
		foreach (LevelDefinition level in LevelManager.Instance.levels)
		{
			MachineLevelInfo mli = held.ContainsKey(level.levelName) ? held[level.levelName] : new MachineLevelInfo(level.levelName);
			if (!held.ContainsKey(level.levelName) || App.Player.Properties.GetMachineScoreLevel(mli.name) > mli.level)
			{
				mli.SetLevel(App.Player.Properties.GetMachineScoreLevel(mli.name));
				mli.xp = App.Player.Properties.GetMachineScoreXP(mli.name);
			}
			levelInfos.Add(mli.name, mli); 
		}
	}
	
	/// <summary>
	/// Hands each machine's level and xp to the player's properties and saves the player state.
	/// </summary>
	public void save()
	{
		if (LevelManager.Instance == null)
		{
			Debug.LogError("LevelManager.Instance is null when trying to save MachineLevels");
			return; // Do load on demand
		}
		
		if (App.Player == null)
		{
			Debug.LogError("DataHandler is null or Player is null, likely due to a native crash.");
			
			return;
		}	

		foreach (MachineLevelInfo mli in levelInfos.Values)
			App.Player.Properties.SetMachineScore(mli.name, mli.level, mli.xp);
		App.Player.SaveState();
	}

	/// <summary>
	/// Returns the level as an int of the machine with the passed in (String) name parameter.
	/// </summary>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	public int getMachineLevel(string machineName)
	{
		return levelInfos[machineName].level;
	}
	
	/// <summary>
	/// Returns the percentage of progress, not level, in floating point format.
	/// </summary>
	public float getMachineXPpercentage(string machineName)
	{
		if (string.IsNullOrEmpty(machineName))
		{
			Debug.LogError("For some reason passed-in machine name (likely MachineLeveling.currentMachine) is empty when trying to call getMachineXPpercentage. Defaulting to " 
				+ Game.levelName + " (Game.levelName) to try to help out. Probably ok, but not great.");
			machineName = Game.levelName;
		}
		
		if (!levelInfos.ContainsKey(machineName))
		{
			Debug.LogError(this + " does not contain key " + machineName + " (machineName). Not going to break, but this is a problem. Going to use " + Game.levelName + " (Game.levelName) instead.");
			machineName = Game.levelName;
		}
		
		// Gives 0-100, not 0-1. For example, 250 xp out of 500 needed returns 50.
		return (float)levelInfos[machineName].xp / (float)levelInfos[machineName].econXPNeeded * 100.0f;
	}

	/// <summary>
	/// Return extra bonus of input machine.
	/// </summary>
	public int getExtraBonus(string machineName)
	{
		return levelInfos[machineName].econBonus;
	}

	public int getExtraBonusAtLev(int lev)
	{
		int extraBonusAtleve = 0;
		
		//Special case for favorites: extra payout amount is (MachineLevel-1)*5. For level 99 the max payout is 500%
		if (SlotsApp.game == GlobalGameNames.GameNames.Favorites && SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Storybook || SlotsApp.game == GlobalGameNames.GameNames.PandaPop)
		{
			extraBonusAtleve = (lev - 1) * 5;
		}
		else
		{
			// Adds up the same per-level bonus steps as IncEconLevelForRomance. Level 1 gives 40,
			// level 2 gives 45, level 50 gives 285, and level 51 gives 291.
			for (int k = 1; k <= lev; k++) {
				if (k <= 1) {
					extraBonusAtleve += 40;
				} else if (k <= 50) {
					extraBonusAtleve += 5;
				} else if (k <= 91) {
					extraBonusAtleve += (k - 45);
				} else if (k <= 96) {
					extraBonusAtleve += 99;
				} else  {
					extraBonusAtleve += 100;
				}
			}
		}
		return extraBonusAtleve;
	}


		
	/// <summary>
	/// Returns the total bonus.
	/// </summary>
	public int getTotalExtraBonus()
	{
		if (LevelManager.Instance == null)
			return 0;
			
		int totalBonus = 0;
		foreach (string key in levelInfos.Keys)
		{
			totalBonus += levelInfos[key].econBonus;
		}
		return totalBonus;
	}


	/// <summary>
	/// Gets the total amount of bonus, including both the machine level xp bonus and the creditgiver booster bonus
	/// </summary>
	/// <returns>
	/// The total bonus.
	/// </returns>
	public int getTotalBonus()
	{
		// The hacked amount only counts while hackedBonusCollect is set; otherwise it is ignored.
		if (MachineLeveling.hackedBonusCollect)
		{
			return getTotalExtraBonus() + Economy.periodicCreditBonus + MachineLeveling.hackedBonusAmount;
		}

		return getTotalExtraBonus() + Economy.periodicCreditBonus;
	}
	
	/// <summary>
	/// Adds the machine xp to the machine with the input name.
	/// </summary>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	/// <param name='amount'>
	/// Amount.
	/// </param>
	public void addMachineXP(string machineName, int amount)
	{
		// Max out the experience at the level
		amount = Mathf.Min(amount, (int) (levelInfos[machineName].econXPNeeded * Economy.machineXPThrottle));
		
		levelInfos[machineName].xp += amount;
		
		updateUI(machineName);
		
		// set that this is currently the machine being played
		// this is a way around current implementation regarding
		// PlayerData including levels, storing them, but has this
		// special way of checking for level up and updating the level and xp
		// when we load - resetting them...
		currentMachine = machineName;
		
		// Set check up 
		checkForLevelUp = true;
	}
	
	/// <summary>
	/// Resets the machine xp to 0 of the machine with the input name.
	/// </summary>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	private void resetMachineXP(string machineName)
	{
		levelInfos[machineName].xp = 0;
		
		updateUI(machineName);
		
		// set that this is currently the machine being played
		// this is a way around current implementation regarding
		// PlayerData including levels, storing them, but has this
		// special way of checking for level up and updating the level and xp
		// when we load - resetting them...
		currentMachine = machineName;
		
		checkForLevelUp = false;			
	}
	
	/// <summary>
	/// Resets all machines.
	/// </summary>
	public void resetAllMachines()
	{
		foreach (LevelDefinition level in LevelManager.Instance.levels)
		{
			levelInfos[level.levelName].SetLevel(1);
			levelInfos[level.levelName].xp = 0;
			updateUI(level.levelName);
		}
		checkForLevelUp = false;
		save();
	}
	
	/// <summary>
	/// Increases machine level by 1 - THIS IS ONLY FOR DEBUG PURPOSES - CAN ADD LEVELS OVER MAX LEVEL WHICH IS INTENDED BEHAVIOR.
	/// </summary>
	public void increaseMachineLevel()
	{
		levelInfos[LevelManager.currentLevelName].SetLevel((levelInfos[LevelManager.currentLevelName].level + 1) );
		updateUI(LevelManager.currentLevelName);
		currentMachine = LevelManager.currentLevelName;
		refreshLevelLabel();
		
		save();
	}

	/// <summary>
	/// Decreases machine level by 1 - THIS IS ONLY FOR DEBUG PURPOSES - WILL RESET XP TO 0.
	/// </summary>
	public void decreaseMachineLevel()
	{
		levelInfos[LevelManager.currentLevelName].xp = 0;
	
		if(levelInfos[LevelManager.currentLevelName].level > 1)
		{
			levelInfos[LevelManager.currentLevelName].SetLevel((levelInfos[LevelManager.currentLevelName].level - 1));
		}
		
		currentMachine = LevelManager.currentLevelName;
		updateUI(LevelManager.currentLevelName);
		
		refreshLevelLabel();
		
		save();
	}
	
	/// <summary>
	/// Track the machine level up event.
	/// </summary>
	/// <param name='machineLevel'>
	/// Machine Level.
	/// </param>
	/// <param name='machineXp'>
	/// Machine Xp.
	/// </param>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	private void TrackMachineLevelUP(int machineLevel, int machineXp, string machineName)
	{
	}
	
	/// <summary>
	/// Checks if a machine something level up.
	/// </summary>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	private void checkMachineLevelUp(string machineName)
	{
		bonusBefore = getTotalBonus();
		levelUp = false;
		// xp has to be strictly greater than the requirement to level up, so xp exactly equal to
		// it stays on the current level. Any excess carries over into the next level, and this
		// loop repeats while each new requirement is still exceeded.
		difference = levelInfos[machineName].xp - levelInfos[machineName].econXPNeeded;
		while (difference > 0)
		{
			// Reset the display exp
			displayExp = -0.01f;
			
			levelInfos[machineName].xp = difference;
			levelInfos[machineName].SetLevel(levelInfos[machineName].level + 1);
			difference = levelInfos[machineName].xp - levelInfos[machineName].econXPNeeded;
			levelUp = true;
		}	
		
		checkForLevelUp = false;
		
		//Celebrate when machine level up
		if (levelUp)
		{
			StoreController.UpdateStore();
			ShowLevelUpMiniDisplay();
			
			// Show the new exp ing animation
			if (levelUpGlow)
			{
				NGUITools.SetActive(levelUpGlow.gameObject, true);
				
				refreshLevelLabel();
			}
		}
		
		// Save levels always.
		save();
		
		// Update UI after level has updated
		updateUI(machineName);
		
	}
	
	
	/// <summary>
	/// Updates the machine xp label, xp slider, and level label
	/// </summary>
	/// <returns>
	/// The machine exep.
	/// </returns>
	/// <param name='levelLabel'>
	/// Level label.
	/// </param>
	/// <param name='expLabel'>
	/// Exp label.
	/// </param>
	/// <param name='expSlider'>
	/// Exp slider.
	/// </param>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	public void updateMachineExp(UILabel levelLabel, UILabel expLabel, UISlider expSlider, SliderParticleEffect machineSliderEffect, string machineName)
	{
		// Coroutines can't start on an inactive object, so in that case the UI is refreshed
		// instantly instead.
		if (base.gameObject.activeSelf)
		{
			StartCoroutine(updateExperienceUI(levelLabel, expLabel, expSlider, machineSliderEffect, machineName));
		}
		else
		{
			RefreshExperienceInstant(machineName);
		}
	}
	
	/// <summary>
	/// Updates the machine xp label, xp slider, and level label over time
	/// </summary>
	/// <returns>
	/// The machine exep.
	/// </returns>
	/// <param name='levelLabel'>
	/// Level label.
	/// </param>
	/// <param name='expLabel'>
	/// Exp label.
	/// </param>
	/// <param name='expSlider'>
	/// Exp slider.
	/// </param>
	/// <param name='machineName'>
	/// Machine Name.
	/// </param>
	private IEnumerator updateExperienceUI(UILabel levelLabel, UILabel expLabel, UISlider expSlider, SliderParticleEffect machineSliderEffect, string machineName)
	{
		machineSliderEffect.StartEffect();
		
		// The speed is the whole xp gap per second, so the bar fills in about one second however
		// large the gain is, and never moves slower than 1 xp per second.
		float updateExpSpeed = Mathf.Max(Mathf.Abs(levelInfos[machineName].xp - displayExp), 1.0f);
		// Only counts up. If xp drops below displayExp, the loop is skipped and the effect starts
		// and stops straight away.
		while (displayExp < levelInfos[machineName].xp)
		{
			displayExp = Mathf.MoveTowards(displayExp, (float) levelInfos[machineName].xp, Time.deltaTime * updateExpSpeed);
			expLabel.text = string.Format("{0:F2}%", Mathf.Min(ExperiencePercentToDisplay (machineName) * 100.0f, 100.0f));

			if (levelInfos[machineName].xp > 0)
			{
				// Kept at 0.01 or more so that any non-zero xp shows a visible sliver on the bar.
				expSlider.sliderValue = Mathf.Max(ExperiencePercentToDisplay (machineName), 0.01f);
			}
			else
			{
				expSlider.sliderValue = 0; // Clear bar
			}
			
			yield return null;
		}
		machineSliderEffect.StopEffect();
	}
	
	/// <summary>
	/// Refreshs the level label
	/// </summary>
	public void refreshLevelLabel()
	{
		updateLevelLabel(machineLevelLabel, currentMachine);
	}

	/// <summary>
	/// Updates the level label and experience UI instantly
	/// </summary>
	public void RefreshExperienceInstant(string backupMachineName = "")
	{
		// the correct machine needs to get passed in
		// 99% of the time it will be Game.levelName
		// but for that other 1% it won't be, so we're using
		// a bit of a hack in the case where it is empty

		string machineToUpdate = string.IsNullOrEmpty(_currentMachine) ? backupMachineName : _currentMachine;

		updateLevelLabel(machineLevelLabel, machineToUpdate);
		
		// Update UI
		if (machineLevelLabel && machineExpLabel && machineExpSlider)
		{
			updateExperienceUIQuick (machineLevelLabel, machineExpLabel, machineExpSlider, machineToUpdate);
		}
	}

	/// <summary>
	/// Update experience bar UI instantly
	/// </summary>
	public void updateExperienceUIQuick(UILabel levelLabel, UILabel expLabel, UISlider expSlider, string machineName)
	{	
		expLabel.text = string.Format("{0:F2}%", Mathf.Min(getMachineXPpercentage(machineName), 100.0f));
		// Syncs the animated value, so the next animation starts from what is already shown.
		displayExp = levelInfos[machineName].xp;
		
		updateLevelLabel(levelLabel, machineName);
		
		expSlider.sliderValue = getMachineXPpercentage(machineName) / 100.0f;
	}
	
	/// <summary>
	/// Updates the level label.
	/// </summary>
	public void updateLevelLabel(UILabel levelLabel, string machineName)
	{
		if (string.IsNullOrEmpty(machineName))
		{
			Debug.LogError("For some reason passed-in machine name (likely MachineLeveling.currentMachine) is empty when trying to call updateLevelLabel. Defaulting to " 
				+ Game.levelName + " (Game.levelName) to try to help out. Probably ok, but not great.");
			machineName = Game.levelName;
		}
		
		if (!levelInfos.ContainsKey(machineName))
		{
			Debug.LogError(this + " does not contain key " + machineName + " (machineName). Not going to break, but this is a problem. Going to use " + Game.levelName + " (Game.levelName) instead.");
			machineName = Game.levelName;
		}
		
		levelLabel.text = levelInfos[machineName].level.ToString("n0");
	}
	
	/// <summary>
	/// Handles OnSpinEnded notification
	/// </summary>
	public void OnSpinEnded(Notification notification)
	{
		if (checkForLevelUp)
		{
			checkMachineLevelUp(currentMachine);
		}
	}
	
	/// <summary>
	/// Updates xp and level label
	/// </summary>
	private void updateUI(string machineName)
	{
		// Update UI
		if (machineLevelLabel && machineExpLabel && machineExpSlider && machineSliderEffect)
		{
			updateMachineExp (machineLevelLabel, machineExpLabel, machineExpSlider, machineSliderEffect, machineName);
		}
	}
	

	/// <summary>
	/// Percentage of experience based on whether the level up or not
	/// </summary>
	private float ExperiencePercentToDisplay(string machineName)
	{
		// Gives a 0-1 fraction, while getMachineXPpercentage gives 0-100. The clamp hides the
		// -0.01 starting value of displayExp.
		return Mathf.Max(displayExp / levelInfos[machineName].econXPNeeded, 0);
	}
	
	/// <summary>
	/// Delay the animation of infotip
	/// </summary>
	private void AnimateInfoTip()
	{
		if (base.gameObject.activeSelf)
		{
			StartCoroutine(AnimateInfoTipDelayed(1.5f));
		}
	}
	
	/// <summary>
	/// Animates the exp label
	/// </summary>
	private void animateLevelLabel()
	{
		
	}
	
	/// <summary>
	/// Shows the level up mini display
	/// </summary>
	private void ShowLevelUpMiniDisplay()
	{
		if (LevelUpMiniDisplay)
			OtherWindowsManager.Instance.ShowWindow(LevelUpMiniDisplay.gameObject);
	}
	
	
	private IEnumerator AnimateInfoTipDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		machineLevelUpWindow.AnimateInfoTip();
	}
	
	
	// internal class used to store storing information about machine levels
	public class MachineLevelInfo
	{
		public MachineLevelInfo(string name)
		{
			this.name 				= name;
			
			// set default level and xp
			level					= 1;
			xp						= 0;
			
			InitEconInfo();
			SetEconLevel();
		}
		
		public string name { get; private set; }
		public int level { get; private set; }

			
		// Machine economy growth data based on the machine level
		public int econLevel { get; private set; }
		public int econXPNeeded { get; private set; }
		public int econBonus { get; private set; }
		/// <summary>
		/// xp is a public field with no bounds. Checking against econXPNeeded happens only in
		/// checkMachineLevelUp.
		/// </summary>
		public int xp;
		
		public void SetLevel(int lev) {
			level = lev;
			SetEconLevel ();
		}
		
		public void InitEconInfo() {
			econLevel = 0;
			econXPNeeded = 0;
			econBonus = 0;
		}
		
		public void SetEconLevel() {
			// Moving down a level resets to zero and recomputes from level 1, because the econ
			// values only build up step by step.
			if (econLevel > level) {
				InitEconInfo ();
			}
			while (econLevel < level) {
				IncEconLevel ();
			}
		}
		
		public void IncEconLevel() {
			if (SlotsApp.game == GlobalGameNames.GameNames.Favorites && SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Storybook || SlotsApp.game == GlobalGameNames.GameNames.PandaPop) {
				IncEconLevelForFavorites(); 
			} else {
				IncEconLevelForRomance();
			}
		}
		
		/// <summary>
		/// Original calculations for Romance
		/// </summary>
		private void IncEconLevelForRomance() {
			// econXPNeeded is the xp for the current level, built up step by step. Levels 1-2 need
			// 500 and 1000, level 3 needs 1750, and level 4 needs 2750.
			econLevel++;
			if (econLevel <= 2) {
				econXPNeeded += 500;
			} else if (econLevel <= 3) {
				econXPNeeded += 750;
			} else if (econLevel <= 9) {
				econXPNeeded += 1000;
			} else if (econLevel <= 24) {
				econXPNeeded += 2000;
			} else if (econLevel <= 49) {
				econXPNeeded += 4000;
			} else if (econLevel <= 74) {
				econXPNeeded += 6000;
			} else if (econLevel <= 99) {
				econXPNeeded += 8000;
			} else 
				econXPNeeded += 10000;

			if (econLevel <= 1) {
				econBonus += 40;
			} else if (econLevel <= 50) {
			econBonus += 5;
        	} else if (econLevel <= 91) {
            econBonus += (econLevel - 45);
        	} else if (econLevel <= 96) {
            econBonus += 99;
        	} else {
            econBonus += 100;
			}
		}
		
		/// <summary>
		/// New calculations for Storybook
		/// </summary>
		///
		private void IncEconLevelForFavorites()
		{
			econLevel++;
			if (econLevel <= 2) {
				econXPNeeded += 750;
			} else if (econLevel <= 3) {
				econXPNeeded += 1000;
			} else if (econLevel <= 9) {
				econXPNeeded += 1500;
			} else if (econLevel <= 19) {
				econXPNeeded += 3000;
			} else if (econLevel <= 49) {
				econXPNeeded += 5000;
			} else if (econLevel <= 74) {
				econXPNeeded += 10000;
			} else if (econLevel <= 99) {
				econXPNeeded += 15000;
			} else 
				econXPNeeded += 25000;

			// This bonus is worked out directly, not built up: level 1 gives 0, and level 99 gives
			// 490.
			econBonus = (econLevel - 1) * 5;
		}

	}
}
