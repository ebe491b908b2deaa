/*
 * Extends layout repositioning. For players below hideIfBelowLevel, it deactivates target when the
 * applied layout equals hideIfLayout and activates it for other layouts. At or above that level
 * the target is left alone.
 */
using UnityEngine;

public class HideForFTUXBasedOnOrientation : UISavedLayout
{
#region Variables
	public GameObject target;
    public UISavedLayoutType hideIfLayout;
	public int hideIfBelowLevel = 2;
#endregion

	protected override void Reposition(UISavedLayoutType layout)
	{
		base.Reposition(layout);
		
		if (Application.isEditor && !Application.isPlaying)
		{
			return;
		}

		if(App.Player.level < hideIfBelowLevel)
		{
			if(layout == hideIfLayout)
			{
				NGUITools.SetActive(target, false);
			}
			else
			{
				NGUITools.SetActive(target, true);
			}
		}
	}
}
