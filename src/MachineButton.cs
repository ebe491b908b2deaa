// A machine's tile in the lobby takes the touch: an open machine is launched through the machine state manager;
// a locked one shows what its lock asks (the banner with the level or release date, or the VIP-locked offer); one still
// downloading its content does nothing.
using UnityEngine;

public class MachineButton : MachineDisplay
{
	public MachinePopOutBanner lockBanner;

	private MachineStateManager_03.MachineButtonState state = MachineStateManager_03.MachineButtonState.available;

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		this.state = state;
	}

	public override void softUpdate(MachineStateManager_03.MachineButtonState state)
	{
		this.state = state;
	}

	void OnClick()
	{
		MachineDisplayRoot_03 root = GetComponent<MachineDisplayRoot_03>();
		if (string.IsNullOrEmpty(machineName) || MachineStateManager_03.Instance == null || (root != null && root.Downloading))
		{
			return;
		}
		switch (state)
		{
			case MachineStateManager_03.MachineButtonState.lockedVipLevel:
			case MachineStateManager_03.MachineButtonState.vipLocked:
				VipLockedMachine.Instance.Init(machineName, transform, NGUITools.FindCameraForLayer(gameObject.layer));
				ConnectionlessPopupManager.EnableWindow<VipLockedMachine>(128, false);
				return;
			case MachineStateManager_03.MachineButtonState.lockedLevel:
			case MachineStateManager_03.MachineButtonState.lockedCommingSoon:
			case MachineStateManager_03.MachineButtonState.vipEarlyAccessLocked:
			case MachineStateManager_03.MachineButtonState.limitedTimeEventLocked:
				if (lockBanner != null)
				{
					lockBanner.OnLockedClicked();
				}
				return;
		}
		MachineStateManager_03.Instance.ClickAMachine(machineName);
	}
}
