/*
 * On click, fixes the screen orientation. From the portrait layout it switches to LandscapeLeft
 * and the landscape layout; in landscape it keeps whichever side is current. Assigning a fixed
 * Screen.orientation stops auto-rotation, and nothing happens unless UISavedLayoutsManager exists.
 */
using UnityEngine;

public class LockScreenOrientationButton : MonoBehaviour
{
	[SerializeField]
	private bool unlockInstead = false;
	private static ScreenOrientation previousOrientation;
	
	static LockScreenOrientationButton()
	{
	}
	
	void OnClick()
	{
        if (null == UISavedLayoutsManager.Instance)
        {
            return;
        }

		// previousOrientation is static, so the last saved orientation is shared by every instance
		// of this button.
		previousOrientation = Screen.orientation;
		if(unlockInstead)
		{
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
        else if (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            UISavedLayoutsManager.Instance.ToggleLayouts(UISavedLayoutType.Landscape);

        }
        else if (Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		else if(Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
	}
}
