/*
 * Passes full-screen toggles to the base tween but ignores show and hide spin-control
 * notifications unless the current machine type is WealthGod.
 */
using UnityEngine;

public class ToggleSpinControls : ToggleTweenPosition
{
	public override void OnFullScreenToggle ()
	{
		base.OnFullScreenToggle ();
	}
	
	public override void OnShowSpinControls ()
	{
		if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.WealthGod)
		{
			base.OnShowSpinControls ();		
		}
	}
	
	public override void OnHideSpinControls ()
	{
		if (SlotsEngine.Instance.machine.type == SlotMachine.MachineType.WealthGod)
		{
			base.OnHideSpinControls ();	
		}
	}
}
