using UnityEngine;

/// <summary>
/// For integration all you need is a script on each machine called MachineDisplayRoot that holds the name of the machine
/// (usually same as the game scene name), and holds the MachineState for that machine.
/// 
/// Each individual system/component should inherit from MachineDisplay or its subclasses, and attach itself to everything
/// in its hierarchy that needs it.
/// </summary>
public class MachineDisplayRoot : MonoBehaviour
{
	public string MachineName;
	public string MachineDisplayName;

	// this should be the single source of truth about a machine lock state
	public MachineStatePayload MachineState;

	// cache the display components, so a machine display manager can call update 
	[SerializeField] private MachineDisplay[] childDisplayComponents;
	private bool initialized = false;

	private int clickCount = 0;

	/// <summary>
	/// The editor rescans children on every access, so hierarchy edits show up; play mode uses the
	/// serialized array.
	/// </summary>
	MachineDisplay[] ChildDisplayComponents
	{
		get
		{
			if (!Application.isPlaying)
			{
				childDisplayComponents = null; //force reload in editor mode
			}

			if (childDisplayComponents == null || !initialized)
			{
				if (!Application.isPlaying)
				{
					childDisplayComponents = this.GetComponentsInChildren<MachineDisplay>(true);
					foreach (MachineDisplay child in childDisplayComponents)
					{
						child.displayRoot = this;
					}
				}

				if (Application.isPlaying)
				{
					initialized = true; //don't cache in editor mode
				}
			}

			return childDisplayComponents;
		}
	}

	public void UpdateMachineDisplays(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		foreach (MachineDisplay child in ChildDisplayComponents)
		{
			if (child)
			{
				child.UpdateDisplay(machineInfo, condition);
			}
		}

		// Stored after the children update, so during that pass MachineState still holds the
		// previous payload.
		MachineState = machineInfo; // caching changes for later updating (like when switching tabs)
		MachineDisplayName = machineInfo.machineDisplayName;
	}
	
	/// <summary>
	/// Re-runs the displays with the cached state, for example after switching tabs; it needs an
	/// earlier payload.
	/// </summary>
	public void UpdateMachineDisplays( UpdateCondition condition )
	{
		foreach (MachineDisplay child in ChildDisplayComponents)
		{
			if (child)
			{
				child.UpdateDisplay(MachineState, condition);
			}
		}
	}

	/// <summary>
	/// Locked clicks go to the displays; VIP early access below the required level opens the info
	/// window; everything else goes to MachineStateManager.
	/// </summary>
	public void DoClick()
	{
		if (MachineState == null)
		{
			D.LogClientError("Somehow " + MachineName + " (MachineName) was clicked and MachineState is null. Ignoring click, but this is bad..");
			return;
		}

		if (MachineState.LockedState == null)
		{
			D.LogClientError("Somehow " + MachineName + " (MachineName) was clicked and MachineState.LockedState is null. Ignoring click, but this is bad..");
			return;
		}

		// A temporary or VIP early unlock lets a locked machine through as if it were unlocked.
		if (MachineState.LockedState != null && MachineState.LockedState.IsLocked() && !MachineNewTemporaryUnlock.isNewTemporaryUnlocked(MachineName) && !MachineVIPEarlyUnlock.isVIPEarlyUnlocked(MachineName))
		{
			// In the editor, the sixth and later clicks on a locked machine clear its lock fields
			// so it can be opened for testing.
			if (Application.isEditor)
			{
				clickCount++;
				if (clickCount >= 6)
				{
					MachineState.LockedState.ComingSoon = false;
					MachineState.LockedState.IsExpired = false;
					MachineState.LockedState.UnlockLevel = 0;
				}
			}
			
			// The editor unlock takes effect only on the next click, since this one is still
			// handled as locked.
			UpdateMachineDisplays(UpdateCondition.OnClickedLocked);
		}
		else
		{
			if (VipHandler.Instance == null)
			{
				D.LogClientError("Somehow " + MachineName + " (MachineName) was clicked and VipHandler.Instance couldn't be found. Ignoring click, but this is bad.");
				return;
			}

			if(  MachineVIPEarlyUnlock.isVIPEarlyUnlocked(MachineName) &&
			     VipHandler.Instance.GetVIPLevel(-1) < MachineVIPEarlyUnlock.vipLevelRequired	)
			{
				LevelDefinition levelDef = LevelManager.getLevelDefinition( MachineName );
				if( levelDef == null )
				{
					D.LogClientError("Somehow " + MachineName + " (MachineName) was clicked and LevelManager couldn't find a LevelDefinition. Ignoring click.");
					return;
				}

				// The window border takes the machine's reel background color, made fully opaque.
				ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.borderColor.color = new Color(levelDef.reelsBG.r, levelDef.reelsBG.g, levelDef.reelsBG.b, 1f);
				ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.machineSprite.spriteName = MachineName;
				if( null != ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.logoSprite )
				{
                    ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.logoSprite.spriteName = MachineName + "_title";
				}
				// Selects this machine as the current level before the window opens, so its
				// actions act on this machine.
				LevelManager.Instance.SetCurrentLevel( MachineName );
				
				
				ConnectionlessPopupManager.EnableWindow<VIPEarlyAccessInfoWindow>();
			}
			else
			{
				if (MachineStateManager.Instance == null)
				{
					D.LogClientError("Somehow " + MachineName + " (MachineName) was clicked and MachineStateManager.Instance couldn't be found. Ignoring click, but this is bad..");
					return;
				}

				MachineStateManager.Instance.HandleUnlockedMachineClicked(MachineName, this);
			}
		}
	}
}
