/*
 * Shows milestone checkmarks and the next reward when enabled, then keeps the daily countdown
 * label current on each UpdateLogic call. For example, if getMilestoneFromClubsScore returns 4,
 * then n is 3, checkmarks 0 to 2 show, and the label reads the reward for milestone 4.
 */
using System;
using UnityEngine;

public class MilestonePlate : FrameSkipper
{
	public GameObject[] checkmark = new GameObject[12];
	
	public UILabel NextRewardLabel;
	public UILabel timeLeftLabel;
	
	ClubManager clubManager;
		
	void OnEnable()
	{			
		if(clubManager == null)
		{
			clubManager = MonoSingletonSelfGenerating <ClubManager>.Instance;
		}
		
		int n = clubManager.getMilestoneFromClubsScore(clubManager.curr_total_milestone) - 1;
		
		NextRewardLabel.text =  clubManager.getRewardForMilestone(n+1).ToString("#,##0");
		
		for(int i=0; i<checkmark.Length; i++)
		{
			NGUITools.SetActive(checkmark[i], i<n);
		}
	}
	
	protected override void UpdateLogic()
	{
		TimeSpan ts = clubManager.clubDayCountdown;
		
		timeLeftLabel.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}
}
