// Keeps the current screen layout (landscape or portrait) and raises "RaiseLayoutChanged" on its
// object when it changes, so every UISavedLayout repositions itself.
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

public class UISavedLayoutsManager : MonoSingleton<UISavedLayoutsManager>
{
	// The layout names as some callers spell them.
	public static class UIMasterLayoutList
	{
		public const UISavedLayoutType LANDSCAPE = UISavedLayoutType.Landscape;
	}

	public static UISavedLayoutType currentLayoutType = UISavedLayoutType.Landscape;

	void Awake()
	{
		_Instance = this;
		currentLayoutType = Screen.height > Screen.width ? UISavedLayoutType.Portrait : UISavedLayoutType.Landscape;
	}

	public void SetLayout(UISavedLayoutType layout)
	{
		if (currentLayoutType == layout)
		{
			return;
		}
		ToggleLayouts(layout);
	}

	public void ToggleLayouts(UISavedLayoutType layout)
	{
		currentLayoutType = layout;
		gameObject.DispatchEvent("RaiseLayoutChanged");
	}
}
