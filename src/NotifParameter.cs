// Values a scheduled notification's message can fill in.
public enum NotifParameter
{
	GameName = 0,
	MachineName,
	JackpotQuantity,
	CreditsQuantity,
}
