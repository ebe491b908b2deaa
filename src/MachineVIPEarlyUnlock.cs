/*
 * Tracks which coming-soon machines get VIP early access, using a static name-to-release-date
 * dictionary that isVIPEarlyUnlocked reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MachineVIPEarlyUnlock : MachineDisplay
{
	public static double vipEarlyAccessTime = 14; // in days
	public static int vipLevelRequired = 3;
	public static Dictionary<string, DateTime> vipEarlyUnlocked = new Dictionary<string, DateTime>();
	public UILabel vipLevelRequirementLabel;
	public UILabel releaseDateLabel;
	private bool thisMachineChecked = false;//used during the update loop to prevent recalculation each frame.

	private void Awake()
	{
		// For quick_hit_riches_game the requirement label is left untouched.
		if((int)GlobalGameNames.currentGame == (int)GlobalGameNames.GameNames.quick_hit_riches_game)
			return;

		vipLevelRequirementLabel.text = vipLevelRequired.ToString();
	}

	public static void UpdateLockedData(string MachineName, bool comingSoon, string releaseDate)
	{
		if(GlobalGameNames.currentGame == GlobalGameNames.GameNames.quick_hit_riches_game)
			return;

		// Example: if today is the 10th, a release on the 20th is 10 days away, which is at most
		// 14, so it is added. A release 20 days away removes the entry. An already-past date gives
		// a negative count and is added.
		if (comingSoon && !string.IsNullOrEmpty(releaseDate))
		{
			DateTime releaseDateTime = DateTime.Parse(releaseDate);
			TimeSpan timeToRelease = releaseDateTime.Date.Subtract(DateTimeCheat.GetSimulatedUTCDateTime().Date);
			if (timeToRelease.Days <= vipEarlyAccessTime)
			{
				// An existing entry keeps its first stored release date.
				if (!vipEarlyUnlocked.ContainsKey(MachineName))
				{
					vipEarlyUnlocked.Add(MachineName, releaseDateTime);

				}
			}
			else
			{
				RemoveVIPEarlyAccess(MachineName);
			}
		}
		else
		{
			RemoveVIPEarlyAccess(MachineName);
		}
	}

	private static void RemoveVIPEarlyAccess(string MachineName)
	{
		if (vipEarlyUnlocked.ContainsKey(MachineName))
		{
			vipEarlyUnlocked.Remove(MachineName);
		}
	}

	public static bool isVIPEarlyUnlocked(string machineName)
	{
		if (vipEarlyUnlocked.ContainsKey(machineName))
		{
			return true;
		}
		return false;
	}

}
