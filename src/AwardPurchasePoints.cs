// Purchase points recorded with a receipt, by where the consumables came from.
public enum AwardPurchasePoints
{
	AWARD = 0
}
