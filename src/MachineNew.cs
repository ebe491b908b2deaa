/*
 * Shows a "new" marker only for machines whose locked state is TimedRelease and that LevelManager
 * reports as new. Outside play mode, a release date within the last NEW_MACHINE_DAYS days also
 * counts as new.
 */
using UnityEngine;
using System;

public class MachineNew : MachineDisplay
{
    public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
    {
        // Hides the marker right away when TimedRelease is false; for timed releases the check
        // below decides.
        NGUITools.SetActive(gameObject, machineInfo.LockedState.TimedRelease);

        if (machineInfo.LockedState.TimedRelease)
        {
	        LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
	        if (LevelManager.isMachineNew(levelDef) || EditorTestSaysIsNew(machineInfo.LockedState))
	        {
		        NGUITools.SetActive(gameObject, true);
	        }
	        else
	        {
		        NGUITools.SetActive(gameObject, false);
	        }
        }
    }
    
    bool EditorTestSaysIsNew(MachineLockedInfo lockedState)
    {
	    // In play mode only LevelManager's answer counts.
	    if (Application.isPlaying)
	    {
		    return false;
	    }

	    DateTime parsedReleasedDate;
	    if (DateTime.TryParse(lockedState.ReleaseDate, out parsedReleasedDate))
	    {
		    // The value is negative once the release date has passed. A release 30 hours ago gives
		    // -30, which is inside the window whenever NEW_MACHINE_DAYS is at least 2. A future
		    // date gives a positive value and fails the check.
		    double releasedAgoInHours = parsedReleasedDate.Subtract(DateTimeCheat.Now).TotalHours;
		    if (releasedAgoInHours > -24*LevelManager.NEW_MACHINE_DAYS && releasedAgoInHours < 0)
		    {
			    return true;
		    }
		    return false;
	    }
	    else
	    {
		    // A release date that cannot be parsed counts as not new.
		    return false;
	    }
    }
}
