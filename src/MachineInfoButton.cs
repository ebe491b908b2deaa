/*
 * When clicked, makes this widget's machine the current level and shows its transition info.
 */
using UnityEngine;

public class MachineInfoButton : MachineDisplay
{
	private void OnClick()
	{
		string machineNameToCheck = string.Empty;

		machineNameToCheck = machineName;

		// An empty or unset name leaves the click with no effect.
		if (string.IsNullOrEmpty(machineNameToCheck))
		{
			return;
		}

		LevelManager.Instance.SetCurrentLevel(machineNameToCheck, false);
		MonoSingleton<TransitionUI>.Instance.ShowTransitionInfo();
	}
}
