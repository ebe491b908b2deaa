/*
 * Toggles a machine button's VIP badge parts for VIP states. Each update hides all parts first, so
 * other states show none.
 */
using UnityEngine;
using net.usersource.P31;

public class MachineVipBadge : MachineDisplay
{
	public GameObject playNowLabel;
	public GameObject vipLevel3Label;
	public GameObject vipTextLabel;
	public GameObject vipLockSprite;
	public GameObject vipLevelValueLabel;

	void hideAll()
	{
		playNowLabel.SetActive(false);
		vipLevel3Label.SetActive(false);
		vipTextLabel.SetActive(false);
		vipLockSprite.SetActive(false);
		vipLevelValueLabel.SetActive(false);
	}

	/// <summary>
	/// Soft updates are handled the same as full updates.
	/// </summary>
	public override void softUpdate(MachineStateManager_03.MachineButtonState state)
	{
		onUpdate(state);
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		hideAll();
		switch(state)
		{
			// Available VIP machines show the level value with the VIP text; locked ones swap the
			// value for the lock sprite.
			case (MachineStateManager_03.MachineButtonState.vipAvailable):
				vipLevelValueLabel.SetActive(true);
				vipTextLabel.SetActive(true);
				break;
			case (MachineStateManager_03.MachineButtonState.vipLocked):
				vipLockSprite.SetActive(true);
				vipTextLabel.SetActive(true);
				break;
			// Both early-access states share the play-now, level-three and VIP text labels.
			case (MachineStateManager_03.MachineButtonState.vipEarlyAccessLocked):
			case (MachineStateManager_03.MachineButtonState.vipEarlyAccessAvailable):
				playNowLabel.SetActive(true);
				vipLevel3Label.SetActive(true);
				vipTextLabel.SetActive(true);
				break;
		}
	}
}
