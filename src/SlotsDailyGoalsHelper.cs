/*
 * Gives the daily goals system its slot-game behaviour through DailyGoalHelper overrides. It
 * decides whether a goal may be offered, fills goal parameters with machine names, builds
 * localized task and button text, and runs the action behind a goal's button. Three dictionaries
 * keyed by goal identifier supply fallback task text, fallback button text and button localization
 * keys. The text methods pick from these dictionaries before calling Localization.Localize.
 * Machine names that getParameter stores in goal parameters are later turned into display names
 * through LevelManager, with a spaced-out form of the internal name as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;

/*SlotsDailyGoalsHelper class*/
public class SlotsDailyGoalsHelper : DailyGoalHelper
{	
	/// <summary>
	/// Fallback task text per goal identifier, passed as the default to Localization.Localize; {0}
	/// and {1} are filled by string.Format in getTaskLocalization with the goal value and the
	/// machine name.
	/// </summary>
	private Dictionary<string, string> _defaultDescriptions = new Dictionary<string, string>()
	{
		{ "goal_collect_login_bonus", "Collect Bonus #currency" },
		{ "goal_spin_num_times", "Spin {0} times" },
		{ "goal_spin_num_times_on_machine", "Spin {0} times on {1}" },
		{ "goal_get_num_big_wins", "Get {0} Big Wins" },
		{ "goal_bet_above_num", "Bet above {0} #currency" },
		{ "goal_win_above_num", "Win above {0} #currency in one spin" },
		{ "goal_big_win_above_num", "Get a Big Win above {0} #currency" },
		{ "goal_win_num_free_spins", "Win {0} Free Spins" },
		{ "goal_win_above_num_in_free_spins", "Win above {0} in Free Spins" },
		{ "goal_earn_num_vip_points", "Earn {0} VIP Points" },
		{ "goal_place_num_in_tournament", "Place {0} or better in a Tournament" },
		{ "goal_win_num_double_ups", "Win {0} Double Ups" },
		{ "goal_retry_free_spins_num_times", "Respin your Free Spins {0} times" },
		{ "goal_level_up_num_times", "Level Up {0} times" },
		{ "goal_gain_num_vip_levels", "Gain {0} VIP Levels" },
		{ "goal_win_jackpot", "Win the Jackpot" },
		{ "goal_subscribe_by_email", "Add your Email" },
		{ "goal_connect_to_facebook", "Connect to Facebook" },
		{ "goal_invite_on_facebook", "Invite friends on Facebook" },
		{ "goal_post_tweet", "Post a Tweet" },
		{ "goal_play_any_machine", "Play any machine" },
		{ "goal_play_first_locked_machine", "Unlock and play {0}" },
		{ "goal_reach_level", "Reach Level {0}" }
	};
	
	private Dictionary<string, string> _defaultButtonDescriptions = new Dictionary<string, string>()
	{
		{ "goal_spin_num_times_on_machine", "Spin {0} times on {1}" },
		{ "goal_subscribe_by_email", "Setup Email" },
		{ "goal_connect_to_facebook", "Facebook" },
		{ "goal_invite_on_facebook", "Facebook" },
		{ "goal_post_tweet", "Tweet" },
		{ "goal_gain_num_vip_levels", "Store" },
		{ "goal_earn_num_vip_points", "Store" }
	};
	
	/// <summary>
	/// Button localization keys, keyed like _defaultButtonDescriptions; both Facebook goals share
	/// one key, as do both VIP goals.
	/// </summary>
	private Dictionary<string, string> _buttonLocalizeKeys = new Dictionary<string, string>()
	{
		{ "goal_spin_num_times_on_machine", "spin_times_on_machine" },
		{ "goal_subscribe_by_email", "setup_email" },
		{ "goal_connect_to_facebook", "facebook" },
		{ "goal_invite_on_facebook", "facebook" },
		{ "goal_post_tweet", "tweet" },
		{ "goal_gain_num_vip_levels", "store" },
		{ "goal_earn_num_vip_points", "store" }
	};
	
