// The special feature a Blazing symbol, payout or factory mode triggers.
public enum BlazingFeatureType
{
	NONE,
	Respin2x3x4x,
	Rewind,
	LibertyFreespins,
	ChanceNudge,
	SecondChance,
	SimpleRespin
}
