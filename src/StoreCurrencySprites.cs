// Currency art a game's store shows.
public enum StoreCurrencySprites
{
	Credits = 0,
	Coins,
	Chips,
	GoldChips,
	Cash,
}