	/// <summary>
	/// Only the two VIP goals can be rejected here; every other identifier is available. Both VIP
	/// goals are rejected once the player is already at the top VIP level.
	/// </summary>
	public override bool goalIsStillAvailable(GoalInfo goal)
	{
		if (goal.identifier == "goal_earn_num_vip_points" || goal.identifier == "goal_gain_num_vip_levels")
		{
			int startingLevel = VipHandler.Instance.GetVIPLevel();
			int maxLevel = VipHandler.Instance.GetMaxVIPLevel();
			if (startingLevel >= maxLevel)
			{
				return false;
			}
			
			List<decimal> possibleValues = goal.GetPossibleValuesFromRange();
			// The goal is to earn x points. If this points would cause us to exceed the
			// max VIP level, then we should not make this goal available.
			if (goal.identifier == "goal_earn_num_vip_points")
			{
				// Every value in the goal's range is checked, so a single value that would
				// overshoot the top level rejects the whole goal.
				for (int idx = 0; idx < possibleValues.Count; ++idx)
				{
					decimal value = possibleValues[idx];
					// Example: 1000 current points plus a value of 500 gives 1500. If 1500 maps to
					// level 6 while the player starts at 3 with a max of 5, the difference of 3
					// exceeds the 2 levels left and the goal is dropped. The cast truncates any
					// fraction.
					int potentialPoints = (int)value + VipHandler.Instance.TotalPlayerPoints;
					int newLevel = VipHandler.Instance.GetVIPLevel(potentialPoints);
					int levelDifference = newLevel - startingLevel;
					if (levelDifference > maxLevel - startingLevel)
					{
						return false;
					}
				}
			}
				
			// The goal is to level up x times. If this points would level us past the 
			// max VIP level, then we need to only make that possibility available.
			if (goal.identifier == "goal_gain_num_vip_levels")
			{
				// Only the first value of the range is used; an empty range leaves 0, which always
				// passes because at least one level remains at this point.
				int levelDifference = 0;
				if (possibleValues.Count > 0)
				{
					levelDifference = (int)possibleValues[0];
				}
				if (levelDifference > maxLevel - startingLevel)
				{
					return false;
				}
			}
		}
		
		return true;
	}

	/// <summary>
	/// Rejects the goal when any listed condition fails: "email" once the player already has an
	/// email, "twitter" when the Twitter app is not installed. Null arrays, empty arrays and
	/// unknown condition strings leave the goal available.
	/// </summary>
	public override bool availableConditions(string goalId, string[] conditions)
	{
		if (conditions != null)
		{
			foreach (string condition in conditions)
			{
				if (condition == "email" && !string.IsNullOrEmpty(App.Player.Email))
				{
					return false;
				}
				if (condition == "twitter" && !pririto.plugins.IntentPlugin.isAppInstalledInDevice(pririto.plugins.IntentPlugin.Network.TWITTER))
				{
					return false;
				}
			}
		}
		return true;
	}

	public override bool isDailyGoalsAvailable()
	{
		return FeatureLocker.IsFeatureUnlocked("DAILYGOALS", 1);
	}
	
	/// <summary>
	/// Gets the parameter.
	/// </summary>
	/// <returns>
	/// The data.
	/// </returns>
	/// <param name='parameter'>
	/// The string constant of the parameter.
	/// </param>
	public override object getParameter(string parameter)
	{
		// The level names returned here are read back from goal.parameters by
		// getButtonLocalization, getTaskLocalization and dispatchAction; unknown parameter names
		// give null.
		if (parameter == "machine")
		{
			return getRandomMachine();
		}
		else if (parameter == "machine_first_locked")
		{
			return getFirstLockedMachine();
		}
		return null;
	}
	
	/// <summary>
	/// Machine goals return the machine's display name directly, without localization. Other goals
	/// use the button tables, which give empty strings for identifiers not listed.
	/// </summary>
	public override string getButtonLocalization(ref GoalInfo goal)
	{
		string tempDescription = getGoalsButtonDefaultString(goal);
		string localizeKey = getGoalsButtonLocalizeKey(goal);
		if (goal.identifier == "goal_do_facebook_action")
		{
			// A completed goal reads the last finished Facebook task and a pending one reads the
			// task on offer; anything except an invite uses the connect text.
			string storedTask = goal.completed ? FacebookPlugin.LastCompletedTask : FacebookPlugin.AvailableTask;
			if (storedTask == "task_invite")
			{
				tempDescription = _defaultButtonDescriptions["goal_invite_on_facebook"];
				localizeKey = _buttonLocalizeKeys["goal_invite_on_facebook"];
			}
			else
			{
				tempDescription = _defaultButtonDescriptions["goal_connect_to_facebook"];
				localizeKey = _buttonLocalizeKeys["goal_connect_to_facebook"];
			}
		}
		if (goal.parameters.ContainsKey("machine") || goal.parameters.ContainsKey("machine_first_locked"))
		{
			// When both keys exist, "machine" wins; an empty name falls through to the table-based
			// text.
			string machine = goal.parameters.ContainsKey("machine") ? (string)goal.parameters["machine"] : (string)goal.parameters["machine_first_locked"];
			if (!string.IsNullOrEmpty(machine))
			{
				return getMachineDisplayName(machine);
			}
		}
		return Localization.Localize(localizeKey, tempDescription);
	}
	
