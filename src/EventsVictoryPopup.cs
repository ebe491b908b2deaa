/*
 * Fills the victory popup when a game-event reward is completed. It shows the description, the
 * tier logo, the prize and the next-step button text for the event type. On a button press it
 * closes the completed reward and plays a fountain effect. After 2.5 seconds it either resumes the
 * event game UI or opens the lobby. `OnEnable` expects a current event with a completed reward.
 */
using UnityEngine;
using System;

public class EventsVictoryPopup : MonoBehaviour
{
	[SerializeField] UILabel descLabel;
	[SerializeField] UILabel btnLabel;
	[SerializeField] UILabel prizeLabel;
	[SerializeField] UISprite eventModeLogo;
	[SerializeField] GameObject casinoRoyaleDisplay;
	[SerializeField] GameObject dollaBillzDisplay;
	[SerializeField] UILabel rankLabel;
	[SerializeField] Collider casinoRoyaleButtonCollider;
	[SerializeField] Collider dollaBillzButtonCollider;
	[SerializeField] ParticleSystem fountainParticle;
	string logoKey = "icon_{0}_victory";
	string levelKey = "{0}_{1}_id";
	/// <summary>
	/// Tier order is used to find the next reward. `NextRewardExists` and `GetNextReward` only
	/// match the first three names, so "Platinum" has no next tier.
	/// </summary>
	string[] rewardName = new string[]{"Bronze","Silver","Gold","Platinum"};

	void OnEnable()
	{
		GameEvent ge = SlotsEngine.Instance.currentGameEvent;
		GameEventReward ger = ge.detectCompletedReward();
		descLabel.text = GetEventDescText(ge,ger);
		// For example, a reward named "Gold" gives the sprite "icon_gold_victory".
		eventModeLogo.spriteName = string.Format(logoKey,ger.name.ToLower());
		// The "##,###" format turns 12500 into "12,500", and a zero amount gives empty text.
		prizeLabel.text = ger.amount.ToString("##,###");
		casinoRoyaleButtonCollider.enabled = true;
		dollaBillzButtonCollider.enabled = true;

		EnableDisplay(ge);
		btnLabel.text = GetEventText(ge,ger);
	}

	bool NextRewardExists(GameEventReward ger)
	{
		// Returns true only when the name is "Bronze", "Silver" or "Gold", and false for
		// "Platinum" or any other name.
		for(int i = 0; i < rewardName.Length - 1; i++)
		{
			if(ger.name == rewardName[i])
				return (i < rewardName.Length - 1);
		}
		return false;
	}

	string GetNextReward(GameEventReward ger = null)
	{
		string nextReward = string.Empty;
		for(int i = 0; i < rewardName.Length - 1; i++)
		{
			if(ger.name == rewardName[i])
			{
				// For example, "Silver" yields "Gold". An unmatched name returns an empty string.
				nextReward = rewardName[(i + 1)];
				break;
			}
		}
		return nextReward;
	}
	
	void EnableDisplay(GameEvent ge)
	{
		casinoRoyaleDisplay.SetActive(false);
		dollaBillzDisplay.SetActive(false);
	
		switch(ge.type)
		{
			case GameEvent.Type.WinningsTarget:
				casinoRoyaleDisplay.SetActive(true);
				break;
			case GameEvent.Type.BigWins:
				dollaBillzDisplay.SetActive(true);
				// Shows the completed reward's `extraParam` in thousands, so 25000 is shown as
				// "25K".
				rankLabel.text = (ge.detectCompletedReward().extraParam / 1000).ToString() + "K";
				break;	
		}
	}
	
	string GetEventDescText(GameEvent ge, GameEventReward ger = null)
	{
		switch(ge.type)
		{
		case GameEvent.Type.WinningsTarget:
			// The key is built as `{type}_{name}_id`, for example "WinningsTarget_Gold_id" for a
			// Gold reward.
			return string.Format(Localization.Localize("you_beat_rank", "You beat The {0}!"), Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,ger.name))) ;
		case GameEvent.Type.BigWins:
			return Localization.Localize("dolla_billz_yall", "Dolla Billz Y'all!");
		}
		return string.Empty;
	}

	string GetEventText(GameEvent ge, GameEventReward ger = null)
	{
		switch(ge.type)
		{
			case GameEvent.Type.WinningsTarget:
				if(ger != null)
				{
					// For an unfinished reward with a higher tier, the button names the next tier
					// to beat. Otherwise it reads "Event Home".
					if(ger.completion != GameEventReward.Completion.Completed && NextRewardExists(ger))
					{
						return string.Format(Localization.Localize("beat_the_rank", "Beat The {0}"), Localization.Localize(string.Format(levelKey,SlotsEngine.Instance.currentGameEvent.type,GetNextReward(ger)) ));
					}
					else
						return Localization.Localize("event_home_lower", "Event Home");
				}
			// A null reward, or an event type other than `WinningsTarget`, leaves the button label
			// empty.
			break;
		}
		return string.Empty;
	}

	void ProceedToNextMode()
	{
		SlotsEngine.Instance.currentGameEvent.closeCompletedReward();

		// Both colliders are disabled so the button cannot be pressed again during the 2.5-second
		// delay.
		casinoRoyaleButtonCollider.enabled = false;
		dollaBillzButtonCollider.enabled = false;

		fountainParticle.Play();
		
		Invoke("DelayNxtMode",2.5f);
	}

	void DelayNxtMode()
	{
		if(SlotsEngine.Instance.currentGameEvent == null)
		{
			ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>(128, true);
			gameObject.SetActive(false);
			return;
		}
		
		if(SlotsEngine.Instance.currentGameEvent.getCurrentReward().completion != GameEventReward.Completion.Completed)
		{
			// If the current reward is still open, `EventsUIManager` reopens the event game UI.
			// The lobby is shown only when the event is gone or its current reward is completed.
			NotificationCenter.DefaultCenter.PostNotification(this, "OpenEventGameUI");
			NotificationCenter.DefaultCenter.PostNotification(this, "ReachDestination");
		}
		else
		{
			ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>(128, true);
		}
		
		gameObject.SetActive(false);
	}
}
