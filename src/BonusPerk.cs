// Free bonus perks granted at player levels: the first at level FIRST_LEVEL, then one every INTERVAL levels; the last granted level is kept in PlayerPrefs.
using System;
using UnityEngine;

public static class BonusPerk
{
	public const int FIRST_LEVEL = 5;
	public const int INTERVAL = 10;
	private const string LAST_GRANTED_KEY = "bonus_perk_last_granted";

	/// <summary>Raised with the new next perk level after a perk is granted.</summary>
	public static event Action<int> OnNextBonusPerkLevelChanged;

	/// <summary>The level of the next perk not yet granted.</summary>
	public static int GetNextBonusPerkLevel()
	{
		int lastGranted = PlayerPrefs.GetInt(LAST_GRANTED_KEY, 0);
		if (lastGranted < FIRST_LEVEL)
		{
			return FIRST_LEVEL;
		}
		return FIRST_LEVEL + ((lastGranted - FIRST_LEVEL) / INTERVAL + 1) * INTERVAL;
	}

	/// <summary>Marks the pending perk as granted.</summary>
	public static void ConfirmGranted()
	{
		PlayerPrefs.SetInt(LAST_GRANTED_KEY, GetNextBonusPerkLevel());
		PlayerPrefs.Save();
		if (OnNextBonusPerkLevelChanged != null)
		{
			OnNextBonusPerkLevelChanged(GetNextBonusPerkLevel());
		}
	}
}
