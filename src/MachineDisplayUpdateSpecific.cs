/*
 * Passes an update on to DoUpdateDisplay only when its condition is in the configured list. An
 * empty list blocks every update.
 */
using UnityEngine;

public class MachineDisplayUpdateSpecific : MachineDisplay
{
	#region editorADN
	[SerializeField]
	UpdateCondition[] onlyConditionsToUpdate;
	#endregion

	#region public_methodsADN
	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		foreach (UpdateCondition aboutToFire in onlyConditionsToUpdate)
		{
			if (condition == aboutToFire)
			{
				DoUpdateDisplay(machineInfo);
				// Returns after the first match, so a duplicate entry runs it only once.
				return;
			}
		}
		return;
	}
	#endregion

	#region public_virtualsADN
	public virtual void DoUpdateDisplay(MachineStatePayload machineInfo)
	{

	}
	#endregion
}
