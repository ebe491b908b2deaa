/*
 * Polls the rebuy handler for the time left, shows it as a countdown and hides UIObject once no
 * time remains.
 */
using System;
using UnityEngine;
using P31RestKit;
using pririto.plugins;

public class RebuyBonusButton : FrameSkipper
{
	[SerializeField]
	private UILabel timerLabel = null;
	
	[SerializeField]
	private GameObject UIObject = null;
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
	protected override void UpdateLogic()
	{
		TimeSpan timeLeft = RebuyBonusHandler.Instance.GetRebuyTimeRemaining();
		NGUITools.SetActive(UIObject, timeLeft > TimeSpan.Zero);
		// Truncating TotalHours keeps a full 25-hour span shown as 25:00:00, where Hours alone
		// would wrap to 01.
		timerLabel.text = string.Format("{0}:{1}:{2}", (Math.Truncate(timeLeft.TotalHours)).ToString("00"), (timeLeft.Minutes).ToString("00"), (timeLeft.Seconds).ToString("00"));
	}
}
