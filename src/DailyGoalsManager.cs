/*
 * Keeps a persistent singleton that picks nine daily goals, one per tier, registers each with
 * ChallengeTracker, saves them as JSON in PlayerPrefs and replaces them after 24 hours. Init sets
 * the helper and goal set, then LoadOnFeatureAvailable loads the goal definitions and either
 * restores the saved set or draws a new one through setUpTasks. When the feature is not available
 * yet, the OnDataReady notification retries the load. Tiers form three groups of three, and a
 * group's summed reward can be collected once all three of its goals are complete. Update polls
 * for expiry, and challenge-completion notifications mark goals done and save them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyGoalsManager : MonoSingletonSelfGenerating<DailyGoalsManager>
{
	/// <summary>
	/// PlayerPrefs key for the single JSON blob; the other keys name entries inside it, and the
	/// reward-collected key gets a suffix of 0, 1 or 2 for each group.
	/// </summary>
	private const string dg_dailyGoals_data_key = "dg_dailyGoals_data";
	private const string dg_currentgoals_key = "dg_currentgoals";
	private const string dg_firstSetCompleted_key = "dg_firstsetcompleted";
	private const string dg_timecreated_key = "dg_timecreated";
	private const string dg_rewardcollected_key = "dg_rewardcollected";

	/// <summary>
	/// The same string is passed to addChallenge as the completion notification, is observed in
	/// Init, and matches the ChallengeTaskComplete method name.
	/// </summary>
	private const string CHALLENGE_TASK_COMPLETE = "ChallengeTaskComplete";

	private const string TRUSTING_SERVER_DATA = "TrustingServerData"; 

	/// <summary>
	/// Tier index i belongs to group i / NUM_TIERS_IN_GROUP, so tier index 5 falls in group 1 and
	/// tier index 8 in group 2.
	/// </summary>
	public const int NUM_OF_TIERS = 9;
	public const int NUM_OF_GROUPS = 3;
	public const int NUM_TIERS_IN_GROUP = 3;

	/// <summary>
	/// Static guard set by the first instance's Awake; any later instance destroys itself.
	/// </summary>
	public static bool created;

	/// <summary>
	/// Sum of currentReward per group, rebuilt from zero by setUpTasks and by LoadGoals.
	/// </summary>
	private decimal[] _totalReward = new decimal[NUM_OF_GROUPS];
	/// <summary>
	/// While false, getRandomGoalForTier limits the first group's three tiers to goals flagged
	/// firstGoal; LoadGoals recomputes it from the player level, and collectReward sets it.
	/// </summary>
	private bool firstSetCompleted = true;
	private bool[] _rewardCollected = new bool[NUM_OF_GROUPS];
	/// <summary>
	/// Cleared by setUpTasks and read through PendingShowCompleted.
	/// </summary>
	private bool[] _pendingCompleted = new bool[NUM_OF_GROUPS];

	/// <summary>
	/// Goal definitions per tier, filled by AddGoal; restored and drawn goals are these same
	/// objects.
	/// </summary>
	private List<GoalInfo>[] goalInfoList;
	/// <summary>
	/// The active goal for each tier; a null slot makes getCurrentGoalInfo and LoadGoals redraw the
	/// whole set.
	/// </summary>
	private GoalInfo[] currentGoals;

	private GoalSet gameGoalSet;

	private DailyGoalHelper dailyGoalHelper;

	/// <summary>
	/// Set once LoadDefinition has run; LoadGoals and setUpTasks do nothing until then.
	/// </summary>
	private bool loadedGoalSet = false;

	/// <summary>
	/// UTC creation time of the current set; remainTime and RefreshTasks measure expiry from it.
	/// </summary>
	private System.DateTime timeCreated;

	/// <summary>
	/// 86400 seconds, which is one day.
	/// </summary>
	private static int goalRefreshTimer = 60*60*24;

	//[QAHACK]
	private bool _resetGoalsHack = false;
	/// <summary>
	/// While _resetGoalsHack is set, each tier picks the available goal at position _counter,
	/// wrapping around.
	/// </summary>
	private int _counter = 0;
	//[/QAHACK]

	private int updateCounter = 100;

	/// <summary>
	/// Indexes a three-element array, so a group outside 0 to 2 throws IndexOutOfRangeException.
	/// </summary>
	public decimal TotalReward(int group)
	{
		return _totalReward[group];
	}

	public bool RewardCollected(int group)
	{
		return _rewardCollected[group];
	}

	public bool PendingShowCompleted(int group)
	{
		return _pendingCompleted[group];
	}

	public bool isInitialized
	{
		get { return initialized; }
	}

	/// <summary>
	/// The attribute is only metadata; the property starts false because that is the default for
	/// bool.
	/// </summary>
	[System.ComponentModel.DefaultValue(false)]
	public static bool initialized { get; protected set; }

	/// <summary>
	/// Only the first instance survives scene loads; it is detached from any parent so that
	/// DontDestroyOnLoad keeps it.
	/// </summary>
	void Awake()
	{
		if (!created)
		{
			created = true;
			DontDestroyOnLoad(gameObject);
			transform.parent = null;
			Init();
		}
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// The first expiry check runs after 101 frames, and later checks every 31 frames, since the
	/// counter restarts at 30 and fires when it goes below zero.
	/// </summary>
	void Update()
	{
		if(!initialized)
		{
			return;
		}

		updateCounter--;
		if(updateCounter < 0)
		{
			RefreshDailyGoals();
			updateCounter = 30;
		}
	}

	/// <summary>
	/// Both references must be set before LoadOnFeatureAvailable, or it returns without loading.
	/// </summary>
	public void InitDailyGoals(DailyGoalHelper dailyGoalHelper, GoalSet gameGoalSet)
	{
		this.dailyGoalHelper = dailyGoalHelper;
		this.gameGoalSet = gameGoalSet;

		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	public void ShowDailyGoalsBanner(GoalInfo goalInfo, int index)
	{
		DailyGoalsUIManager.Instance.ShowToastNotification(goalInfo, index);
	}

	/// <summary>
	/// The per-tier lists and the currentGoals array are created before the first load attempt,
	/// because AddGoal, setUpTasks and LoadGoals index into them.
	/// </summary>
	private void Init()
	{
		//register this game to receive callbacks from the framework
		InitDailyGoals(new SlotsDailyGoalsHelper(), new SlotsGameplayGoalSet());
		
		goalInfoList = new List<GoalInfo>[NUM_OF_TIERS];
		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			goalInfoList[i] = new List<GoalInfo>();
		}

		currentGoals = new GoalInfo[NUM_OF_TIERS];

		LoadOnFeatureAvailable();

		NotificationCenter.DefaultCenter.AddObserver(this, CHALLENGE_TASK_COMPLETE);
		NotificationCenter.DefaultCenter.AddObserver(this, TRUSTING_SERVER_DATA);
	}

	/// <summary>
	/// Retries the load and then asks listeners to refresh the daily goals button.
	/// </summary>
	private void OnDataReady()
	{
		LoadOnFeatureAvailable();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateDailyGoalsButtonState");
	}

	private void LoadOnFeatureAvailable()
	{
		if(dailyGoalHelper == null || gameGoalSet == null)
		{
			return;
		}

		// The initialized check makes further OnDataReady calls do nothing once a set is active.
		if (!initialized && dailyGoalHelper.isDailyGoalsAvailable())
		{	
			LoadGoalSet();
			LoadGoals();
		}

	}
	
	/// <summary>
	/// Redraws the set when the first tier still holds a first-time goal but the player level is
	/// above maxFTUXLevel, so regular goals replace the restricted first set.
	/// </summary>
	private void TrustingServerData()
	{
		if(initialized && currentGoals[0].firstGoal && App.Player.level > SlotsRNGGod.maxFTUXLevel)
		{
			firstSetCompleted = true;
			setUpTasks();
		}
	}

	/// <summary>
	/// Does nothing after the first successful call, so goal definitions load only once.
	/// </summary>
	private void LoadGoalSet()
	{
		if (loadedGoalSet) 
		{
			return;
		}

		if (dailyGoalHelper == null)
		{
			return;
		}
		
		if (gameGoalSet == null)
		{
			return;
		}
		
		gameGoalSet.LoadDefinition();
		loadedGoalSet = true;
	}
	
	/// <summary>
	/// Draws a complete new set: it resets the group totals and flags and stamps the creation time.
	/// For each tier it drops the old challenge, draws a goal, fills its parameters, localizes it
	/// and registers a challenge. It then marks the manager initialized, saves, and refreshes the
	/// UI.
	/// </summary>
	private void setUpTasks(bool hackForceEmail = false)
	{
		if (!loadedGoalSet) 
		{
			return;
		}
		
		if (dailyGoalHelper == null)
		{
			return;
		}
		
		// For example, if tier rewards are 100, 200 and 300 in group 0, the loop below rebuilds
		// _totalReward[0] as 600.
		_totalReward[0] = _totalReward[1] = _totalReward[2] = 0;
		_rewardCollected[0] = _rewardCollected[1] = _rewardCollected[2] = false;
		_pendingCompleted[0] = _pendingCompleted[1] = _pendingCompleted[2] = false;
		// Stamped before SaveGoals, so the expiry time survives a restart.
		timeCreated = DateTimeCheat.UtcNow;

		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			// Removes the replaced goal's challenge from the tracker before the slot is reused.
			if(currentGoals[i] != null)
				ChallengeTracker.Instance.removeChallenge(currentGoals[i].challengeId);

			currentGoals[i] = getRandomGoalForTier(goalInfoList[i], i, hackForceEmail);
			if(currentGoals[i] == null)	//there should never be null goals
			{
				Debug.LogError("EV: NO DAILY GOAL WAS FOUND FOR TIER " + (i + 1) + "!!!");
				continue;
			}
			currentGoals[i].setUp();
			
			// Parameters are filled before localization and registration, because registering a
			// goal_spin_num_times_on_machine goal reads parameters["machine"].
			if(currentGoals[i].parameters != null)
			{
				foreach(string key in currentGoals[i].ParameterKeys)
				{
					object param = dailyGoalHelper.getParameter(key);
					currentGoals[i].parameters[key] = param;
				}
			}
			
			currentGoals[i].description = dailyGoalHelper.getTaskLocalization(ref currentGoals[i]);
			
			currentGoals[i].buttonDescription = dailyGoalHelper.getButtonLocalization(ref currentGoals[i]);
			RegisterGoalInChallengeTracker(currentGoals[i]);
			// For example, tier index 4 adds its reward to group 4 / 3 = 1.
			_totalReward[i/NUM_TIERS_IN_GROUP] += currentGoals[i].currentReward;
		}
		initialized = true;
		SaveGoals();

		DailyGoalsUIManager.Instance.Init(true);
	}

	/// <summary>
	/// Reports the outgoing set before it is replaced, so callers must run it before setUpTasks
	/// removes the challenges it reads by id.
	/// </summary>
	private void TrackLapsedGoals()
	{
		 if(currentGoals == null || App.Tracker == null) { return; }
		 
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add("TimeStart", timeCreated.ToString());
		
		for(int i = 0; i < currentGoals.Length; i++)
		{
			if(currentGoals[i] == null) { continue; }
			
			ChallengeTask challenge = ChallengeTracker.Instance.getChallenge(currentGoals[i].challengeId);
			if(challenge == null) { continue; }
			
			properties.Add("Task " + (i+1) + " Type", challenge.subject.ToString());
			
			string statusString = "finished";
			// A task with progress 0 is unstarted, one with progress between 1 and target - 1 has
			// some progress, and one with progress at or above target is finished.
			if(challenge.progress <= 0) { statusString = "unstarted"; }
			else if(challenge.progress < challenge.target) { statusString = "some progress"; }
			properties.Add("Task " + (i+1) + " Status", statusString);
			
			// Threshold goals register target 1 and keep their value in param, so the larger of
			// the two is reported; a bet-above goal of 5000 reports 5000.
			properties.Add("Task " + (i+1) + " Target", Math.Max(challenge.target, challenge.param).ToString());
		}
		
		for(int i = 0; i < NUM_OF_GROUPS; i++)
		{
			// A group with 0 completed goals is unstarted, 1 or 2 is some progress, and 3 is
			// finished.
			int completed = this.completedGoals(i);
			string statusString = "finished";
			if(completed <= 0) { statusString = "unstarted"; }
			else if(completed < NUM_TIERS_IN_GROUP) { statusString = "some progress"; }
			
			string tier = "Bronze";
			if(i == 1)
				tier = "Silver";
			if(i == 2)
				tier = "Gold";
			
			properties.Add(tier + " Group Status", statusString);
		}
		
		App.Tracker.track("DailyGoalsTurnover", properties, false);
	}

	/// <summary>
	/// Maps the goal identifier to a ChallengeType and stores the returned id. An identifier that
	/// is not listed leaves challengeId unchanged.
	/// </summary>
	private void RegisterGoalInChallengeTracker(GoalInfo gi)
	{
		if(gi.identifier == "goal_collect_login_bonus")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.CollectLoginBonus, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_spin_num_times")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.Spin, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_spin_num_times_on_machine")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.SpinOnMachine, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, (string)gi.parameters["machine"], true, true);
		if(gi.identifier == "goal_play_any_machine")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.PlayAnyAmountMachines, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_get_num_big_wins")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.GetBigWin, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		// Threshold goals register a target of one occurrence and pass the amount as the param
		// argument; count goals pass the count as the target and 0 as param.
		if(gi.identifier == "goal_bet_above_num")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.BetAboveAmount, CHALLENGE_TASK_COMPLETE, 1, gi.currentGoalValue, "", true, true);
		if(gi.identifier == "goal_win_above_num")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.WinAboveAmount, CHALLENGE_TASK_COMPLETE, 1, gi.currentGoalValue, "", true, true);
		if(gi.identifier == "goal_big_win_above_num")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.BigWinAboveAmount, CHALLENGE_TASK_COMPLETE, 1, gi.currentGoalValue, "", true, true);
		if(gi.identifier == "goal_win_num_free_spins")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.EarnFreeSpins, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_win_above_num_in_free_spins")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.WinAboveAmountInFreeSpins, CHALLENGE_TASK_COMPLETE, 1, gi.currentGoalValue, "", true, true);
		if(gi.identifier == "goal_earn_num_vip_points")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.EarnVIPPoints, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_place_num_in_tournament")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.PlaceInTournament, CHALLENGE_TASK_COMPLETE, 1, gi.currentGoalValue, "", true, true);
		if(gi.identifier == "goal_win_num_double_ups")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.WinDoubleUp, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_retry_free_spins_num_times")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.RespinFreeSpins, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_level_up_num_times")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.LevelUp, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_gain_num_vip_levels")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.GainVIPLevel, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_win_jackpot")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.WinJackpot, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_subscribe_by_email")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.RecordEmailAdded, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_do_facebook_action")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.FacebookTask, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_post_tweet")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.ShareToTwitter, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
		if(gi.identifier == "goal_reach_level")
			gi.challengeId = ChallengeTracker.Instance.addChallenge(ChallengeType.RecordPlayerLevel, CHALLENGE_TASK_COMPLETE, gi.currentGoalValue, 0, "", true, true);
	}

	//save and load functionality
	private void SaveGoals()
	{
		// Writes all nine goals and the flags into one JSON string under a single PlayerPrefs key.
		// The three reward-collected flags are stored under separate suffixed keys, which
		// LoadGoals reads back one by one.
		Dictionary<string, object> dgDataDict = new Dictionary<string, object>();
		Dictionary<string, object>[] goalsSerializable = new Dictionary<string, object>[NUM_OF_TIERS];

		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			goalsSerializable[i] = currentGoals[i].getSerializableObject();
		}
		dgDataDict.Add(dg_currentgoals_key, goalsSerializable);
		dgDataDict.Add(dg_firstSetCompleted_key, firstSetCompleted);
		// timeCreated is stored with the default ToString and read back with DateTime.TryParse; one
		// that no longer parses, after a change of culture, reads as DateTime.MinValue like a missing
		// one, so the saved set counts as lapsed.
		dgDataDict.Add(dg_timecreated_key, timeCreated.ToString());
		dgDataDict.Add(dg_rewardcollected_key + "0", _rewardCollected[0]);
		dgDataDict.Add(dg_rewardcollected_key + "1", _rewardCollected[1]);
		dgDataDict.Add(dg_rewardcollected_key + "2", _rewardCollected[2]);

		string dataToSave = MiniJSON.Json.Serialize(dgDataDict);
 
		PlayerPrefs.SetString(dg_dailyGoals_data_key, dataToSave);
		// Writes the preferences to storage right away instead of waiting for application exit.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Restores the saved set. It draws a fresh one when nothing is saved, when the saved set has
	/// expired, or when any tier cannot be rebuilt from its saved identifier and tier.
	/// </summary>
	private void LoadGoals()
	{
		if (!loadedGoalSet) 
		{
			return;
		}
		
		string dataString = PlayerPrefs.GetString(dg_dailyGoals_data_key, String.Empty);
		// A level above maxFTUXLevel always counts as completed; a saved value is read only when
		// the level alone says not completed.
		firstSetCompleted = App.Player.level > SlotsRNGGod.maxFTUXLevel;
	
		if(dataString == string.Empty)
		{
			setUpTasks();
			return;
		}

		Dictionary<string, object> dgDataDict = MiniJSON.Json.Deserialize(dataString) as Dictionary<string, object>;
		List<object> goalsSerializable = null;

		if(dgDataDict.ContainsKey(dg_timecreated_key))
		{
			System.DateTime.TryParse(dgDataDict[dg_timecreated_key].ToString(), out timeCreated);
		}
		if (dgDataDict.ContainsKey(dg_currentgoals_key))
		{
			goalsSerializable = dgDataDict[dg_currentgoals_key] as List<object>;
		}
		if (!firstSetCompleted && dgDataDict.ContainsKey(dg_firstSetCompleted_key))
		{
			firstSetCompleted = (bool)dgDataDict[dg_firstSetCompleted_key];
		}
		if (dgDataDict.ContainsKey(dg_rewardcollected_key + "0"))
		{
			_rewardCollected[0] = (bool)dgDataDict[dg_rewardcollected_key + "0"];
		}
		if (dgDataDict.ContainsKey(dg_rewardcollected_key + "1"))
		{
			_rewardCollected[1] = (bool)dgDataDict[dg_rewardcollected_key + "1"];
		}
		if (dgDataDict.ContainsKey(dg_rewardcollected_key + "2"))
		{
			_rewardCollected[2] = (bool)dgDataDict[dg_rewardcollected_key + "2"];
		}
		
		// Expiry is checked before the goals are rebuilt, so an expired set is reported and
		// replaced, never restored.
		if(RefreshTasks())
		{
			TrackLapsedGoals();
			setUpTasks();
			return;
		}

		if(goalsSerializable == null)
		{
			setUpTasks();
			return;
		}
		// The totals are rebuilt only from goals that restore successfully.
		_totalReward[0] = _totalReward[1] = _totalReward[2] = 0;
		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			if(goalsSerializable[i] == null)
			{
				setUpTasks();
				return;
			}
			Dictionary<string, object> goalSerializable = goalsSerializable[i] as Dictionary<string, object>;
			if( goalSerializable.ContainsKey("goal_id") && goalSerializable.ContainsKey("goal_tier"))
			{
				string goalIdentifier = goalSerializable["goal_id"].ToString();
				int tier = int.Parse(goalSerializable["goal_tier"].ToString());
				// The matching definition object itself becomes the current goal, and the saved
				// state is applied onto it.
				GoalInfo goalInfoDefinition = this.getGoalInfoDefinition(goalIdentifier, tier);
				if(goalInfoDefinition != null)
				{
					goalInfoDefinition.parseSerializableObject(goalSerializable);
					
					// If the slot held a goal with a different challenge id, that challenge is
					// removed so it cannot complete a goal that is no longer current.
					if(currentGoals[i] != null && currentGoals[i].challengeId != goalInfoDefinition.challengeId)
						ChallengeTracker.Instance.removeChallenge(currentGoals[i].challengeId);

					currentGoals[i] = goalInfoDefinition;
					
					currentGoals[i].description = dailyGoalHelper.getTaskLocalization(ref currentGoals[i]);
					
					currentGoals[i].buttonDescription = dailyGoalHelper.getButtonLocalization(ref currentGoals[i]);
					
					// The goal is registered again when it has no challenge id or the tracker no
					// longer knows that id.
					if(currentGoals[i].challengeId == 0 || ChallengeTracker.Instance.getChallenge(currentGoals[i].challengeId) == null)
					{
						RegisterGoalInChallengeTracker(currentGoals[i]);
					}
					
					_totalReward[i/NUM_TIERS_IN_GROUP] += currentGoals[i].currentReward;
				}
			}
			
			// A saved entry without goal_id or goal_tier, or with no matching definition, leaves
			// an empty slot, which triggers a full redraw.
			if(currentGoals[i] == null)	//there should never be null goals
			{
				setUpTasks();
				return;
			}
		}

		initialized = true;
		DailyGoalsUIManager.Instance.Init(true);
	}

	/// <summary>
	/// Returns true once more than 86400 seconds have passed; a set created at 10:00 UTC expires
	/// just after 10:00 the next day.
	/// </summary>
	private bool RefreshTasks()
	{
		if((DateTimeCheat.UtcNow - timeCreated).TotalSeconds > goalRefreshTimer)
		{
			return true;
		}
		return false;
	}

	public void DispatchAction(GoalInfo goalId)
	{
		if (dailyGoalHelper == null) 
		{
			return;
		}
		
		dailyGoalHelper.dispatchAction(goalId);
	}

	/// <summary>
	/// Reports whether any slot in the three-slot group of index already holds a goal with the same
	/// identifier; an index outside 0 to 5 falls into the last group (slots 6 to 8).
	/// </summary>
	private bool foundDuplicate(GoalInfo[] tierList, GoalInfo goalInfo, int index)
	{
		List<int> firstGroup = new List<int>(){0, 1, 2};
		List<int> secondGroup = new List<int>(){3, 4, 5};
		List<int> lastGroup = new List<int>(){6, 7, 8};
		
		List<int> groupIndexToCheck = firstGroup.Contains(index) ? firstGroup : 
									  (secondGroup.Contains(index) ? secondGroup : 
									  lastGroup);
		
		int duplicateIndex = -1;
		for(int i = groupIndexToCheck[0]; i <= groupIndexToCheck[2]; i++) //first, second and last group lengths are equal (for now), 
		{																//would have to change the length to group.count dynamically if that's not true in the future
			if(tierList[i] == null)
			{
				continue;
			}
			if(tierList[i].identifier == goalInfo.identifier)
			{
				duplicateIndex = i;
				break;
			}
		} 
		
		return duplicateIndex == -1 ? false : true;
	}

	/// <summary>
	/// Returns null for an empty tier. Otherwise it makes a weighted draw among the tier's
	/// available goals and returns the goal at the rolled list index. On a CompanyDevice, a forced
	/// email goal or a forceTest goal returns at once.
	/// </summary>
	private GoalInfo getRandomGoalForTier(List<GoalInfo> tierList, int index, bool hackForceEmail)
	{
		if(tierList == null || tierList.Count == 0)
		{
			return null;
		}

		List<GoalInfo> checkForAvailability = null;
		if (_resetGoalsHack)
		{
			checkForAvailability = new List<GoalInfo>();
		}

		RandomSet rs = new RandomSet();
		for(int i = 0; i < tierList.Count; i++)
		{
			GoalInfo goal = tierList[i];

			if(AllowedDevices.CompanyDevice())
			{
				if(hackForceEmail && goal.identifier == "goal_subscribe_by_email")
				{
					return goal;
				}

				if(goal.forceTest)
				{
					return goal;
				}
			}

			// The duplicate check reads currentGoals during a redraw. The slot being filled and
			// later slots of the group still hold the previous set's goals, so those are excluded
			// along with goals already drawn for earlier tiers.
			goal.isAvailable = dailyGoalHelper.availableConditions(goal.identifier, goal.conditions) && !foundDuplicate(currentGoals, goal, index) && !goal.firstGoal && dailyGoalHelper.goalIsStillAvailable(goal);
			
			//we check goal.firstGoal here to prevent making the goals like logging in bonus available again.
			if(!firstSetCompleted && index < NUM_TIERS_IN_GROUP)
			{
				// For the first group before the first set is completed, this replaces every other
				// check, so only firstGoal goals can be drawn there.
				goal.isAvailable = goal.firstGoal;
			}

			if(goal.isAvailable)
			{
				rs.add(i, goal.weight);
				if (_resetGoalsHack)
				{
					checkForAvailability.Add(goal);
				}
			}
		}
		
		//[QAHACK]
		if (_resetGoalsHack)
		{
			// For example, with _counter 4 and three available goals, the goal at position 1 is
			// chosen.
			return checkForAvailability[_counter % checkForAvailability.Count];
		}
		//[/QAHACK]
		
		return tierList[rs.roll()];
	}

	/// <summary>
	/// Marks as completed the current goal whose challenge id matches the notification's task,
	/// shows its window and saves; a task that matches no current goal is ignored.
	/// </summary>
	public void ChallengeTaskComplete(Notification notifications)
	{
		if (!notifications.data.ContainsKey("ChallengeTask"))
			return;
		ChallengeTask challenge = (ChallengeTask) notifications.data["ChallengeTask"];
		if (challenge == null)
			return;

		GoalInfo completedGoalInfo = null;
		int completedIndex = 0; 
		for(int i = 0; i < currentGoals.Length; i++)
		{
			if(currentGoals[i] != null && challenge.id == currentGoals[i].challengeId)
			{
				completedGoalInfo = currentGoals[i];
				completedIndex = i;
				break;
			}
		}
		
		if (completedGoalInfo == null)
			return;

		completedGoalInfo.completed = true;
		dailyGoalHelper.showDailyGoalWindow(completedGoalInfo, completedIndex);
		SaveGoals();
	}

	/// <summary>
	/// Returns null for a tierIndex of NUM_OF_TIERS or more. An empty slot makes it redraw the
	/// whole set, and the helper may update the goal through the ref before it is returned.
	/// </summary>
	public GoalInfo getCurrentGoalInfo(int tierIndex)
	{
		if(tierIndex >= NUM_OF_TIERS)
		{
			return null;
		}

		if(currentGoals[tierIndex] == null)
		{
			setUpTasks();
		}

		dailyGoalHelper.UpdateGoal(ref currentGoals[tierIndex]);
		return currentGoals[tierIndex];
	}

	/// <summary>
	/// Returns the first definition in any tier list whose identifier and tier both match, or null
	/// when none does.
	/// </summary>
	private GoalInfo getGoalInfoDefinition(string id, int tier)
	{
		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			List<GoalInfo> tierGoalList = goalInfoList[i];
			foreach(GoalInfo gi in tierGoalList)
			{
				if(gi.identifier == id && gi.tier == tier)
				{
					return gi;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Counts down to timeCreated plus one day. Once that has passed it triggers a load or a
	/// refresh and returns zero; with 23 hours elapsed it returns 1 hour.
	/// </summary>
	public TimeSpan remainTime()
	{
		System.DateTime nextDay = timeCreated.AddSeconds(goalRefreshTimer);
		TimeSpan remain = nextDay.Subtract(DateTimeCheat.UtcNow);

		if(remain.TotalSeconds < 0.0)
		{
			if (!initialized)
			{
				this.OnDataReady();
			}
			else
			{
				RefreshDailyGoals();
			}
			return TimeSpan.Zero;
		}
		else
		{
			
			return remain;
		}
	}

	/// <summary>
	/// Pays a group only when all three of its goals are complete and it has not been paid yet. The
	/// flag is set and saved before the analytics event is sent.
	/// </summary>
	public void collectReward(int group, int completedIndex = 0)
	{
		if(completedGoals(group) < NUM_TIERS_IN_GROUP || _rewardCollected[group])
		{
			return;
		}

		firstSetCompleted = true;
		if(group == 1) { ChallengeTracker.Instance.SilverDailyGoalsCompleted(); }

		// The balance is captured before the helper pays out, and the reported value is clamped at
		// 0.
		decimal previousCredits = App.Player.credits;
		decimal amountReceived = _totalReward[group];
		dailyGoalHelper.collectReward(_totalReward[group]);
		_rewardCollected[group] = true;
		SaveGoals();
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("Previous Balance", Math.Max(0, previousCredits));
		args.Add("Amount Collected", amountReceived);
		args.Add("timestamp", System.DateTime.UtcNow.ToString());
		args.Add("Source", "DailyGoals");
		args.Add("current_level", App.Player.level);
		args.Add("vip_level", (VipHandler.Instance != null ? VipHandler.Instance.GetVIPLevel(-1, 2) : 1));
		switch(group)
		{
			case 0:
				args.Add("Tier", "bronze");
				break;
			case 1:
				args.Add("Tier", "silver");
				break;
			case 2:
				args.Add("Tier", "gold");
				break;
		}
		App.Tracker.track("Free Credits", args, false);
	}

	/// <summary>
	/// Counts completed goals in the group's three slots; for group 1 these are slots 3 to 5. Any
	/// empty slot makes the count 0.
	/// </summary>
	public int completedGoals(int group)
	{
		int i = 0;
		for(int j = 0; j < NUM_TIERS_IN_GROUP; j++)
		{
			if(currentGoals[group * NUM_TIERS_IN_GROUP + j] == null)//should never happen
			{
				return 0;
			}
			if(currentGoals[group * NUM_TIERS_IN_GROUP + j].completed)
			{
				i = i + 1;
			}
		}

		return i;
	}

	/// <summary>
	/// Goal tiers are 1-based, so tier 1 goes into list 0; tiers outside 1 to 9 are ignored.
	/// </summary>
	public void AddGoal(GoalInfo goal)
	{
		int tierIndex = goal.tier - 1;

		if(tierIndex < 0 || tierIndex >= NUM_OF_TIERS)
		{
			return;
		}

		goalInfoList[tierIndex].Add(goal);
	}

	/// <summary>
	/// Replaces an expired set after reporting it; it does nothing before the first set is active.
	/// </summary>
	public void RefreshDailyGoals()
	{
		if (!initialized)
		{
			return;
		}

		if(RefreshTasks())
		{
			TrackLapsedGoals();
			setUpTasks();
		}
	}

#region QAHACK

	/// <summary>
	/// Redraws with selection cycling by _counter, then advances _counter so the next call picks
	/// the next available goal in each tier.
	/// </summary>
	public void QAHACKNextGoals(bool forceEmail = false)
	{
		_resetGoalsHack = true;

		if (!initialized)
		{
			return;
		}

		this.setUpTasks(forceEmail);
		_counter++;

		_resetGoalsHack = false;
	}

	/// <summary>
	/// Redraws with the normal weighted random selection and restarts the expiry day.
	/// </summary>
	public void QAHACKNewDay()
	{
		_resetGoalsHack = false;

		if (!initialized)
		{
			return;
		}

		this.setUpTasks();
	}
	
	/// <summary>
	/// Chooses uniformly among incomplete goals that still have a live, incomplete challenge, and
	/// forces that challenge to complete.
	/// </summary>
	public void QAHACKCompleteARandomGoal()
	{
		RandomSet rs = new RandomSet();
		foreach(GoalInfo g in currentGoals)
		{
			if(g == null) { continue; }
			if(g.completed) { continue; }
			
			ChallengeTask c = ChallengeTracker.Instance.getChallenge(g.challengeId);
			if(c == null || c.isComplete()) { continue; }
			
			rs.add(g.challengeId, 1);
		}
		
		if(rs.count() <= 0) { return; }
		ChallengeTracker.Instance.debugMakeComplete(rs.roll());
	}

	/// <summary>
	/// Forces completion of up to three incomplete goals in slot order; the goals need not all
	/// belong to the same group.
	/// </summary>
	public void QAHACKCompleteATier()
	{
		int completed = 0;
		foreach(GoalInfo g in currentGoals)
		{
			if(g == null) { continue; }
			if(g.completed) { continue; }
			
			ChallengeTask c = ChallengeTracker.Instance.getChallenge(g.challengeId);
			if(c == null || c.isComplete()) { continue; }
			
			ChallengeTracker.Instance.debugMakeComplete(g.challengeId);
			completed = completed + 1;
			if (completed > NUM_TIERS_IN_GROUP - 1)
				break;
		}
	}

	public void QAHACKAlmostNewDay()
	{
		if (!initialized)
		{
			return;
		}

		// Moves the creation time back so the set expires 60 seconds from now; it is saved so the
		// change persists.
		timeCreated = DateTimeCheat.UtcNow.AddSeconds(60 - goalRefreshTimer);
		SaveGoals();
	}

#endregion
}
