namespace pririto.plugins
{
	/// <summary>
	/// The kinds of local notification; NOTIFICATION_TYPE_ALL stands for every kind.
	/// </summary>
	public enum NotificationType
	{
		NOTIFICATION_TYPE_ALL = 0,
		GENERAL,
		BONUS_CREDITS,
		DAILY_REMINDER,
		HAPPY_HOUR,
		REBUY_BONUS,
		THE_VAULT,
		VIP_FRIDAY,
	}
}
