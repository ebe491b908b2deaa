/*
 * Base class for machine button widgets; every hook is empty by default, and subclasses override
 * the ones they need.
 */
using UnityEngine;

public abstract class MachineDisplay : MonoBehaviour
{
	public string machineName;
	public MachineDisplayRoot displayRoot;

	public virtual void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
	}

	public virtual void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
	}

	public virtual void softUpdate(MachineStateManager_03.MachineButtonState state)
	{
	}
}
