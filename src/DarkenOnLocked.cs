/*
 * Sets the widget color by lock state. A locked payload always gets the locked gray. Otherwise the
 * unlocked color is set only when the flag is on.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class DarkenOnLocked : MachineDisplay {

	UIWidget widget;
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

	[SerializeField]
	Color lockedColor = new Color(0.4f, 0.4f, 0.4f);

	[SerializeField]
	Color unlockedColor = new Color(1.0f, 1.0f, 1.0f);

	[SerializeField]
	[Tooltip("Sometimes we would rather have some other color-setting MachineDisplay apply color when unlocked.")]
	bool applyUnlockedColorWhenUnlocked = true;

	/// <summary>
	/// With the flag off, an unlocked machine's color is left untouched, so another color-setting
	/// display can own it.
	/// </summary>
	public override void UpdateDisplay (MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (machineInfo.LockedState.IsLocked())
		{
			Widget.color = lockedColor;
		}
		else if ((displayRoot.MachineState.LockedState.IsLocked()) && applyUnlockedColorWhenUnlocked)
		{
			if (Application.isPlaying)
			{
				Widget.color = unlockedColor;
			}
			else
			{
				Widget.color = unlockedColor;
			}
		}
		else if (applyUnlockedColorWhenUnlocked)
		{
			Widget.color = unlockedColor;
		}
	}
}
