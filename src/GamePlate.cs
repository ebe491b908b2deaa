/*
 * Shows one reward tier in the events lobby. `Setup` clears the plate's widgets and builds the
 * task text for the event type. It then shows a tick, a play button or a locked button according
 * to the reward's completion state, and sets the logo and prize amount. A `PostEventsExecution`
 * notification locks the play button for `WinningsTarget` plates that are not yet completed. Every
 * optional widget is null-checked, so plates without it still work.
 */
using UnityEngine;
public class GamePlate : MonoBehaviour
{
	[SerializeField] GameObject tick;
	[SerializeField] GameObject playButton;
	[SerializeField] GameObject lockedPlayButton;
	[SerializeField] UILabel progressLabel;
	[SerializeField] UILabel rewardLabel;
	[SerializeField] UISprite modeLogo;
	[SerializeField] GameObject pattern;
	[SerializeField] UILabel progressionLabel;
	[SerializeField] UILabel modeLabel;
	GameEvent.Type currentEventType;
	string levelKey = "{0}_{1}_id";

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "PostEventsExecution");
	}
		
	public void Setup(GameEventReward currReward, bool removeEndLine, GameEvent.Type type)
	{
		currentEventType = type;
		
		// Clears the tick, both buttons and the mode label, so a plate that is set up again starts
		// from the same state.
		ResetLobby();
		
		string tmpString = string.Empty;
		switch(type)
		{
			// Applies to every type except `BigWins`, including `WinningsTarget`. The tier key
			// uses the engine's current event type.
			default:
				tmpString = string.Format(Localization.Localize("beat_the_mode_and_win", "Beat The {0}\nand win"),Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,currReward.name)));
			break;
			case GameEvent.Type.BigWins:
				tmpString = string.Format(Localization.Localize("collect_all_bills_and_win", "Collect all the {0}\nbills and win"),((currReward.extraParam / 1000).ToString() + "K"));
				if(progressionLabel != null)
				{
					// Shows progress as score over target for this reward, for example "3/10".
					progressionLabel.text = SlotsEngine.Instance.GetGameEventScore(currReward.name).ToString() + "/"+SlotsEngine.Instance.currentGameEvent.GetRewardTarget(currReward.name).ToString();
				}
				if(modeLabel != null)
				{
					modeLabel.gameObject.SetActive(true);
					modeLabel.text = (currReward.extraParam / 1000).ToString() + "K";
				}
			break;
		}
		
		// With `removeEndLine`, the two-line text becomes one line, for example "Beat The Gold and
		// win".
		string description = removeEndLine? tmpString.Replace("\n"," ") : tmpString;

		switch(currReward.completion)
		{
			case GameEventReward.Completion.Completed:
				progressLabel.text = Localization.Localize("complete_exclamation_lower", "Completed!");
				if(tick != null)
				{
					tick.SetActive(true);
				}
				if(pattern != null)
				{
					pattern.SetActive(false);
				}
				break;
			case GameEventReward.Completion.InProgress:
				progressLabel.text = description;
				if(playButton != null)
				{
					playButton.SetActive(true);
				}
				break;
			case GameEventReward.Completion.NotCompleted:
				progressLabel.text = description;
				if(lockedPlayButton != null)
				{
					lockedPlayButton.SetActive(true);
				}
				break;
		}

		// For example, "Gold" gives the sprite "icon_gold_event".
		modeLogo.spriteName = "icon_" + currReward.name.ToLower() + "_event";
		rewardLabel.text = currReward.amount.ToString("##,###");
	}
	
	void StartEventMode()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "CloseLobbyPopup");
		NotificationCenter.DefaultCenter.PostNotification(this, "OpenEventGameUI");
	}
	
	void ResetLobby()
	{
		if(tick != null)
		{
			tick.SetActive(false);
		}
		if(playButton != null)
		{
			playButton.SetActive(false);
		}
		if(lockedPlayButton != null)
		{
			lockedPlayButton.SetActive(false);
		}		
		if(pattern != null)
		{
			pattern.SetActive(true);
		}
		if(modeLabel != null)
		{
			modeLabel.gameObject.SetActive(false);
		}
	}
	
	void LockPlayableButton(bool locked)
	{
		switch(currentEventType)
		{
		case GameEvent.Type.WinningsTarget:
			// A completed plate, with its tick visible, keeps its state.
			if(tick != null && tick.activeSelf)
			{
				return;
			}
			
			if(playButton != null)
			{
				playButton.SetActive(!locked);
			}
			
			if(lockedPlayButton != null)
			{
				lockedPlayButton.SetActive(locked);
			}
			break;
		}
	}
	
	void PostEventsExecution()
	{
		LockPlayableButton(true);
	}
	
}
