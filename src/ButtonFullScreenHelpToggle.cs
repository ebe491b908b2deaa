/*
 * Applies a full-screen toggle, forced-on or forced-off action on click. When the auto-spin button
 * exists, clicks are ignored while auto-spin is active; if there is no FullScreenManager, the
 * click cancels auto-spin instead.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ButtonFullScreenHelpToggle : MonoBehaviour
{
	private FullScreenManager fullScreenManager;
	private UIButton button;
	[SerializeField] private mode action;

	public enum mode { toggle, forceOFF, forceON };

	private void Awake()
	{
		button = gameObject.GetComponent(typeof(UIButton)) as UIButton;
	}



	private void OnClick()	// button-param-clicked
	{
		if (ButtonAutoSpin.Instance)
		{
			if (!ButtonAutoSpin.Instance.autoSpinActive)
			{
				if (FullScreenManager.Instance)
					DoAction();
				else ButtonAutoSpin.Instance.CancelAutoSpin();
			}
		}
		else
			if (FullScreenManager.Instance)
				DoAction();
	}



	private void DoAction()
	{
		if (action == mode.toggle)
		{
			FullScreenManager.Instance.ToggleFullScreen(true);
		}
		else if (action == mode.forceON)
		{
			FullScreenManager.Instance.GoFullScreen(true, true);
		}
		else if (action == mode.forceOFF)
		{
			FullScreenManager.Instance.GoFullScreen(false, false);
		}
	}
}
