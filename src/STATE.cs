// States of the light effects.
public enum STATE
{
	IDLE = 0,
	ACTION,
	REWARD,
}