	public override string getTaskLocalization(ref GoalInfo goal)
	{
		string tempDescription = goal.defaultDescription == string.Empty ? getGoalsDefaultString(goal) : goal.defaultDescription;
		// Only the Facebook branch is guarded: if the plugin throws, the error is logged and the
		// goal falls through to the plain Localize call at the end.
		try
		{
			if (goal.identifier == "goal_do_facebook_action")
			{
				string storedTask = goal.completed ? FacebookPlugin.LastCompletedTask : FacebookPlugin.AvailableTask;
				if (storedTask == "task_invite")
				{
					return Localization.Localize("goal_facebook_invite", tempDescription);
				}
				else if (storedTask == "task_login")
				{
					return Localization.Localize("goal_facebook_connect", tempDescription);
				}
				else
				{
					return Localization.Localize("goal_facebook_loading", tempDescription);
				}
			}
		}
		catch (Exception)
		{
			Debug.LogError("SlotsDailyGoalsHelper:getTaskLocalization(): couldn't load facebook plugin.");
		}
		if (goal.identifier == "goal_reach_level")
		{
			// Uses the table text directly rather than tempDescription, and formats the value
			// without Game.numberFormatInt.
			return string.Format(Localization.Localize(goal.identifier, _defaultDescriptions["goal_reach_level"]), goal.currentGoalValue);
		}
		if (goal.identifier == "goal_spin_num_times_on_machine")
		{
			string machine = string.Empty;
			// "machine" is read before "machine_first_locked", as in dispatchAction; with neither
			// key, an empty name goes to getMachineDisplayName.
			if (goal.parameters.ContainsKey("machine"))
			{
				machine = (string)goal.parameters["machine"];
			}
			else if (goal.parameters.ContainsKey("machine_first_locked"))
			{
				machine = (string)goal.parameters["machine_first_locked"];
			}
			return string.Format(Localization.Localize(goal.identifier, tempDescription), goal.currentGoalValue.ToString(Game.numberFormatInt), getMachineDisplayName(machine));
		}
		if (goal.identifier == "goal_place_num_in_tournament")
		{
			// Ordinal suffix from the last digit, with 11, 12 and 13 kept as "th": 1 gives "1st ",
			// 22 gives "22nd or better", and 12 gives "12th or better". Each suffix ends in a
			// space so "or better" can follow it.
			string suffix = "th ";
			switch ((int)goal.currentGoalValue % 10)
			{
				case 1:
					if (goal.currentGoalValue != 11)
						suffix = "st ";
					break;
				case 2:
					if (goal.currentGoalValue != 12)
						suffix = "nd ";
					break;
				case 3:
					if (goal.currentGoalValue != 13)
						suffix = "rd ";
					break;
			}
			// First place has nothing better, so only a value of 1 omits the "or better" text.
			string orBetter = goal.currentGoalValue == 1 ? string.Empty : Localization.Localize("or_better_lower", "or better");
			string goalString = string.Format("{0}{1}{2}", goal.currentGoalValue.ToString(Game.numberFormatInt), suffix, orBetter);
			return string.Format(Localization.Localize(goal.identifier, tempDescription), goalString);
		}
		if (goal.identifier == "goal_spin_num_times" || goal.identifier == "goal_get_num_big_wins" ||
			goal.identifier == "goal_win_num_free_spins" || goal.identifier == "goal_win_num_double_ups" ||
			goal.identifier == "goal_level_up_num_times" || goal.identifier == "goal_earn_num_vip_points" ||
			goal.identifier == "goal_gain_num_vip_levels" || goal.identifier == "goal_retry_free_spins_num_times")
		{
			return string.Format(Localization.Localize(goal.identifier, tempDescription), goal.currentGoalValue.ToString(Game.numberFormatInt));
		}
		if (goal.identifier == "goal_win_above_num" || goal.identifier == "goal_win_above_num_in_free_spins" ||
			goal.identifier == "goal_big_win_above_num" || goal.identifier == "goal_bet_above_num")
		{
			// Amount goals use MetricSystem.Abbreviate when Game.useMetricDisplay is set;
			// otherwise the value is formatted as a whole number.
			if (Game.useMetricDisplay)
			{
				return string.Format(Localization.Localize(goal.identifier, tempDescription), MetricSystem.Abbreviate(goal.currentGoalValue));
			}
			else
			{
				return string.Format(Localization.Localize(goal.identifier, tempDescription), goal.currentGoalValue.ToString(Game.numberFormatInt));
			}
		}
		// Remaining goals, such as goal_win_jackpot or the Facebook action after a caught
		// exception, are localized without string.Format.
		return Localization.Localize(goal.identifier, tempDescription);
	}
	
