// Where the free spin screen is: not set up, hidden, playing, or showing its results.
public enum FreeSpinStatus
{
	Off,
	Disabled,
	InProgress,
	Ended
}
