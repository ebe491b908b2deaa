/*
 * Debug aid that logs every display update it gets as an error: the root, machine name, payload
 * and condition, followed by the LevelDefinition found for that name.
 */
using UnityEngine;

public class MachineStateLogger : MachineDisplay
{
    public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
    {
	    Debug.LogError(this + " UPDATING DISPLAY. displayRoot=" + displayRoot + " - " + displayRoot.MachineName + " \n... machineInfo = " + machineInfo.ToString() + " \n... condition = " + condition);
	    LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
	    Debug.LogError(string.Format("LevelDefinition for {0}: {1}", displayRoot.MachineName, levelDef));
    }
}
