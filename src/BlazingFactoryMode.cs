// Names for Blazing Factory modes as the reels code checks them: the normal factory game is Ice Diamonds.
public static class BlazingFactoryMode
{
	public const BlazingFactorySlotMachine.FactoryMode NORMAL = BlazingFactorySlotMachine.FactoryMode.IceDiamonds;
}
