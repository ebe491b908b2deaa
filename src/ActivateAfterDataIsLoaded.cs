/*
 * Waits for the default notification center's "OnDataReady" notification, then activates the
 * assigned GameObject through NGUI.
 */
using UnityEngine;

public class ActivateAfterDataIsLoaded : MonoBehaviour {
	
	public GameObject enableGameObject;

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}
	
	private void OnDataReady (Notification notification)
	{
		NGUITools.SetActive(enableGameObject, true);
	}
}