	/// <summary>
	/// Runs the action behind a goal's button; a null goal or an identifier without a case does
	/// nothing.
	/// </summary>
	public override void dispatchAction(GoalInfo goal)
	{
		if (goal == null)
		{
			return;
		}
		
		string goalId = goal.identifier;
		switch (goalId)
		{
			case "goal_post_tweet":
				// The tweet is the configured viral text, a space and the recommender URL, sent
				// with the stored image path; the challenge tracker is told right after the intent
				// is shown.
				string message = App.Configuration.gameConfig.twitterViralText + " " + App.Configuration.gameConfig.recommenderUrl;
				string pathToImage = SlotsGameplayGoalSet.TwitterPathToImage;

				pririto.plugins.IntentPlugin.showIntent(pririto.plugins.IntentPlugin.Network.TWITTER, message, pathToImage);
				MonoSingletonSelfGenerating<ChallengeTracker>.Instance.SharedToTwitter();
			break;
			
			case "goal_sms_invite":
				pririto.plugins.ContactsPlugin.SelectContacts(true, 0, 0, "Chips", string.Empty, App.Configuration.gameConfig.smsViralText + " " + App.Configuration.gameConfig.recommenderUrl, App.Configuration.gameConfig.emailSubjectViralText, App.Configuration.gameConfig.emailBodyViralText + " " + App.Configuration.gameConfig.recommenderUrl);
			break;
			
			case "goal_earn_num_vip_points":
				// Both VIP goals do the same thing: record the daily goals popup as the purchase
				// point before opening the credits store, then track the buy button.
				PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Daily_Goals_Popup;
				StoreController.GetInstance().ShowBuyWindow(Consumable.credits, "none", true);
				App.Tracker.track(Events.BUY_BUTTON);
			break;
			
			case "goal_gain_num_vip_levels":
				PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Daily_Goals_Popup;
				StoreController.GetInstance().ShowBuyWindow(Consumable.credits, "none", true);
				App.Tracker.track(Events.BUY_BUTTON);
			break;
			
			case "goal_subscribe_by_email":
				// Other windows are cleared first so EmailCollectionPopUp shows on its own; that
				// popup saves the address and reports it to the challenge tracker.
				OtherWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
				ConnectionlessPopupManager.EnableWindow<EmailCollectionPopUp>();
			break;
			
			case "goal_do_facebook_action":
				FacebookPlugin.PerformTask();
			break;
			
			case "goal_spin_num_times_on_machine":
				string machine = string.Empty;
				if (goal.parameters.ContainsKey("machine"))
				{
					machine = (string)goal.parameters["machine"];
				}
				else if (goal.parameters.ContainsKey("machine_first_locked"))
				{
					machine = (string)goal.parameters["machine_first_locked"];
				}
				InGameLoadLevel.LoadNewMachineFromMachine(machine);
			break;
		}
	}
	
	public override void UpdateGoal(ref GoalInfo goal)
	{
		string tempDescription = string.IsNullOrEmpty(goal.defaultDescription) ? getGoalsDefaultString(goal) : goal.defaultDescription;
		if (goal.identifier == "goal_do_facebook_action")
		{
			if (!goal.completed)
			{
				string storedTask = goal.completed ? FacebookPlugin.LastCompletedTask : FacebookPlugin.AvailableTask;
				if (storedTask == "task_invite")
				{
					goal.description = Localization.Localize("goal_facebook_invite", tempDescription);
				}
				else if (storedTask == "task_login")
				{
					goal.description = Localization.Localize("goal_facebook_connect", tempDescription);
				}
				else
				{
					goal.description = Localization.Localize("goal_facebook_loading", tempDescription);
				}
			}
		}
		// The description is set from getTaskLocalization, which handles the Facebook task choice
		// and every other identifier.
		goal.description = getTaskLocalization(ref goal);
	}

