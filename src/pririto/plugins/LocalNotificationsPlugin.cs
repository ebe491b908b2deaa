using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// The device's local notifications. Each kind can be switched off (kept in PlayerPrefs); a
	/// notification posted for a kind that is on is kept as scheduled and printed, and is delivered
	/// nowhere, since there is no device here. Killing a kind drops its scheduled notifications.
	/// </summary>
	public static class LocalNotificationsPlugin
	{
		/// <summary>
		/// A notification waiting for its time.
		/// </summary>
		public class Scheduled
		{
			public NotificationType type;
			public DateTime when;
			public NotificationInterval interval;
			public string title;
			public string message;
			public Dictionary<string, object> extras;
		}

		private const string OffKeyPrefix = "notifications_off_";
		private static readonly List<Scheduled> scheduled = new List<Scheduled>();

		public static void PostNotification(NotificationType type, DateTime when, string message, Dictionary<string, object> extras)
		{
			Post(type, when, NotificationInterval.NO_INTERVAL, null, message, extras);
		}

		public static void PostNotification(NotificationType type, DateTime when, string title, string message, Dictionary<string, object> extras)
		{
			Post(type, when, NotificationInterval.NO_INTERVAL, title, message, extras);
		}

		public static void PostNotification(NotificationType type, DateTime when, NotificationInterval interval, string icon, string message, Dictionary<string, object> extras = null)
		{
			Post(type, when, interval, icon, message, extras);
		}

		/// <summary>
		/// Posts one of a series of reminders whose texts were picked at random.
		/// </summary>
		public static void PostRandomizedNotification(NotificationType type, DateTime when, string message, Dictionary<string, object> extras)
		{
			Post(type, when, NotificationInterval.NO_INTERVAL, null, message, extras);
		}

		/// <summary>
		/// Drops every scheduled notification of the kind (all of them for NOTIFICATION_TYPE_ALL).
		/// </summary>
		public static void KillNotification(NotificationType type)
		{
			scheduled.RemoveAll(s => type == NotificationType.NOTIFICATION_TYPE_ALL || s.type == type);
		}

		public static bool IsNotificationEnabled()
		{
			return IsEnabled(NotificationType.NOTIFICATION_TYPE_ALL);
		}

		/// <summary>
		/// True when notifications are on and no single kind is switched off.
		/// </summary>
		public static bool AllOn()
		{
			foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
			{
				if (!IsEnabled(type))
				{
					return false;
				}
			}
			return true;
		}

		public static void EnableNotifications()
		{
			foreach (NotificationType type in Enum.GetValues(typeof(NotificationType)))
			{
				PlayerPrefs.DeleteKey(OffKeyPrefix + type);
			}
			PlayerPrefs.Save();
		}

		public static void DisableNotifications()
		{
			PlayerPrefs.SetInt(OffKeyPrefix + NotificationType.NOTIFICATION_TYPE_ALL, 1);
			PlayerPrefs.Save();
			KillNotification(NotificationType.NOTIFICATION_TYPE_ALL);
		}

		public static void EnableNotification(NotificationType type)
		{
			PlayerPrefs.DeleteKey(OffKeyPrefix + type);
			PlayerPrefs.Save();
		}

		public static void DisableNotification(NotificationType type)
		{
			PlayerPrefs.SetInt(OffKeyPrefix + type, 1);
			PlayerPrefs.Save();
			KillNotification(type);
		}

		private static bool IsEnabled(NotificationType type)
		{
			return PlayerPrefs.GetInt(OffKeyPrefix + type, 0) == 0;
		}

		private static void Post(NotificationType type, DateTime when, NotificationInterval interval, string title, string message, Dictionary<string, object> extras)
		{
			if (!IsEnabled(NotificationType.NOTIFICATION_TYPE_ALL) || !IsEnabled(type))
			{
				return;
			}
			scheduled.Add(new Scheduled { type = type, when = when, interval = interval, title = title, message = message, extras = extras });
			Debug.Log("Local notification " + type + " at " + when.ToString("u") + (interval == NotificationInterval.NO_INTERVAL ? string.Empty : " every " + interval) + ": " + message);
		}
	}
}
