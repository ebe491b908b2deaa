// Gives the UI root the height it lays out for in each screen layout.
using UnityEngine;

public class UISavedLayoutUIRoot : UISavedLayout
{
	public int landscapeManualHeight = 720;
	public int portraitManualHeight = 1280;

	protected override void Reposition(UISavedLayoutType layout)
	{
		UIRoot root = GetComponent<UIRoot>();
		if (root != null)
		{
			root.manualHeight = layout == UISavedLayoutType.Portrait ? portraitManualHeight : landscapeManualHeight;
		}
	}
}
