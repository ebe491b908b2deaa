// Free bonus perks granted at player levels: the first at level FIRST_LEVEL, then one every INTERVAL levels; the player's level at the last grant is kept in PlayerPrefs.
using System;
using UnityEngine;

public static class BonusPerk
{
	public const int FIRST_LEVEL = 5;
	public const int INTERVAL = 10;
	private const string LAST_GRANTED_KEY = "bonus_perk_last_granted";

	/// <summary>Raised with the new next perk level after a perk is granted.</summary>
	public static event Action<int> OnNextBonusPerkLevelChanged;

	/// <summary>The level of the next perk: one above both the player's level and the last grant.</summary>
	public static int GetNextBonusPerkLevel()
	{
		int lastGranted = Math.Max(PlayerPrefs.GetInt(LAST_GRANTED_KEY, 0), App.Player.level);
		if (lastGranted < FIRST_LEVEL)
		{
			return FIRST_LEVEL;
		}
		return FIRST_LEVEL + ((lastGranted - FIRST_LEVEL) / INTERVAL + 1) * INTERVAL;
	}

	/// <summary>Marks the perks up to the player's level as granted.</summary>
	public static void ConfirmGranted()
	{
		PlayerPrefs.SetInt(LAST_GRANTED_KEY, App.Player.level);
		PlayerPrefs.Save();
		if (OnNextBonusPerkLevelChanged != null)
		{
			OnNextBonusPerkLevelChanged(GetNextBonusPerkLevel());
		}
	}
}
