// What a receipt window reports: a purchase, an award or a gift.
public enum ReceiptType
{
	NONE = 0,
	PURCHASE,
	AWARD,
	GIFT,
}
