// The four card suits of the double-up game, by the number a card's suit is stored as.
public enum CardSuits
{
	SPADE,
	HEART,
	CLOVER,
	DIAMOND
}
