/*
 * Calls Execute either on every filtered update or once on a true-to-false change of the watched
 * state. For example, OnReleased fires when ComingSoon was true and turns false.
 */
using UnityEngine;

public class MachineDisplayStateChangeSpecific : MachineDisplayUpdateSpecific
{
	[SerializeField]
	MachineStateChange stateChangeToCareAbout;
	/// <summary>
	/// Starts false, so the first update can never fire a transition.
	/// </summary>
	bool previousState = false;

	public override void DoUpdateDisplay (MachineStatePayload machineInfo)
	{
		base.DoUpdateDisplay(machineInfo);
		if (MachineStateChange.Immediate == stateChangeToCareAbout)
		{
			Execute(machineInfo);
		}
		else
		{
			bool stateValue = GetCaredAboutState(machineInfo);
			if (previousState && !stateValue)
			{
				Execute(machineInfo);
			}
			previousState = stateValue;
		}
	}

	bool GetCaredAboutState(MachineStatePayload machineInfo)
	{
		switch (stateChangeToCareAbout)
		{
			case MachineStateChange.OnReleased:
				return machineInfo.LockedState.ComingSoon;
			case MachineStateChange.OnUnlocked:
				// Becomes false once the player's level reaches UnlockLevel.
				return (machineInfo.LockedState.UnlockLevel > App.Player.level);
			default:
			return true;
		}
	}

	/// <summary>
	/// Does nothing here; subclasses override it.
	/// </summary>
	public virtual void Execute(MachineStatePayload machineInfo)
	{

	}
}
