using UnityEngine;

/// <summary>
/// Shows the object only for a released, download-only machine that is not yet downloaded, and
/// hides it otherwise. Turning on invert swaps the two cases.
/// </summary>
public class MachineDownloading : MachineDisplay
{
	#region editorADN
	[SerializeField]
	bool invert;
	#endregion

	#region public_overridesADN
	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if ((!machineInfo.LockedState.ComingSoon) && (machineInfo.LockedState.DownloadOnly && (false == machineInfo.LockedState.Downloaded)))
		{
			if (invert)
			{
				NGUITools.SetActive(gameObject, false);
			}
			else
			{
				NGUITools.SetActive(gameObject, true);
			}
		}
		else
		{
			if (invert)
			{
				NGUITools.SetActive(gameObject, true);
			}
			else
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
	#endregion
}
