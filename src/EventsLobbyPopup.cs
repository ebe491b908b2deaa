/*
 * Lobby popup for the current event. On enable it activates the plate group whose event type
 * matches, sets up that group's plates from the event's rewards and fills the countdown. Update
 * then refreshes the countdown every 30 frames. Closing the popup or deactivating the event hides
 * that group and clears the stored index.
 */
using UnityEngine;
using System;

public class EventsLobbyPopup : MonoBehaviour
{
	[SerializeField]
	UILabel timerLabel;

	[SerializeField]
	GamePlatesManager[] gpManager;

	int currentFrame;
	/// <summary>
	/// Number of frames between countdown refreshes; currentFrame goes back to 0 after each
	/// refresh.
	/// </summary>
	int frameSkipper = 30;

	/// <summary>
	/// Index into gpManager of the group now shown, or -1 when none is shown.
	/// </summary>
	int currentEventPopupContent = -1;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "CloseLobbyPopup");
	}

	void OnEnable()
	{
		ResetDisplay();
	}

	void Update()
	{
		currentFrame++;
		if(currentFrame%frameSkipper == 0)
		{
			UpdateLabel();
			currentFrame = 0;
		}
	}

	void SetupGamePlates(GamePlatesManager gpm)
	{
		bool isLast = false;
		
		for(int i=0; i<gpm.gamePlates.Length; ++i)
		{
			isLast = i == gpm.gamePlates.Length - 1;
			// Reward i feeds plate i, so the event needs at least as many rewards as the group has
			// plates. The last plate is flagged only when the event type is not BigWins.
			gpm.gamePlates[i].Setup(MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.rewards[i], 
			                      MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type != GameEvent.Type.BigWins ? isLast : false,
			                      MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type);
		}
	}

	void UpdateLabel()
	{
		TimeSpan timeLeft = MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.timeEnd.Subtract( System.DateTime.Now );
		if (timeLeft.TotalSeconds > 0) {
			// Format is DD:HH:MM:SS, so 1 day, 2 h, 3 m and 4 s show as "01:02:03:04".
			timerLabel.text = Localization.Localize("limited_time_upper", "LIMITED TIME") + "\n" + timeLeft.Days.ToString("00") + ":" + (timeLeft.Hours).ToString("00") + ":" + (timeLeft.Minutes).ToString("00") + ":" + (timeLeft.Seconds).ToString("00");

		} else {
			// This branch runs on every refresh once time is up, so PostEventsExecution is posted
			// again every 30 frames while the popup stays active.
			timerLabel.text = Localization.Localize("event_ended_lower", "Event Ended").ToUpper();
			
			// First event has indicated it's time to trigger event end normally. POST events done!
			NotificationCenter.DefaultCenter.PostNotification(this, "PostEventsExecution");
		}
	}

	void OpenRules()
	{
		ConnectionlessPopupManager.EnableWindow<EventsRulesPopup>(128, false);
	}
	
	void OpenWinners()
	{
		ConnectionlessPopupManager.EnableWindow<EventsWinnersPopup>(128, false);
	}
	
	public void ResetDisplay()
	{
		for(int i=0; i<gpManager.Length; ++i)
		{
			// Only the first group with a matching type is used. If none matches, nothing is
			// activated and the index stays -1, though the label is still updated.
			if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type == gpManager[i].eventType)
			{
				MonoSingleton<EventsAtlasLoader>.Instance.ChangeAtlas(gpManager[i].eventType);
				
				gpManager[i].gameObject.SetActive(true);
				SetupGamePlates(gpManager[i]);

				currentEventPopupContent = i;
				
				break;
			}
		}
		
		UpdateLabel();
	}
	
	void CloseLobbyPopup()
	{
		if(currentEventPopupContent >= 0)
		{
			gpManager[currentEventPopupContent].gameObject.SetActive(false);
			currentEventPopupContent = -1;
		}
		
		gameObject.SetActive(false);
	}
	public void DeactivateGameEvent()
	{
		if(currentEventPopupContent >= 0)
		{
			gpManager[currentEventPopupContent].gameObject.SetActive(false);
			currentEventPopupContent = -1;
		}
		
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.DeactivateGameEvent();
	}
}
