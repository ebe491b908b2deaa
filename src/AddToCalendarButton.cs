using UnityEngine;

public class AddToCalendarButton : MachineDisplay
{
	#region propertiesADN
	MachineDisplayRoot Machine
	{
		get { return displayRoot; }
	}
	#endregion

	#region public_overridesADN
	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		ShowOrHideButton();
	}
	#endregion

	#region MonoDelegatesADN
	private void Awake()
	{
		ShowOrHideButton();
	}
	#endregion

	#region private_methodsADN
	private void OnClick()
	{
		AddToCalendarManager.ShowCalendar(Machine);
	}

	private void HideButton()
	{
		NGUITools.SetActive(gameObject, false);
	}

	private void ShowButton()
	{
		NGUITools.SetActive(gameObject, true);
	}

	private void ShowOrHideButton()
	{
		if (AddToCalendarManager.HideCalendarButton(Machine))
		{
			HideButton();
		}
		else
		{
			ShowButton();
		}
	}
	#endregion
}
