// The platform achievements the game unlocks (first spins, max bet...): unlocked ones are kept in PlayerPrefs; showing them lists them in the log, as this device has no achievements screen.
using System.Collections.Generic;
using UnityEngine;

public static class AchievementsManager
{
	public const string SLOTS_10_SPINS = "slots_10_spins";
	public const string SLOTS_MAX_BET = "slots_max_bet";
	private const string UNLOCKED_KEY = "achievements_unlocked";

	private static List<string> Unlocked()
	{
		return new List<string>(PlayerPrefs.GetString(UNLOCKED_KEY, string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
	}

	public static void UnlockAchievement(string achievementId)
	{
		List<string> unlocked = Unlocked();
		if (unlocked.Contains(achievementId))
		{
			return;
		}
		unlocked.Add(achievementId);
		PlayerPrefs.SetString(UNLOCKED_KEY, string.Join(",", unlocked));
		Debug.Log("Achievement unlocked: " + achievementId);
	}

	public static void DisplayAchievements()
	{
		List<string> unlocked = Unlocked();
		Debug.Log("Achievements (" + unlocked.Count + "): " + string.Join(", ", unlocked));
	}
}
