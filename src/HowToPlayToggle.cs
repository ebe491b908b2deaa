/*
 * Shows the how-to-play window from the option wheel or the paytable and remembers which one
 * opened it, so SendAction closes it the matching way.
 */
using UnityEngine;
using Wellezo.Core.Util;
public class HowToPlayToggle : MonoBehaviour
{
	public GameObject SettingsWindow;
	public GameObject HowToPlayWindow;
	
	/// <summary>
	/// Defaults to option wheel, so calling SendAction before any Send call closes the window and
	/// shows settings.
	/// </summary>
	FROM_LOCATION fromLocation = FROM_LOCATION.OPTION_WHEEL;
	
	enum FROM_LOCATION
	{
		NONE		  = 0,
		OPTION_WHEEL  = 1,
		PAYTABLE      = 2,
	}
	
	public void Toggle()
	{
		NGUITools.SetActive(HowToPlayWindow, !HowToPlayWindow.activeSelf);
	}
	
	public void TurnOnWindow()
	{
		NGUITools.SetActive(HowToPlayWindow, true);
	}
	public void TurnOffWindow()
	{
		NGUITools.SetActive(HowToPlayWindow, false);
	}
	
	/// <summary>
	/// Option wheel and any other value close the window and reshow the settings window that
	/// SendFromOptionWheel hid; paytable just flips the window's active state.
	/// </summary>
	void DetermineAction(FROM_LOCATION location)
	{
		switch(location)
		{
			case FROM_LOCATION.OPTION_WHEEL:
				TurnOffWindow();
				NGUITools.SetActive(this.SettingsWindow, true);
				break;
				
			case FROM_LOCATION.PAYTABLE:
				Toggle();
				break;
				
			default:
				TurnOffWindow();
				NGUITools.SetActive(this.SettingsWindow, true);
				break;
		}
	}
	
	public void SendFromPayTable()
	{
		fromLocation = FROM_LOCATION.PAYTABLE;
		TurnOnWindow();
	}
	
	public void SendFromOptionWheel()
	{
		fromLocation = FROM_LOCATION.OPTION_WHEEL;
		TurnOnWindow();
		NGUITools.SetActive(this.SettingsWindow, false);
	}

	public void SendAction()
	{
		DetermineAction(fromLocation);
	}
}
