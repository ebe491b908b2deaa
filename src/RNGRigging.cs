// Names for the spin tokens as the win-box code refers to them.
public static class RNGRigging
{
	public static class Token
	{
		public const SlotMachine.SpinType NONE = SlotMachine.SpinType.NONE;
	}
}
