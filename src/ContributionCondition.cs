// Why the player earned club points.
public enum ContributionCondition
{
	SESSION,
	BIG_WIN,
	LEVEL_UP,
	BONUS_COLLECT,
	PURCHASE_PACKAGE
}
