/*
 * A two-state switch made of an "on" button object and an "off" button object, only one of which
 * is active at a time. Clicking the visible button flips the state through Toggle. Toggle copies
 * the state to follower switches, posts an optional notification, calls a named method on listed
 * objects and can save the state in PlayerPrefs. Start sets the first state from the saved value,
 * from local notification settings when a PushNotifier is on the same object, or otherwise from
 * startToggled.
 */
using System;
using System.Collections;
using UnityEngine;
using pririto.plugins;

public class ToggleableButton : MonoBehaviour
{
	[SerializeField] private ButtonClickedEvent OnButton;
	[SerializeField] private ButtonClickedEvent OffButton;
	[SerializeField] private ToggleableButton[] followers;
	[SerializeField] private bool startToggled = false;
	[SerializeField] private string notificationName = string.Empty; // name of the notification posted on toggle
	[SerializeField] private GameObject[] objectsToNotify; // these objects will get an update sent to them on toggle (sendmessage)
	[SerializeField] private string functionName = string.Empty; // function to call on the objects from objectsToNotify array
	
	[SerializeField] private bool isSavedState = false; 
	[SerializeField] private string savedStateKey = string.Empty;
	
	private bool isInitialized;
	
	void Start()
	{
		// Clicking the on-state button turns the switch off and clicking the off-state button
		// turns it on, so each handler sets the opposite state.
		OnButton.ButtonClicked += this.HandleOnButtonClicked;
		OffButton.ButtonClicked += this.HandleOffButtonClicked;
		
		// A missing saved value reads as 1, so the switch starts on; any nonzero value also counts
		// as on.
		if(isSavedState && !string.IsNullOrEmpty(savedStateKey))
		{
			// previously saved integer value toggles this ui component off or on
			Toggle(!(PlayerPrefs.GetInt(savedStateKey, 1) == 0));
			isInitialized = true;

		}
		else
		{
			PushNotifier pn = GetComponent<PushNotifier>();
			if(default(PushNotifier) != pn && !isInitialized)
			{
				bool canSend = pririto.plugins.LocalNotificationsPlugin.IsNotificationEnabled();
				// The master switch shows whether all notifications are on. It uses PrivateSetOn,
				// which changes only the two buttons: no followers, notification, messages or
				// saving.
				if(pn.PushType == PushNotifier.Push.MASTER)
				{
					canSend = pririto.plugins.LocalNotificationsPlugin.AllOn();
					PrivateSetOn(canSend);
					isInitialized = true;
				}
				else
				{
					Toggle(canSend);
					isInitialized = true;
				}
			}
			// normal situation
			else if(!isInitialized)
			{
				Toggle(startToggled);
			}
		}
	}

	private void PrivateSetOn(bool isOn)
	{
		NGUITools.SetActive(OnButton.gameObject, isOn);
		NGUITools.SetActive(OffButton.gameObject, ! isOn);
	}
	
	public void Toggle(bool isOn)
	{
		NGUITools.SetActive(OnButton.gameObject, isOn);
		NGUITools.SetActive(OffButton.gameObject, ! isOn);
		
		foreach(ToggleableButton follower in followers)
		{
			// Empty follower slots are skipped.
			if(null != follower)
			{
				follower.Toggle(isOn);
			}
		}

		if(notificationName != string.Empty)
		{
			NotificationCenter.DefaultCenter.PostNotification(null, notificationName, new Hashtable() { { "state", isOn } });
		}
		
		foreach(GameObject g in objectsToNotify)
		{
			// DontRequireReceiver keeps objects that lack the method from raising an error.
			g.SendMessage(functionName, isOn, SendMessageOptions.DontRequireReceiver);
		}
		
		if(isSavedState && !string.IsNullOrEmpty(savedStateKey))
		{
			int intToSave = ((isOn)?1:0);
			
			PlayerPrefs.SetInt(savedStateKey, intToSave);
		}
	}

	private void HandleOnButtonClicked(object sender, EventArgs e)
	{
		Toggle(false);
	}

	private void HandleOffButtonClicked(object sender, EventArgs e)
	{
		Toggle(true);
	}
}
