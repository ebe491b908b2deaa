/*
 * Drives the spin button: a click starts a spin through ReelsManager unless the next token is a
 * free spin, and spin-state notifications switch the label between localized "spin!" and "stop"
 * and enable or disable the button. Set2xReward arms a flag that lets videoReward fire the
 * rewarded-video callback once and show "2X".
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class SpinButton : MonoBehaviour
{
	public UILabel spinLabel;
	
	private UIButton button;
	
	private bool set2xVideoReward;

	void Awake()
	{
		button = gameObject.GetComponent(typeof(UIButton)) as UIButton;
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStateChanged");
	}
	
	void OnApplicationPause(bool pauseState)
	{
	}

	void Start()
	{
		spinLabel.text = Localization.Localize("spin!", string.Empty);
	}
	
	void OnClick()
	{
		// When the next token is FREESPIN the press only logs, as an error in the editor and as a
		// plain message in builds.
		if (SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN)
		{
			ReelsManager.Instance.SpinButtonPressed();
		} 
		else if (Application.isEditor)
		{
			Debug.LogError("Not allowing Spin (PRESSED WHEN NEXT TOKEN IS FREESPIN).. " + SlotsEngine.Instance.machine.NextToken());
		}
		else
		{
			Debug.Log("Not allowing Spin (PRESSED WHEN NEXT TOKEN IS FREESPIN).. " + SlotsEngine.Instance.machine.NextToken());
		}
	}
	
	void OnSpinStateChanged(Notification notification=null)
	{
		var state = ReelsManager.Instance.GetSpinState();
		// Windup leaves newKey as the current label text, which is passed back through Localize
		// while the button is disabled.
		var newKey = spinLabel.text;
		switch (state)
		{
		case ReelsManager.SpinState.Spin:
			newKey = "stop";
			button.isEnabled = true;
		break;
		case ReelsManager.SpinState.EndOfSpin:
			newKey = "stop";
			button.isEnabled = true;
			break;
		case ReelsManager.SpinState.Windup:
			button.isEnabled = false;
			break;
		default:
			newKey = "spin!";
			// In any other state the button stays disabled while a respin is the next token.
			button.isEnabled = (SlotsEngine.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN);
			break;
		}
		spinLabel.text = Localization.Localize(newKey, string.Empty);
	}
	
	public void videoReward()
	{
		if (set2xVideoReward == true)
		{
			if (AdsWrapper.RewardedVideosCallback != null)
			{
				AdsWrapper.RewardedVideosCallback();
			}
			spinLabel.text = "2X";
			set2xVideoReward = false;
		}
	}
	
	public void Set2xReward()
	{
		set2xVideoReward = true;
	}
}
