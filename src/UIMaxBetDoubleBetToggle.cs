using UnityEngine;

/// <summary>
/// Toggle whether the button says max bet or double bet, and whether it performs max bet or double bet
/// </summary>
public class UIMaxBetDoubleBetToggle : MonoBehaviour
{
	public UIButtonMessage buttonMessage;
	public UILocalize labelLocalization;
	
	public string maxBetMessage = "OnMaxBetPress";
	public string doubleBetMessage = "OnDoubleBetPress";
	
	public string maxBetKey = "max_bet";
	public string doubleBetKey = "DOUBLE_BET";

	private void Start()
	{
		// The mode is chosen once at start; a later change in high roller state is not reflected.
		ToggleBetButton();
	}
	
	private void ToggleBetButton()
	{
		// Asks HighRollerManager whether high roller is enabled, defaulting to false, and picks
		// double bet if so.
		if (FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false, new object[0]))
		{
			buttonMessage.functionName = doubleBetMessage;
			
			labelLocalization.key = doubleBetKey;
			labelLocalization.Localize();
		}
		else
		{
			buttonMessage.functionName = maxBetMessage;
			
			labelLocalization.key = maxBetKey;
			labelLocalization.Localize();
		}
	}
}
