/*
 * Keeps a persistent record of completed daily goals and fully completed tiers, and queues the
 * "dailygoal" toasts when a goal is finished. Init rebuilds the record by scanning every goal in
 * DailyGoalsManager. ShowToastNotification runs Init on first use and then SendJustCompleted,
 * which checks whether the finished goal filled its tier. Static helpers let goal rows style their
 * action button and forward clicks to DailyGoalsManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyGoalsUIManager : MonoSingletonSelfGenerating<DailyGoalsUIManager> 
{
	private bool initialized = false;

	private List<DailyGoalTierManager.DailyGoalTier> completedTiers = new List<DailyGoalTierManager.DailyGoalTier>();
	private List<GoalInfo> completedGoals = new List<GoalInfo>();

	/// <summary>
	/// Background colour given to Facebook and Twitter goal buttons.
	/// </summary>
	private static Color fbTwitBGColor = new Color(0.314f, 0.478f, 0.847f);

	/// <summary>
	/// True only once NUM_OF_GROUPS distinct tiers have been recorded through AddCompleteGroup.
	/// </summary>
	public bool AllGroupsComplete { get { return completedTiers.Count == DailyGoalsManager.NUM_OF_GROUPS; } }

	private void Awake()
	{
		// Kept across scene loads so the record and the observer survive.
		DontDestroyOnLoad(gameObject);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnTaskCompleted");
	}

	private void Start() 
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.RefreshDailyGoals();
	}

	public void ShowToastNotification(GoalInfo goalInfo, int index)
	{
		if (!initialized)
		{
			Init();
		}

		SendJustCompleted(goalInfo, index);
	}

	public void Init(bool reInit = false)
	{
		// Repeat calls do nothing unless reInit is true. A reInit discards the record before
		// rescanning.
		if (initialized && !reInit)
		{
			return;
		}

		completedGoals.Clear();
		completedTiers.Clear();

		SetCompletedGoalsAndTiers();
	}

	private void SetCompletedGoalsAndTiers()
	{
		int tier = -1; //starts at -1 so that the first count bumps it to bronze
	
		int goalsCompletedInCurrentTier = 0;
				
		for (int i = 0; i < DailyGoalsManager.NUM_OF_TIERS; i++) // 9 goals for 3 tiers
		{	
			if (i % DailyGoalsManager.NUM_TIERS_IN_GROUP == 0) 
			{
				tier++; //bumped ever 3 tasks because there are 3 tiers - bronze 0, silver 1, gold 2
				goalsCompletedInCurrentTier = 0;
			}

			GoalInfo goalInfo = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);
	
			if (goalInfo.completed)
			{
				AddCompletedGoal(goalInfo);
				goalsCompletedInCurrentTier++;

				// The count resets for each run, so this fires when the run's last goal completes
				// it. Example with runs of three: goals 3, 4 and 5 all done reach 3 at i = 5 and
				// record SILVER, while two done record nothing.
				if (goalsCompletedInCurrentTier % DailyGoalsManager.NUM_TIERS_IN_GROUP == 0)
				{
					DailyGoalTierManager.DailyGoalTier dailyGoalTier = (DailyGoalTierManager.DailyGoalTier)tier;
					AddCompleteGroup(dailyGoalTier);
				}
			}
		}
		initialized = true;
	}

	private void SendJustCompleted(GoalInfo goalInfo, int index)
	{
		// Integer division maps the goal index to its tier, so index 4 / 3 = 1, which is SILVER.
		int tier = index / DailyGoalsManager.NUM_TIERS_IN_GROUP; // 3 per tier, 9 total
		DailyGoalTierManager.DailyGoalTier tierEnum = (DailyGoalTierManager.DailyGoalTier)tier;
		
		AddCompletedGoal(goalInfo);

		// Nothing more is queued for a goal whose tier is already recorded as complete.
		if (!completedTiers.Contains(tierEnum))
		{
			int tasksCompletedInTier = 0;
			int start = tier*DailyGoalsManager.NUM_TIERS_IN_GROUP; //3 tasks per tier - compute start of tier
			int end = start+DailyGoalsManager.NUM_TIERS_IN_GROUP;//3 tasks per tier - compute end of tier
			
			// Counts completions in the tier's index range, for example indexes 3 to 5 for SILVER,
			// as DailyGoalsManager reports them now.
			for (int goal = start; goal < end; goal++)
			{
				if (MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(goal).completed) tasksCompletedInTier++;
			}

			// A full tier queues the tier toast at priority 50. It then queues, at 60, either a
			// pointer to the next open goal or a "complete" toast when no open goal is left or all
			// tiers are recorded.
			if (tasksCompletedInTier == DailyGoalsManager.NUM_TIERS_IN_GROUP)
			{
				Hashtable data = new Hashtable();
				data.Add("tier", tierEnum);
				
				Notification notif = new Notification(null, "dailygoal", data);
				
				MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(notif, 50);

				GoalInfoPair nextUncompletedGoal = MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.GetNextUncompletedGoal();

				if (!MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AllGroupsComplete && nextUncompletedGoal != null && nextUncompletedGoal.goal != null)
				{
					data = new Hashtable();
					data.Add("goal", nextUncompletedGoal);

					notif = new Notification(null, "dailygoal", data);

					MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(notif, 60);
				}
				else
				{
					data = new Hashtable();
					data.Add("complete", true);
					
					notif = new Notification(null, "dailygoal", data);
					
					MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(notif, 60);
				}

			}
			
			// The toast for the finished goal itself is queued at priority 40 whether or not its
			// tier filled.
			Hashtable justCompleteGoalData = new Hashtable();
			justCompleteGoalData.Add("goal", new GoalInfoPair(goalInfo, index));
			
			MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(new Notification(null, "dailygoal", justCompleteGoalData), 40);

		}
	}

	/// <summary>
	/// Duplicates are ignored, so completedTiers holds each tier at most once.
	/// </summary>
	public void AddCompleteGroup(DailyGoalTierManager.DailyGoalTier tier)
	{
		if (completedTiers.Contains(tier))
		{
			return;
		}

		completedTiers.Add(tier);
	}

	public void ClearGroups()
	{
		completedTiers.Clear();
		completedGoals.Clear();
	}

	/// <summary>
	/// The same duplicate rule applies as for tiers, with List.Contains using GoalInfo's equality.
	/// </summary>
	public void AddCompletedGoal(GoalInfo goal)
	{
		if (completedGoals.Contains(goal))
		{
			return;
		}

		completedGoals.Add(goal);
	}

	public GoalInfoPair GetNextUncompletedGoal()
	{
		// If every goal is done, the pair keeps its null goal and index 0, which callers must
		// check.
		GoalInfoPair outputPair = new GoalInfoPair();

		for (int i = 0; i < DailyGoalsManager.NUM_OF_TIERS; i++)
		{
			GoalInfo gi = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);
			if (!gi.completed)
			{
				outputPair.SetPair(gi, i);
				return outputPair;
			}
		}

		return outputPair;
	}

	public static void DailyGoalButtonOnClick(GoalInfo info)
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.DispatchAction(info);
	}

	public static void SetupButton(ref NiceButton button, ref UISprite buttonBG, GoalInfo info) 
	{
		bool enabled = false;
		// Hidden first so the button stays hidden for Text and for any type not listed below.
		button.gameObject.SetActive(enabled);

		switch (info.uiType)
		{
			case GoalUIType.DefaultButton:
				{
					enabled = true;
					button.buttonStyle = NiceButton.ButtonStyle.Secondary;
					break;
				}
			case GoalUIType.MachineButton:
				{
					enabled = true;
					button.buttonStyle = NiceButton.ButtonStyle.Default;
					break;
				}
			case GoalUIType.StoreButton:
				{
					enabled = true;
					button.label.text = Localization.Localize("store_upper", "STORE", false);
					button.buttonStyle = NiceButton.ButtonStyle.Important;
					break;
				}
			case GoalUIType.FacebookButton:
			case GoalUIType.TwitterButton:
				{
					enabled = true;
					button.label.text = info.buttonDescription;
					button.buttonStyle = NiceButton.ButtonStyle.None;
					buttonBG.color = fbTwitBGColor;
					break;
				}
			case GoalUIType.Text:
				{
					enabled = false;
					break;
				}
		}
		
		// The label is always set from info.buttonDescription once the style has been picked.
		button.label.text = info.buttonDescription;
		button.UpdateColorTheme();

		// Shown only for the button types that set enabled.
		button.gameObject.SetActive(enabled);
	}

	/// <summary>
	/// Pairs a goal with its position in the overall goal order.
	/// </summary>
	public class GoalInfoPair
	{
		public GoalInfo goal;
		public int index;

		public GoalInfoPair()
		{
			SetPair(null, 0);
		}

		public GoalInfoPair(GoalInfo gi, int i)
		{
			SetPair(gi, i);
		}

		public void SetPair(GoalInfo gi, int i)
		{
			goal = gi;
			index = i;
		}
	}
}
