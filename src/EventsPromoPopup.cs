/*
 * Promo window for one event. ShowPopup stores the event, sets the description and target level by
 * event type, activates the matching sub-panel and opens the window through
 * ConnectionlessPopupManager. While the window is open, its countdown refreshes every 30 frames.
 * On disable both sub-panels are hidden, and "OnEventsPromoPopupClose" is posted with the current
 * stopShowing value before the flag is cleared.
 */
using UnityEngine;
using System;
using System.Collections;

public class EventsPromoPopup : MonoBehaviour
{
	[SerializeField]
	UILabel timerLabel;
	[SerializeField]
	UILabel descLabel;
	
	[SerializeField]
	GameObject casinoRoyalPopup;
	[SerializeField]
	GameObject dollaBillzPopup;
	
	GameEvent currActiveEvent;
	string currLevelName;
	
	bool stopShowing;

	int currentFrame;
	
	TimeSpan timeLeft;
	
	int frameSkipper = 30;
	
	void OnDisable()
	{
		casinoRoyalPopup.SetActive(false);
		dollaBillzPopup.SetActive(false);
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnEventsPromoPopupClose", new Hashtable(){
			{"stopShowing", stopShowing}
		});
		stopShowing = false;
	}
	
	void Update()
	{
		currentFrame++;
		if(currentFrame%frameSkipper == 0)
		{
			UpdateTimer();
			currentFrame = 0;
		}
	}
	
	void UpdateLabel()
	{
		string descKey = string.Empty;
		string descSrt = string.Empty;
		
		// KOTH gets an empty key, empty text and an empty level name. Any type without a case
		// keeps the previous currLevelName.
		switch(currActiveEvent.type)
		{
			case GameEvent.Type.WinningsTarget:
				descKey = "defeat_royal_court_event_desc";
				descSrt = "Defeat the Royal Court. Unlock HUGE prizes.";
				currLevelName = "CasinoRoyale";
				break;
			case GameEvent.Type.BigWins:
				descKey = "stack_of_cash_unlock_chips_rewards";
				descSrt = "Make stacks of cash. Unlock HUGE chip rewards";
				currLevelName = "DollaBillz";
				break;
			case GameEvent.Type.KOTH:
				descKey = string.Empty;
				descSrt = string.Empty;
				currLevelName = string.Empty;
				break;                        
		}
		
		descLabel.text = Localization.Localize(descKey, descSrt);
	}
	
	void UpdateTimer()
	{
		timeLeft = currActiveEvent.timeEnd.Subtract( System.DateTime.Now );
		// Same DD:HH:MM:SS countdown as the lobby popup, switching to "Event Ended" once no time
		// remains.
		if (timeLeft.TotalSeconds > 0)
			timerLabel.text = Localization.Localize("limited_time_upper", "LIMITED TIME") + "\n" + timeLeft.Days.ToString("00") + ":" + (timeLeft.Hours).ToString("00") + ":" + (timeLeft.Minutes).ToString("00") + ":" + (timeLeft.Seconds).ToString("00");
		else timerLabel.text = Localization.Localize("event_ended_lower", "Event Ended");
	}
	
	public void ShowPopup(GameEvent gameEvent)
	{
		
		currActiveEvent = gameEvent;

		UpdateLabel();
		
		switch(gameEvent.type)
		{
			case GameEvent.Type.WinningsTarget:
				casinoRoyalPopup.SetActive(true);
				break;
			case GameEvent.Type.BigWins:
				dollaBillzPopup.SetActive(true);
				break;
		}

		ConnectionlessPopupManager.EnableWindow<EventsPromoPopup>(118,true);
	}
	
	void EnterGameEventScene()
	{
		//if ui script start before machine setup, wait till machine setup done
		if( MonoSingleton<MachineStateManager_03>.Instance && ! MonoSingleton<MachineStateManager_03>.Instance.machinesCreated) {
			return;
		}

		if( MonoSingleton<MachineStateManager_03>.Instance ) {
			MonoSingleton<MachineStateManager_03>.Instance.StartCoroutine( MonoSingleton<MachineStateManager_03>.Instance.HandleUnlockedMachineClicked(currLevelName) );
		}
		gameObject.SetActive(false);
		stopShowing = true;
	}
}
