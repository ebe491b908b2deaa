/*
 * Sets this object to `activeWhenEventActive` whenever the event UI is enabled. The notification
 * data is ignored.
 */
using UnityEngine;

public class ToggleBasedOnGameEvent : MonoBehaviour
{
	[SerializeField] bool activeWhenEventActive;

	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnGameEventUIEnabled");
	}
	
	void OnGameEventUIEnabled (Notification n)
	{
		NGUITools.SetActive(gameObject, activeWhenEventActive);
	}
}
