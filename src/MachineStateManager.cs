// Launches machines from their lobby displays: a click on an unlocked machine remembers the display
// (transitions start from it) and, unless a level is already loading, loads that machine's level.
using System.Collections;
using UnityEngine;

public class MachineStateManager : MonoSingleton<MachineStateManager>
{
	private bool levelIsLoading;

	// The display of the machine clicked last.
	public MachineDisplayRoot ClickedDisplay { get; private set; }

	void OnLevelWasLoaded(int level)
	{
		levelIsLoading = false;
	}

	public void HandleUnlockedMachineClicked(string machineName, MachineDisplayRoot display)
	{
		if (levelIsLoading || LevelManager.getLevelDefinition(machineName) == null)
		{
			return;
		}
		ClickedDisplay = display;
		StartCoroutine(LaunchLevel(machineName));
	}

	private IEnumerator LaunchLevel(string machineName)
	{
		yield return null;
		if (!LevelManager.Instance.SetCurrentLevel(machineName, true))
		{
			yield break;
		}
		levelIsLoading = true;
		LevelManager.Instance.StartTransitionToLevel();
		NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon");
	}
}
