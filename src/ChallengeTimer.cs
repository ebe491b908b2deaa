/*
 * Shows the club day's remaining time as HH:MM:SS. Hours is only the 0–23 part, so whole days are
 * not shown.
 */
using System;
using UnityEngine;

public class ChallengeTimer : FrameSkipper
{
	UILabel timerLabel;

	void OnEnable()
	{
		timerLabel = this.GetComponent<UILabel>();
	}
	
	protected override void UpdateLogic()
	{
		TimeSpan timeLeft = ClubManager.Instance.clubDayCountdown;
		timerLabel.text = string.Format("{0:00}:{1:00}:{2:00}" , timeLeft.Hours , timeLeft.Minutes , timeLeft.Seconds); 
	}
}
