// How much of the screen a queued window darkens behind it.
public enum WindowDarkenType
{
	None = 0,
	Full,
	Game,
	Banner,
}
