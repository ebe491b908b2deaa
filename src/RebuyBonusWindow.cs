/*
 * Shows the rebuy bonus panel. Awake fills the percent and description text once, UpdateLogic
 * refreshes the countdown and hides the whole panel when the window has ended, and the vault
 * button closes it.
 */
using System;
using UnityEngine;

public class RebuyBonusWindow : FrameSkipper
{
	[SerializeField]
	private UILabel timerLabel = null;
	
	[SerializeField]
	private UILabel percentLabel = null;
	
	[SerializeField]
	private UILabel descLabel = null;
	
	[SerializeField]
	private GameObject openVaultButton = null;
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
	private void Awake()
	{
		UIEventListener.Get(openVaultButton).onClick += OpenStore;
		// 0.25 times 100 formats as "25", and this one string feeds both the percent label and the
		// description.
		string percent = (RebuyBonusHandler.REBUY_BONUS_MULT * 100M).ToString("00");
		if(percentLabel != null)
		{
			percentLabel.text = string.Format("+{0}%", percent);
		}
		
		if(descLabel != null)
		{
			string desc = Localization.Localize("rebuy_info", "Make another purchase within {0} hours\n and get +{1}% on that purchase FREE\n (collect free coins with your purchase)");
			// The hour count is a literal that equals the 25 hours used by GetRebuyTimeRemaining.
			desc = string.Format(desc, 25, percent);
			descLabel.text = desc;
		}
	}
	
	protected override void UpdateLogic()
	{
		TimeSpan timeLeft = RebuyBonusHandler.Instance.GetRebuyTimeRemaining();
		NGUITools.SetActive(this.gameObject, timeLeft > TimeSpan.Zero);
		timerLabel.text = string.Format("{0}:{1}:{2}", (Math.Truncate(timeLeft.TotalHours)).ToString("00"), (timeLeft.Minutes).ToString("00"), (timeLeft.Seconds).ToString("00"));
	}
	
	private void OpenStore(GameObject sender)
	{
		// Only hides the panel; nothing else happens on this click.
		NGUITools.SetActive(this.gameObject, false);
	}
}
