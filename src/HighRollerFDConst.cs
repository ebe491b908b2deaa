/*
 * String names used with FD; the action names must match FeatureAction-marked public method names,
 * since FD registers actions by method name.
 */
using UnityEngine;

public class HighRollerFDConst
{
	public const string HIGHROLLER_JACKPOT = "HighRollerJackpot"; // used by AmbassadorManager and TriggerOpportunityLoggingSpot

	public const string type = "highRollerManager";
	public const string isHighRollerEnabled = "isHighRollerEnabled";
	public const string getHighRollerJackpot = "onGetHighRollerJackpot";
	public const string toggleHighRoller = "toggleHighRollerMode";
	public const string tryAddingSliderButton = "TryHighRollerButtonAddition";
}
