/*
 * Describes one achievement goal: its challenge type, target, multiplier and completion. A task is
 * parsed from a MiniJSON dictionary and written back to JSON by ToString. Static helpers work out
 * the displayed target from the type and build a localized description. Record-style types take
 * their target either from the literal target value or from the base credit pack size scaled by
 * the multiplier.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

[System.Serializable]
public class AchievementTask {

	/// <summary>
	/// Only taskId is optional, defaulting to -1; any other missing key or unparsable value throws;
	/// index is not set here and stays 0 until assigned.
	/// </summary>
	public AchievementTask(Dictionary<string,object> loaded)
	{
		taskId = loaded.ContainsKey("taskId") ? int.Parse(loaded["taskId"].ToString()) : -1;
		TaskType = (ChallengeType) int.Parse(loaded["TaskType"].ToString());
		targetValue = loaded["targetValue"].ToString();
		// Parsed with NumberStyles.Any under the current culture.
		multiplier = float.Parse(loaded["multiplier"].ToString(), System.Globalization.NumberStyles.Any);
		completed = bool.Parse(loaded["completed"].ToString());
	}

	public int taskId { get; set; }

	public int index { get; set; }

	public ChallengeType TaskType;
	public float multiplier;
	public string targetValue;

	[UnityEngine.HideInInspector]
	public bool completed;

	public override string ToString()
	{
		var dict = new Dictionary<string, object>();
		dict.Add("taskId", taskId);
		dict.Add("TaskType",(int)TaskType);
		dict.Add("targetValue", targetValue);
		dict.Add("multiplier",multiplier);
		dict.Add("completed",completed);

		return MiniJSON.Json.Serialize(dict);
	}

	/// <summary>
	/// Compares type, multiplier and target value only; taskId, index and completed are ignored,
	/// and this is a separate method, not an override of Equals.
	/// </summary>
	public bool equals(AchievementTask t)
	{
		return TaskType == t.TaskType && multiplier == t.multiplier && targetValue == t.targetValue;
	}


	const string numberFormat = "##,##0";

	/// <summary>
	/// Level and day types parse targetValue literally; win and balance types scale the base pack
	/// by the multiplier and round, for example a multiplier of 2.5 on a pack of 1000 gives 2500;
	/// any other type gives 1.
	/// </summary>
	public static decimal TargetValue(AchievementTask task)
    {
		switch(task.TaskType)
		{
		case ChallengeType.RecordPlayerLevel:
		case ChallengeType.RecordVIPLevel:
		case ChallengeType.RecordHousePrizeLevel:
		case ChallengeType.ReturnDaysInARow:
			return decimal.Parse(task.targetValue);
		case ChallengeType.RecordWinAmount:
		case ChallengeType.RecordCreditBalance:
			return Math.Round(Game.base199CreditPackSize * (decimal)task.multiplier);
		default:
			return new decimal(1);
		}
	}
	
	/// <summary>
	/// Only HaveAmountCredits gets a scaled amount; every other type gives 1.
	/// </summary>
	public static decimal ParamValue(AchievementTask task)
	{
		if (task.TaskType == ChallengeType.HaveAmountCredits)
		{
			return Math.Round (Game.base199CreditPackSize * (decimal)task.multiplier);
 		}
		else
			return 1.0m;
	}

	public static bool IsSticky(ChallengeType taskType)
	{
		return true;
	}
	
	/// <summary>
	/// Player level and credit-amount tasks are not cumulative; every other type is.
	/// </summary>
	public static bool IsCumulative(ChallengeType taskType)
	{
		switch(taskType)
		{
		case ChallengeType.RecordPlayerLevel:
		case ChallengeType.HaveAmountCredits:
			return false;
		default:
			return true;
		}
	}

	public static string GetDescriptionForTask(AchievementTask task)
	{
		// For each type at most one of TargetValue and ParamValue differs from 1, so the larger
		// one is usually the task's real target.
		string formattedValue = MetricSystem.Abbreviate(Math.Max(TargetValue(task), ParamValue(task)), 3, true, true, new decimal(1000));
		switch(task.TaskType)
		{
		case ChallengeType.RecordPlayerLevel:
            return string.Format(Localization.Localize("abl_record_player_level", defaultValue:"Reach Player Level {0}"), formattedValue);
		case ChallengeType.RecordWinAmount:
            return string.Format(Localization.Localize("abl_big_win_above", defaultValue:"Biggest Win Above\n{0} #currency"), formattedValue);
		case ChallengeType.ReturnDaysInARow:
			// Adds progress from the challenge tracker, found by taskId, for example " (3/7)".
			string challengeProgress = " (" + MonoSingletonSelfGenerating<ChallengeTracker>.Instance.getChallenge(task.taskId).progress + "/" + formattedValue + ")";
			return string.Format(Localization.Localize("abl_return_consecutive_days", defaultValue:"Return {0} Days in a row"), formattedValue ) + challengeProgress;
		case ChallengeType.HaveAmountCredits:
            return string.Format(Localization.Localize("abl_have_credit_balance", defaultValue:"Have {0} #currency"), formattedValue);
		case ChallengeType.RecordCreditBalance:
            return string.Format(Localization.Localize("abl_record_credit_balance", defaultValue:"Biggest Balance above {0} #currency"), formattedValue);
		case ChallengeType.RecordHousePrizeLevel:
            return string.Format(Localization.Localize("abl_reach_house_prize_level", defaultValue:"Reach House Prize Level {0}"), formattedValue);
		case ChallengeType.RecordVIPLevel:
            return string.Format(Localization.Localize("abl_record_vip_level", defaultValue:"Reach VIP Level {0}"), formattedValue);
        case ChallengeType.FacebookTask:
            return Localization.Localize ("goal_facebook_connect", defaultValue:"Connect To Facebook");
		default:
			// Types without a text show their enum name.
			return "Unsupported = " + task.TaskType.ToString();
		}
	}
}
