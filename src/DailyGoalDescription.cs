/*
 * Fills one row of the daily goals list from a GoalInfo: the description with progress, the goal's
 * number, and either a tick for a finished goal or an action button for an open one. Button setup
 * and clicks go through DailyGoalsUIManager using the GoalInfo stored by SetData.
 */
using UnityEngine;

public class DailyGoalDescription : MonoBehaviour 
{
	[SerializeField] private GameObject tickObj;
	[SerializeField] private NiceButton buttonObj;
	[SerializeField] private UILabel indexLabel;
	[SerializeField] private UILabel descLabel;
	[SerializeField] private UISprite goalBG;
	[SerializeField] private UISprite buttonBG;

	private GoalInfo currInfo;

	const string goalBGName = "{0}Button";

	public void SetData(GoalInfo info, int index)
	{
		// Stored first because SetupButton and DailyGoalButtonOnClick read currInfo rather than
		// their argument.
		currInfo = info;
		descLabel.text = info.description + Progress(ChallengeTracker.Instance.getChallenge(info.challengeId));
		indexLabel.text = index + ".";

		GoalComplete(info.completed);

		if (!info.completed)
		{
			SetupButton(info);
		}
	}

	private string Progress(ChallengeTask challenge)
	{
		if (challenge == null) { return string.Empty; }

		if (challenge.subject == ChallengeType.RecordPlayerLevel) { return string.Empty; }
		string progress = string.Empty;

		// Progress appears only for counted targets, so progress 2 of target 5 gives " (2/5)" and
		// a target of 1 adds nothing.
		if (challenge.target > 1) { progress = " " + string.Format("({0}/{1})", challenge.progress, challenge.target); }
		
		return progress;
	}

	public void GoalComplete(bool complete)
	{
		// A finished goal gets "PurpleButton" and an open one gets "BrownButton".
		goalBG.spriteName = string.Format(goalBGName, complete ? "Purple" : "Brown");

		buttonObj.gameObject.SetActive(!complete);
		tickObj.SetActive(complete);
	}

	private void SetupButton(GoalInfo info) 
	{
		DailyGoalsUIManager.SetupButton(ref buttonObj, ref buttonBG, currInfo);
	}

	private void DailyGoalButtonOnClick()
	{
		DailyGoalsUIManager.DailyGoalButtonOnClick(currInfo);
	}
}
