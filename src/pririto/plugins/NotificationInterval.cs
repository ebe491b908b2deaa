namespace pririto.plugins
{
	/// <summary>
	/// How often a local notification repeats.
	/// </summary>
	public enum NotificationInterval
	{
		NO_INTERVAL = 0,
		DAILY,
		WEEKLY,
	}
}
