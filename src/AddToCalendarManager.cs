// Lets the player put a coming-soon machine's release in the device calendar; the button hides once the machine is out or already added.
using System;
using System.Globalization;
using UnityEngine;

public static class AddToCalendarManager
{
	private const string ADDED_KEY = "calendar_added_";

	public static bool HideCalendarButton(MachineDisplayRoot machine)
	{
		if (machine == null)
		{
			return true;
		}
		LevelDefinition level = LevelManager.getLevelDefinition(machine.MachineName);
		return level == null || !LevelManager.isMachineComingsoon(level) || PlayerPrefs.GetInt(ADDED_KEY + machine.MachineName, 0) == 1;
	}

	/// <summary>Opens a calendar entry for the release day and remembers that it was added.</summary>
	public static void ShowCalendar(MachineDisplayRoot machine)
	{
		if (HideCalendarButton(machine))
		{
			return;
		}
		LevelDefinition level = LevelManager.getLevelDefinition(machine.MachineName);
		string day = level.releaseDateTime.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
		string title = string.IsNullOrEmpty(level.displayName) ? level.levelName : level.displayName;
		Application.OpenURL("https://calendar.google.com/calendar/render?action=TEMPLATE&text=" + Uri.EscapeDataString(title) + "&dates=" + day + "/" + day);
		PlayerPrefs.SetInt(ADDED_KEY + machine.MachineName, 1);
	}
}
