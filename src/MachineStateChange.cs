// Which machine state change a display reacts to.
public enum MachineStateChange
{
	Immediate = 0,
	OnReleased,
	OnUnlocked,
}
