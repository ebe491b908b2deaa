/*
 * Drives the slot screen's event mode. It listens for notifications, shows the casino-royale or
 * dolla-billz panel that matches the current game event, and refreshes that panel's labels around
 * each spin. It queues the victory, out-of-spins and ticket-store popups. Every 30 frames it
 * checks the event's end time and reopens the events lobby once the event has expired. All event
 * state is read from `SlotsEngine.Instance.currentGameEvent`, and each handler first checks it
 * against null.
 */
using UnityEngine;
using System.Collections;
using System;

public class EventsUIManager : MonoBehaviour
{
	[SerializeField] GameObject uiObject;
	[SerializeField] GameObject[] gameSceneUI;
	[SerializeField] CasinoRoyaleUIManager casinoManager; 
	[SerializeField] DollaBillzUIManager dollaBillzManager;
	int currentFrame;
	int frameSkipper = 30;

	/// <summary>
	/// Subscribes to these notification names, and each one has a method of the same name below.
	/// </summary>
	void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OpenEventGameUI");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdateEventsUI");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowOutOfEventCredits");
	}

	void Start()
	{
		// If an event is already running when the scene starts, the lobby popup opens at priority
		// 0.
		if (SlotsEngine.Instance.currentGameEvent != null)
		{
			ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>(0, true);
		}
	}
	
	void Update ()
	{
		// The expiry check runs every `frameSkipper` (30) frames rather than every frame. Setting
		// the counter back to 0 keeps it from growing without limit.
		currentFrame++;
		if(currentFrame % frameSkipper == 0)
		{
			UpdateTimerLabel();
			currentFrame = 0;
		}
	}
	
	void UpdateTimerLabel()
	{
		if(SlotsEngine.Instance.currentGameEvent == null)
		{
			return;
		}
	
		//Post Event
		if(SlotsEngine.Instance.currentGameEvent.timeEnd.Subtract(DateTime.Now).TotalSeconds <= 0)
		{
            ShowEventLobby();
		}
	}
	
	void UpdateLabel()
	{
		if(SlotsEngine.Instance.currentGameEvent == null)
		{
			return;
		}
	
		// Only the manager for the current event type refreshes, and other types do nothing.
		switch(SlotsEngine.Instance.currentGameEvent.type)
		{
		case GameEvent.Type.WinningsTarget:
			casinoManager.UpdateLabel();
			break;
		case GameEvent.Type.BigWins:
			dollaBillzManager.UpdateLabel();
			break;	
		}

	}
	
	void EnableUIBaseOnEvent()
	{
		// Both panels are switched off first, so at most one stays active. With no event, both
		// remain off and no notification is posted.
		casinoManager.gameObject.SetActive(false);
		dollaBillzManager.gameObject.SetActive(false);
		
		if(SlotsEngine.Instance.currentGameEvent == null)
		{
			return;
		}

		switch(SlotsEngine.Instance.currentGameEvent.type)
		{
		case GameEvent.Type.WinningsTarget:
			casinoManager.gameObject.SetActive(true);
			break;
		case GameEvent.Type.BigWins:
			dollaBillzManager.gameObject.SetActive(true);
			break;	
		}

		// `ToggleBasedOnGameEvent` listeners react to this. The hashtable carries `Active` and the
		// event type.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnGameEventUIEnabled",new Hashtable() {{"Active", true},{"EventType", SlotsEngine.Instance.currentGameEvent.type}}); //for toggle based on event 
	}
	
	void OpenEventGameUI()
	{
		// The matching panel is enabled before its label is refreshed and before the root UI is
		// shown.
		EnableUIBaseOnEvent();
		UpdateLabel ();
		
		uiObject.SetActive(true);
		MonoSingleton<GameControlUI>.Instance.FindObjectsWithHideDuring();
	}
	
	void DisableOtherObjects()
	{
		for(int i = 0; i < gameSceneUI.Length; i++)
		{
			// Null or destroyed entries in `gameSceneUI` are skipped.
			if(gameSceneUI[i])
				(gameSceneUI[i]).SetActive(false);
		}
	}
	
	void OnSpinStarted()
	{
		UpdateLabel();
	}
	
	void OnSpinEnded()
	{
		UpdateLabel();

		if(SlotsEngine.Instance.currentGameEvent != null)
		{
			// A non-null result means a reward was just completed and earns the victory popup.
			var completed = SlotsEngine.Instance.currentGameEvent.detectCompletedReward() ;

			if(completed != null)
				QueVictoryPopup();
		}
	}

	void UpdateEventsUI()
	{
		UpdateLabel();
	}

	void QueVictoryPopup()
	{
		// If the next spin token is a free spin, nothing is shown yet, and a later `OnSpinEnded`
		// can queue the popup again.
		if(SlotsEngine.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
		{
			return;//not ready to show victory screen
		}
		CancelButtonAutoSpin();
		ConnectionlessPopupManager.EnableWindow<EventsVictoryPopup>(128, true);
	}
	
	void ExchangeSpinWithTicket()
	{
		// If the spin cannot be bought with hard currency, the ticket store opens instead.
		if(!SlotsEngine.Instance.ExchangeSpinWithHardCurrency())
		{
			OpenTicketStore();
		}
	}
	
	void OpenRules()
	{
		ConnectionlessPopupManager.EnableWindow<EventsRulesPopup>(128, true);
	}
	
	void OpenTicketStore()
	{
		OpenTicketStore(128);
	}
	
	void OpenTicketStore(int priority)
	{
		ConnectionlessPopupManager.EnableWindow<EventsTicketStorePopup>(priority, true);
	}
	
	void ShowOutOfEventCredits()
	{
		CancelButtonAutoSpin();
		ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>(128, true);
		// The message popup opens at 128 and the ticket store at 200. The message text is set 0.2
		// seconds later in `SetupTicketUI`, after its window exists.
		Invoke("SetupTicketUI", 0.2f);
		OpenTicketStore(200);
	}
	
	void SetupTicketUI()
	{
		OutOfCreditsMessage oocm = ConnectionlessPopupManager.GetWindow<OutOfCreditsMessage>();
		oocm.Setup("out_of_spins_upper");
	}
	
	void CancelButtonAutoSpin ()
	{
		Game.StopAutoSpin ();
		NotificationCenter.DefaultCenter.PostNotification(this, "CancelAutoSpinButton");
	}

	void ShowEventLobby()
	{
        ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>(0, true);
    }
}
