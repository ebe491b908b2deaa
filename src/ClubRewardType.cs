// Which club bonus the player collects.
public enum ClubRewardType
{
	WELCOME
}
