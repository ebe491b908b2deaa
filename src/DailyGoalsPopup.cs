/*
 * While enabled, builds the daily goal tabs and shows the remaining time from DailyGoalsManager as
 * a clock, refreshed every 20 frames.
 */
using UnityEngine;

public class DailyGoalsPopup : MonoBehaviour
{
	[SerializeField]
	private DailyGoalTierManager tierManager;

	[SerializeField]
	private UILabel timerLabel;

	void OnEnable()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateDailyGoalsButtonState");
		// Posting right after subscribing makes this popup build its tabs at once rather than wait
		// for another sender.
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateDailyGoalsButtonState");
	}

	void OnDisable()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdateDailyGoalsButtonState");
	}

	private void UpdateDailyGoalsButtonState()
	{
		for(int i = 0; i < DailyGoalsManager.NUM_OF_GROUPS; ++i)
		{
			// Adds tabs for the three tiers, 0 to 2, passing 3 for each.
			tierManager.AddGoalTabs((DailyGoalTierManager.DailyGoalTier)i, DailyGoalsManager.NUM_TIERS_IN_GROUP);
		}
	}

	/// <summary>
	/// frame counter
	/// </summary>
	private int currentFrame = 0;
	/// <summary>
	/// how many frames to wait before updating the clock
	/// </summary>
	private int frameSkipper = 20;
	
	/// <summary>
	/// update method called every frame
	/// </summary>
	private void Update()
	{
		//increment the frame counter
		currentFrame++;
		//every x frames
		if((currentFrame % frameSkipper) == 0){
			//update the clock
			UpdateTimer();
			//reset our frame counter
			currentFrame = 0;
		}
	} // end Update()
	
	/// <summary>
	/// updates the timer label
	/// </summary>
	private void UpdateTimer(){
		//get the remain time left
		System.TimeSpan t = DailyGoalsManager.Instance.remainTime();
		//set its label
		timerLabel.text = t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
	} // end UpdateTimer()
}