	/// <summary>
	/// Shows the daily goal window.
	/// </summary>
	/// <param name='goalInfo'>
	/// Goal info of one of the three daily goals possible right now.
	/// </param>
	public override void showDailyGoalWindow(GoalInfo goalInfo, int index)
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.ShowDailyGoalsBanner(goalInfo, index);
	}
	
	/// <summary>
	/// Handles the rewarding of the goal.
	/// </summary>
	/// <param name='reward'>
	/// Whole number amount of the reward to give the Player.
	/// </param>
	public override void collectReward(decimal reward)
	{
		PlayerScore.Instance.AddCredits(reward);
	}
	
	/// <summary>
	/// Identifiers without an entry, such as goal_do_facebook_action, give an empty string; the two
	/// button lookups below follow the same rule.
	/// </summary>
	public override string getGoalsDefaultString(GoalInfo goalInfo)
	{
		//check if the hash contains the key for the given goalInfo or set default to an empty string
		return _defaultDescriptions.ContainsKey(goalInfo.identifier) ? _defaultDescriptions[goalInfo.identifier] : string.Empty;
	}
	
	public override string getGoalsButtonDefaultString(GoalInfo goalInfo)
	{
		return _defaultButtonDescriptions.ContainsKey(goalInfo.identifier) ? _defaultButtonDescriptions[goalInfo.identifier] : string.Empty;
	}
	
	public string getGoalsButtonLocalizeKey(GoalInfo goalInfo)
	{
		return _buttonLocalizeKeys.ContainsKey(goalInfo.identifier) ? _buttonLocalizeKeys[goalInfo.identifier] : string.Empty;
	}
	
	/// <summary>
	/// Picks uniformly among levels available now, counting download-only levels only once their
	/// remote asset is loaded. Random.Range with ints excludes the upper bound, so the index stays
	/// in range. At least one level must qualify, because indexing an empty list throws.
	/// </summary>
	private string getRandomMachine()
	{
		List<LevelDefinition> mvpMachines = new List<LevelDefinition>();
		foreach (LevelDefinition definition in LevelManager.Instance.levels)
		{
			if (definition.IsAvailableRightNow)
			{
				if (definition.downloadOnly)
				{
					if (LoadRemoteAsset.Instance.AssetLoaded(definition.levelName))
					{
						mvpMachines.Add(definition);
					}
				}
				else
				{
					mvpMachines.Add(definition);
				}
			}
		}
		
		int randIndex = UnityEngine.Random.Range(0, mvpMachines.Count);
		return mvpMachines[randIndex].levelName;
	}
	
	/// <summary>
	/// Returns the first level, in LevelManager order, whose unlock level is above the player's
	/// level, or an empty string when every level is unlocked.
	/// </summary>
	private string getFirstLockedMachine()
	{
		LevelDefinition definition = null;
		foreach (LevelDefinition def in LevelManager.Instance.levels)
		{
			if (App.Player.level < def.unlockLevel)
			{
				return def.levelName;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Prefers the level definition's display name; a missing definition is logged, and a missing
	/// or empty name falls back to defaultMachineName.
	/// </summary>
	private static string getMachineDisplayName(string machineName)
	{
		string displayName = string.Empty;
		LevelDefinition definition = LevelManager.getLevelDefinition(machineName);
		if (null != definition)
		{
			displayName = definition.displayName;
		}
		else
		{
			Debug.LogError("SlotsDailyGoalsHelper.getMachineDisplayName() - Couldn't find level " + machineName + ". Returning best default name we can regex.");
		}
		return string.IsNullOrEmpty(displayName) ? defaultMachineName(machineName) : displayName;
	}

	private static string defaultMachineName(string key)
	{
		// Inserts a space before each capital letter that does not start a word: "LuckyStars"
		// becomes "Lucky Stars".
		return Regex.Replace(key, "(\\B[A-Z])", " $1");
	}
}
