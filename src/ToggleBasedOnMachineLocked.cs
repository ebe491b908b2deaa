/*
 * Shows or hides the object from the machine's locked state, applying rules in order. For a VIP
 * early unlock it shows the object to players below the required VIP level if asked, or else can
 * hide it. Next come hiding for temporary unlocks and showing for machines with neither unlock.
 * Last, the plain lock state decides, and with inverse set it shows unlocked machines and hides
 * locked ones.
 */
using UnityEngine;

public class ToggleBasedOnMachineLocked : MachineDisplay
{
	public bool showIfNeitherVipOrTemporary = false;
	public bool showIfBelowVIPLevelAndEearlyAccess = false;
	public bool inverse = true;
	public bool hideIfVIPEarlyAccess = true;
	public bool hideIfTemporarilyUnlocked = true;

    public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
    {
		if (machineInfo.LockedState.VipEarlyUnlocked)
		{
			// This check comes first, so it wins over hideIfVIPEarlyAccess.
			if(  showIfBelowVIPLevelAndEearlyAccess && VipHandler.Instance.GetVIPLevel(-1) < MachineVIPEarlyUnlock.vipLevelRequired)
			{
				NGUITools.SetActive(gameObject, true);
				return;
			}
			
			if(hideIfVIPEarlyAccess)
			{
				NGUITools.SetActive(gameObject, false);
				return;
			}
		}
		
		// Applies whether or not the VIP rules above matched, as long as they did not return.
		if(hideIfTemporarilyUnlocked && machineInfo.LockedState.NewTemporaryUnlocked)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		if(showIfNeitherVipOrTemporary && !machineInfo.LockedState.VipEarlyUnlocked && !machineInfo.LockedState.NewTemporaryUnlocked)
		{
			NGUITools.SetActive(gameObject, true);
			return;
		}
		
		// Final case: with inverse true, a locked machine is hidden and an unlocked one is shown.
		bool isMachineLocked = machineInfo.LockedState.IsLocked();
		NGUITools.SetActive(gameObject, inverse ? !isMachineLocked : isMachineLocked);
    }
}
