/*
 * Switches the left square between its unlocked and locked sprites according to the machine button
 * state.
 */
using UnityEngine;

public class MachineLeftSquare : MachineDisplay
{
	public GameObject unlockedSprite;
	public GameObject lockedSprite;

	private void hideAll()
	{
		unlockedSprite.SetActive(false);
		lockedSprite.SetActive(false);
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		// Both sprites are hidden first, so a state that matches no case below leaves neither
		// shown.
		hideAll();
		switch (state)
		{
		case MachineStateManager_03.MachineButtonState.freePreview:
		case MachineStateManager_03.MachineButtonState.vipLevelAvailable:
			unlockedSprite.SetActive(true);
			break;	
		case MachineStateManager_03.MachineButtonState.lockedCommingSoon:
		case MachineStateManager_03.MachineButtonState.lockedLevel:
		case MachineStateManager_03.MachineButtonState.lockedVipLevel:
			lockedSprite.SetActive(true);
			break;
		}
	}
}
