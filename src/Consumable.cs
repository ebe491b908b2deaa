// What a purchase, award or store tab deals in. Parsed from award kinds and tab names by member name.
public enum Consumable
{
	credits,
	COINS,
	keys,
	powerups,
	eggs,
	special,
	special_ticket_01,
	special_ticket_02,
	sale,
	subscription
}
