// Screen shapes the layout adapts to, from the squarest to the widest.
public enum AspectRatio
{
	RATIO_4x3,
	RATIO_3x2,
	RATIO_16x10,
	RATIO_17x10,
	RATIO_16x9
}
