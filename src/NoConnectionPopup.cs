/**
 * NoConnectionPopup
 *
 * A reusable class to show when there's no connection to perform a certain action. Press the Try Again
 * button to retry your action or the close button to cancel what you were trying to do.
 *
 * OnCloseEvent and OnTryAgainEvent are both notification events that contain the origin of this popup in
 * it's hashtable instance as a string so you know what to try opening again.
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Names for places that open the popup. The origin property itself is a plain string, so a
/// caller's value must match what its listener checks.
/// </summary>
public enum ConnectionPopupOrigin
{
	ClubButton,
	CountryMapButton,
	ProfileVisit,
	TopPlayers
}

public class NoConnectionPopup : MonoBehaviour 
{

	public GameObject CloseButton;
	public GameObject TryAgainButton;

	public UILabel DescriptionLabel;

	/// <summary>
	/// These values are stored under the "event" key of the posted notification, to tell closing
	/// apart from retrying.
	/// </summary>
	public const int OnCloseEvent = 0;
	public const int OnTryAgainEvent = 1;
	public enum ClickAction { Ok = OnCloseEvent, Yes = OnTryAgainEvent }
	public const string OnNoConnectionPopupEvent = "OnNoConnectionPopupEvent";


	public string origin 
	{
		get;
		set;
	}
	
	public string localizedMessage
	{
		get;
		set;
	}

	/// <summary>
	/// Opens the popup window and records the origin and the optional message. A null message makes
	/// OnEnable pick a default text, while an empty string is shown as it is.
	/// </summary>
	public static void ShowPopup(string origin = "", string localizedMessage = null)
	{
		NoConnectionPopup noConnPopUp = ConnectionlessPopupManager.EnableWindow <NoConnectionPopup>(128, true);
		noConnPopUp.origin = origin;
		noConnPopUp.localizedMessage = localizedMessage;
		noConnPopUp.OnEnable();
	}

	void Awake()
	{
		UIEventListener.Get(CloseButton).onClick += OnCloseButton;
		UIEventListener.Get(TryAgainButton).onClick += OnTryAgain;
	}


	void OnEnable () 
	{
		if(localizedMessage != null)
		{
			DescriptionLabel.text = localizedMessage;
		}
		else
		{
			// The default text depends only on whether the loaded level is named exactly
			// ClubsScene.
			DescriptionLabel.text = Application.loadedLevelName == "ClubsScene" ? Localization.Localize("requires_internet", "The Clubs Feature requires\nan internet connection.", false) : Localization.Localize("player_profile_internet", "Player Profile requires\nan internet connection.", false);
			
		}		
	}
	
	public void OnTryAgain(GameObject sender)
	{
		// Posting waits 0.2 seconds through Invoke, which calls the method by its name.
		Invoke("SendNotificationTryAgain", 0.2f);
	}

	public void OnCloseButton(GameObject sender)
	{
		Invoke("SendNotificationClose", 0.2f);
	}

	private void SendNotificationTryAgain()
	{
		// Listeners receive the origin, which is empty when none was set, together with the event
		// code in the hashtable.
		Hashtable args = new Hashtable();
		args.Add("origin", origin != null ? origin : string.Empty );
		args.Add("event", OnTryAgainEvent);
		NotificationCenter.DefaultCenter.PostNotification(this, OnNoConnectionPopupEvent, args);
	}

	private void SendNotificationClose()
	{
		Hashtable args = new Hashtable();
		args.Add("origin", origin != null ? origin : string.Empty );
		args.Add("event", OnCloseEvent);
		NotificationCenter.DefaultCenter.PostNotification(this, OnNoConnectionPopupEvent, args);
	}
}
