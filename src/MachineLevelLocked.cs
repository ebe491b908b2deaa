/*
 * Shows the player level that unlocks the machine. The vipLocked state gets a fixed "3"; other
 * states read the level definition and leave the label unchanged if none exists.
 */
using UnityEngine;

public class MachineLevelLocked : MachineDisplay
{
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private GameObject[] hideIfComingSoonAndNotLevelLocked;

	private bool wasLevelLocked;

	[SerializeField]
	private float unlockTimeBeforeDisable = 1.0f;

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		if (state == MachineStateManager_03.MachineButtonState.vipLocked)
		{
			levelLabel.text = "3";
		}
		else
		{
			LevelDefinition lDef = LevelManager.getLevelDefinition(machineName);

			if (lDef)
			{
				levelLabel.text = lDef.unlockLevel.ToString();
			}
		}
	}

	private void Disable()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
