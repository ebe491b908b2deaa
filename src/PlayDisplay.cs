/*
 * Sets the lobby play button to "PLAY" in red, or to greyed-out "COMPLETED" once all rewards are
 * done. It checks on enable and on `CheckEventStatus` notifications.
 */
using UnityEngine;

public class PlayDisplay : MonoBehaviour
{
	[SerializeField] BoxCollider buttonCollider;
	[SerializeField] UISprite buttonBG;
	[SerializeField] UILabel playLabel;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "CheckEventStatus");
		NotificationCenter.DefaultCenter.AddObserver(this, "PostEventsExecution");
	}

	void OnEnable()
	{
		CheckEventStatus();
	}

	public void CheckEventStatus()
	{
		if(SlotsEngine.Instance.currentGameEvent.CheckAllRewardsCompleted())
		{
			buttonCollider.enabled = false;
			buttonBG.color = Color.grey;
			playLabel.text = Localization.Localize("completed_upper", "COMPLETED");	
		}
		else
		{	
			buttonCollider.enabled = true;
			buttonBG.color = Color.red;
			playLabel.text = Localization.Localize("play", "PLAY");			
		}
	}
	
	void PostEventsExecution()
	{
		CheckEventStatus();
		// Keeps the label that `CheckEventStatus` chose, but always leaves the button grey and
		// unclickable.
		buttonBG.color = Color.grey;
		buttonCollider.enabled = false;
	}
}
