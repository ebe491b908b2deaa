// The factory machine's modes by what they play: SLOTS is the factory's plain slots game, the mode
// that is not laid out as a tower.
public static class SlotsFactory
{
	public static class Mode
	{
		public const BlazingFactorySlotMachine.FactoryMode SLOTS = BlazingFactorySlotMachine.FactoryMode.Regular;
	}
}
