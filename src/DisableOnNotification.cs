using UnityEngine;

/// <summary>
/// This handles common functionality for hiding UI or objects after certain game notifications are received
/// </summary>
public class DisableOnNotification : DisableOnGameState
{
	protected enum NotificationType
	{
		OnMachinesRepositioned,
		OnReelsInitialized
	}

	[SerializeField]
	private NotificationType notification;
	
	/// <summary>
	/// The observer is registered under the enum member's name, so a handler method with that exact
	/// name must exist for each member.
	/// </summary>
	protected virtual void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, notification.ToString());
	}
	
	protected virtual void OnMachinesRepositioned (Notification n)
	{
		Disable ();
	}
	
	protected virtual void OnReelsInitialized (Notification n)
	{
		Disable ();
	}
}
