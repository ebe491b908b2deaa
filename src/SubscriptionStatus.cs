// State of the player's subscription; stored as an int (a record without one is subscribed).
public enum SubscriptionStatus
{
	Never_Subscribed = 0,
	User_Subscribed = 1,
	User_Cancelled = 2,
}
