// The four card suits of the double-up game, by the number a card's suit is stored as: one bit a suit, as
// Game.DubZilch draws them (1 << the suit's index).
public enum CardSuits
{
	SPADE = 1,
	HEART = 2,
	CLOVER = 4,
	DIAMOND = 8
}
