/// <summary>
/// Reuses BlazingFactoryFreeSpinEffect unchanged under its own type name.
/// </summary>
public class IceDiamondFreeSpinEffect : BlazingFactoryFreeSpinEffect {}
