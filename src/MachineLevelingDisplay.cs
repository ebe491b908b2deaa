/*
 * Shows a machine's level, experience text and experience slider by handing the three widgets to a
 * MachineLeveling instance obtained through InstantiatorManager. DoUpdateDisplay and onUpdate both
 * go through RefreshMachineLevelDisplay, which hides the object while no instance is returned.
 * onMachineLeveling is passed with that request as its callback; it shows the object again and
 * fills the widgets, using the levelDef cached by the most recent refresh.
 */
using UnityEngine;

public class MachineLevelingDisplay : MachineDisplayUpdateSpecific
{
	public UILabel machineLevelLabel;
	public UILabel machineExpLabel;
	public UISlider machineExpSlider;
	MachineLeveling machineLevelingInstance;
	/// <summary>
	/// Set on each refresh so that onMachineLeveling can still read the level name when it is
	/// called later.
	/// </summary>
	LevelDefinition levelDef;

	public override void DoUpdateDisplay(MachineStatePayload machineInfo)
	{
		RefreshMachineLevelDisplay(machineInfo);
		base.DoUpdateDisplay(machineInfo);
	}

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		// The refresh never reads its payload, so null is enough here.
		RefreshMachineLevelDisplay(null);
	}

	void RefreshMachineLevelDisplay(MachineStatePayload machineInfo)
	{
		levelDef = LevelManager.getLevelDefinition(machineName);
		machineLevelingInstance = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;

		// With no instance yet, the display is hidden until onMachineLeveling turns it back on.
		if (machineLevelingInstance == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			// Outside play mode the widgets are left as they are.
			if( !Application.isPlaying)
				return;

			if (machineLevelingInstance && machineLevelLabel && machineExpLabel && machineExpSlider)
			{
				machineLevelingInstance.updateExperienceUIQuick(machineLevelLabel, machineExpLabel, machineExpSlider, levelDef.levelName);
			}
		}
	}

	/// <summary>
	/// Reactivates the display once the MachineLeveling instance arrives; levelDef must already be
	/// set by RefreshMachineLevelDisplay.
	/// </summary>
	void onMachineLeveling(Component comp)
	{
		if(!Application.isPlaying)
			return;

		machineLevelingInstance = comp as MachineLeveling;		
		NGUITools.SetActive(gameObject, true);		
		if (machineLevelingInstance && machineLevelLabel && machineExpLabel && machineExpSlider)
		{
			machineLevelingInstance.updateExperienceUIQuick(machineLevelLabel, machineExpLabel, machineExpSlider, levelDef.levelName);
		}
	}	
}
