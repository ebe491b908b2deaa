using pririto.plugins;

/// <summary>
/// Keeps the player's local reminders planned: when the app goes to the background the daily
/// reminders and the new-machine notices are scheduled, each at most once a day.
/// </summary>
public class LocalNotificationsComponent : AppComponent
{
	public LocalNotificationsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "LocalNotificationsComponent";
	}

	public override void onApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			Schedule();
		}
	}

	private static void Schedule()
	{
		if (!LocalNotificationsPlugin.AllOn())
		{
			return;
		}
		ScheduleNotificationManager.scheduleLocalNotifications(NotificationType.DAILY_REMINDER);
		ScheduleNotificationManager.scheduleMachineNotifications();
	}
}
