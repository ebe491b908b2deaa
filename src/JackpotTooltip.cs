/*
 * On click, shows one of three tooltip objects, chosen by the type of the current slot machine.
 */
using UnityEngine;

public class JackpotTooltip : MonoBehaviour
{
	[SerializeField] GameObject Progressive_5X_JackpotTooltip;
	[SerializeField] GameObject Progressive_3X_JackpotTooltip;
	[SerializeField] GameObject Progressive_2X_JackpotTooltip;

	void OnClick()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;

		// Pits maps to the 2X tooltip, MeltyReels and FortunateWheel to 3X, and any other type to
		// 5X. If the chosen tooltip is unassigned, nothing is shown.
		if(machine.type == SlotMachine.MachineType.Pits)
		{
			if(Progressive_2X_JackpotTooltip != null)
				NGUITools.SetActive(Progressive_2X_JackpotTooltip, true);
		}
		else if(machine.type == SlotMachine.MachineType.MeltyReels || machine.type == SlotMachine.MachineType.FortunateWheel)
		{
			if(Progressive_3X_JackpotTooltip != null)
				NGUITools.SetActive(Progressive_3X_JackpotTooltip, true);
		}
		else if(Progressive_5X_JackpotTooltip != null)
		{
			NGUITools.SetActive(Progressive_5X_JackpotTooltip, true);
		}
	}
}
