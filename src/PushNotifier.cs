/*
 * Turns local notifications on or off for the configured PushType. It uses the plugin's global
 * enable and disable calls when PushType is NOTIFICATION_TYPE_ALL, and the per-type calls
 * otherwise.
 */
using UnityEngine;
using pririto.plugins;

public class PushNotifier : MonoBehaviour
{
    [SerializeField]
    public NotificationType PushType;

    /// <summary>
    /// MASTER is shorthand for NOTIFICATION_TYPE_ALL, the value that selects the global calls.
    /// </summary>
    public static class Push { public const NotificationType MASTER = NotificationType.NOTIFICATION_TYPE_ALL; }

    public void NotifyOn() {
        if (PushType == NotificationType.NOTIFICATION_TYPE_ALL)
        {
            LocalNotificationsPlugin.EnableNotifications();
        }
        else
        {
            LocalNotificationsPlugin.EnableNotification(PushType);
        }
    }

    public void NotifyOff() {
        if (PushType == NotificationType.NOTIFICATION_TYPE_ALL)
        {
            LocalNotificationsPlugin.DisableNotifications();
        }
        else
        {
            LocalNotificationsPlugin.DisableNotification(PushType);
        }
    }
}
