/*
 * Tints this widget with one color from the level definition of the machine named by the display
 * root, picking the field by the serialized theme. It runs only on the update conditions that the
 * base class lets through, and applies the color before handing on to the base class.
 */
using UnityEngine;

public class ColorMachineWidget : MachineDisplayUpdateSpecific
{
	#region editorADN
	[SerializeField]
	ColorTheme colorToUse;
	#endregion

	UIWidget widget;
	/// <summary>
	/// Looks up the UIWidget once and caches it for later calls.
	/// </summary>
	UIWidget Widget
	{
		get
		{
			if (null == widget)
			{
				widget = GetComponent<UIWidget>();
			}
			return widget;
		}
	}

	public override void DoUpdateDisplay (MachineStatePayload machineInfo)
	{
		ApplyColor();

		base.DoUpdateDisplay(machineInfo);
	}

	#region private_methodsADN
	void ApplyColor()
	{
		LevelDefinition definition = LevelManager.getLevelDefinition(displayRoot.MachineName);
		switch(colorToUse)
		{
		case ColorTheme.BackgroundColor:
			Widget.color = definition.background;
			break;
		case ColorTheme.ButtonColor:
			Widget.color = definition.buttons;
			break;
		case ColorTheme.MachineLevelColor:
			Widget.color = definition.machineLevelColor;
			break;
		case ColorTheme.ReelColor:
			Widget.color = definition.reelsBG;
			break;
		// A theme with no case here paints the widget magenta.
		default:
			Widget.color = Color.magenta;
			break;
		}
	}
	#endregion
}
