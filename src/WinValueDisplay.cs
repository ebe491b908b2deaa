/*
 * Routes win amounts or free text to one of two LastWinLabel fields chosen by E_LABEL_TYPE.
 * PRIMARY goes to mainWinLabel and SECONDARY goes to incrementWinLabel.
 */
using UnityEngine;

/// <summary>
/// This class is the central location where we will manage win value labels. We will track the credits
/// that need to display on these labels, as well as determining when it is time to display those stats.
/// </summary>
public class WinValueDisplay : MonoSingleton<WinValueDisplay> {

	public enum E_LABEL_TYPE
	{
		PRIMARY,
		SECONDARY
	}

	/******************
	 * INSPECTOR VARS
	 ******************/

	[SerializeField] private LastWinLabel mainWinLabel;
	[SerializeField] private LastWinLabel incrementWinLabel;
	
	/******************
	 * PUBLIC METHODS
	 ******************/

	public void UpdateWinLabel(E_LABEL_TYPE labelType, decimal val, string prefix = "", string suffix = "")
	{
		// Prefix and suffix default to empty strings and are passed to the label unchanged.
		LastWinLabel labelRef = GetAppropriateLabel(labelType);
		labelRef.UpdateLastWin(val, prefix, suffix);
	}

	public void UpdateWinLabelText(E_LABEL_TYPE labelType, string text, Color color)
	{
		LastWinLabel labelRef = GetAppropriateLabel(labelType);
		labelRef.UpdateLastWinText(text, color);
	}

	/******************
	 * PRIVATE METHODS
	 ******************/

	private LastWinLabel GetAppropriateLabel(E_LABEL_TYPE labelType)
	{
		switch (labelType)
		{
		case E_LABEL_TYPE.PRIMARY :
			return mainWinLabel;

		case E_LABEL_TYPE.SECONDARY :
			return incrementWinLabel;
		}
		// Any value outside the two enum members, such as a cast integer, falls back to the main
		// label.
		return mainWinLabel;
	}
}
