using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows one promo popup per active event the player has unlocked, one after another, at most once
/// per session.
/// </summary>
public class EventsController : MonoBehaviour
{
	List<GameEvent> currActiveEvents;
	int eventCounter;
	bool machinesReady;
	
	//----------------------------
	// Static Controls
	static EventsController _instance; // lame static solution: use a class instance when events are not global.
	
	static bool shownThisSession = false; // used to not re-show popups when player goes to the grid.

	//simulates a start if not successfully started with normal channels used by executable design
	public static void SimulateStart(bool forceShow = false) {
		if (_instance == null) {
			Debug.LogWarning ("CS:::null");
			return;
		}
		if(	forceShow) EventsController.shownThisSession = false;
		// The delay gives the machine grid time to build before popups open.
		_instance.Invoke ("OnMachinesCreated", 3.0f);
	}
	void Awake()
	{
		_instance = this;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEventsLoaded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnEventsPromoPopupClose");
		// for when chaning into the events level, to show them without having to go to grid
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
	}

	void OnEventsLoaded()
	{
		currActiveEvents = MonoSingleton<GameEventsManager>.Instance.getActiveEvents();
		StartShowingEvents();
	}
	
	void StartShowingEvents()
	{
		// The counter resets only when the sequence starts, so a later call starts from the first
		// event.

		// Both the event list and the machines must be ready; whichever arrives second starts the
		// sequence.
		if(shownThisSession || ! machinesReady) return;
		eventCounter = 0;
		ShowNextEvent();
	}

	void ShowNextEvent()
	{
		if(currActiveEvents == null || eventCounter >= currActiveEvents.Count) return;

		GameEvent curr = currActiveEvents[eventCounter];
		eventCounter ++;

		// Recurses past locked events; depth is bounded by the list length.
		if( ! MachineUnlocked(curr) ) {
			ShowNextEvent();
		} else {
			ShowPopup(curr);
		}
	}

	// if player not unlocked for this, skip
	bool MachineUnlocked(GameEvent gEvent) {
		// Any type not handled below uses this name, which has no definition, so the event counts
		// as locked.
		string levelName = "machinen"; // this arg will fail, if wrong, and return false, which is is expected when not enough level. 
		switch (gEvent.type)
		{
			case GameEvent.Type.WinningsTarget:
				levelName = "CasinoRoyale";
				break;
			case GameEvent.Type.BigWins:
				levelName = "DollaBillz";
				break;
		}
		
		LevelDefinition def = LevelManager.getLevelDefinition(levelName);
		if(null == def) {
			Debug.LogError("No LevelDef found for " + levelName + " (Events check - ask Dana)");
			return false;
		}

		// The player level must be at least the unlock level.
		if(App.Player.level < def.unlockLevel) {
			return false;
		}		
		// level check unnecessary with below check I believe
		if( ! MonoSingleton<MachineStateManager_03>.Instance || ! MonoSingleton<MachineStateManager_03>.Instance.MachineExists(levelName)) {
			return false;
		}

		return true;
	}

	void OnMachinesCreated() {
		machinesReady = true;
		StartShowingEvents();
	}
	
	void ShowPopup(GameEvent currEvent)
	{
		double secs = currEvent.timeEnd.Subtract(System.DateTime.Now).TotalSeconds;
		// Ended events show nothing, and the chain moves straight on to the next one.
		if( secs < 0.0d) {
			ShowNextEvent();
			return;
		}
		
		MonoSingleton<EventsAtlasLoader>.Instance.ChangeAtlas(currEvent.type);

		StartCoroutine(DeferredShowWindow(currEvent));
		// Set before the popup appears, so a later load in this session shows nothing.
		EventsController.shownThisSession = true;
	}

	IEnumerator DeferredShowWindow(GameEvent currEvent) {
		yield return(new WaitForSeconds(0.2f));
		ConnectionlessPopupManager.GetWindow<EventsPromoPopup>().ShowPopup(currEvent);
	}


	/// <summary>
	/// The promo popup posts this from OnDisable, so closing one popup opens the next.
	/// </summary>
	void OnEventsPromoPopupClose(Notification n)
	{
		// call next event when you close the previous popup
		ShowNextEvent();
	}

}
