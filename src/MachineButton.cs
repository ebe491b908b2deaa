// A machine's button in the lobby list: a tap asks the machine state manager to launch it.
using UnityEngine;

public class MachineButton : MonoBehaviour
{
	public string machineName;

	void OnClick()
	{
		if (!string.IsNullOrEmpty(machineName) && MachineStateManager_03.Instance != null)
		{
			MachineStateManager_03.Instance.ClickAMachine(machineName);
		}
	}
}
