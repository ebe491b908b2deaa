using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// For gameobjects that we only want to show if a particular machine type is chosen, specified through the Inspector, from the list of available machine types.
/// </summary>

public class FreeSpinUIElement : MonoBehaviour {
	[Header("Show this element if machine type(s):")] public List<SlotMachine.MachineType> machineType = new List<SlotMachine.MachineType>() {SlotMachine.MachineType.ReelsOne};

	/// <summary>
	/// Runs on every enable, so a machine type not in the list switches the object off before it
	/// shows. An empty list hides it for every machine.
	/// </summary>
	public void OnEnable () {
		if (!machineType.Contains(SlotsEngine.Instance.machine.type))
			NGUITools.SetActiveSelf(gameObject, false);
	}
}
