// The big win collection: the best big win on each machine, kept in PlayerPrefs, against six collection levels (three stars, then three diamonds) set by the first credit pack's size.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class BigWinCollectionsManager
{
	private const string PREFS_KEY = "big_win_collection_";
	private const string MACHINES_KEY = "big_win_collection_machines";

	/// <summary>Collection levels as shares of the first credit pack.</summary>
	private static readonly decimal[] levelFactors = { 0.05m, 0.1m, 0.25m, 0.5m, 1m, 2.5m };

	/// <summary>Machine whose collection the info window and displays show.</summary>
	public static string lastMachineName = string.Empty;

	private static Dictionary<string, decimal> collected;

	/// <summary>Best big win per machine name.</summary>
	public static Dictionary<string, decimal> machineNameToCollectedNumber
	{
		get
		{
			Load();
			return collected;
		}
	}

	public static bool isReady
	{
		get { return Game.base199CreditPackSize > 0; }
	}

	private static void Load()
	{
		if (collected != null)
		{
			return;
		}
		collected = new Dictionary<string, decimal>();
		foreach (string machine in PlayerPrefs.GetString(MACHINES_KEY, string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			decimal amount;
			if (decimal.TryParse(PlayerPrefs.GetString(PREFS_KEY + machine, "0"), NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
			{
				collected[machine] = amount;
			}
		}
	}

	public static decimal getLastSavedBigWin(string machineName)
	{
		decimal amount;
		return machineNameToCollectedNumber.TryGetValue(machineName ?? string.Empty, out amount) ? amount : 0;
	}

	public static void saveWin(string machineName, decimal payout)
	{
		if (string.IsNullOrEmpty(machineName))
		{
			return;
		}
		if (!machineNameToCollectedNumber.ContainsKey(machineName))
		{
			PlayerPrefs.SetString(MACHINES_KEY, string.Join(",", new List<string>(collected.Keys) { machineName }));
		}
		collected[machineName] = payout;
		PlayerPrefs.SetString(PREFS_KEY + machineName, payout.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>Credits needed for a collection level (0 to 5) on a machine.</summary>
	public static decimal getMachineLevelAmount(string machineName, int level)
	{
		return Math.Round(Game.base199CreditPackSize * levelFactors[Mathf.Clamp(level, 0, levelFactors.Length - 1)]);
	}

	/// <summary>Highest level the amount reaches; -1 below the first.</summary>
	public static int getClosestLevelFromAmount(string machineName, decimal amount)
	{
		int level = -1;
		for (int i = 0; i < levelFactors.Length && amount >= getMachineLevelAmount(machineName, i); i++)
		{
			level = i;
		}
		return level;
	}

	public static string getPrettyNameForMachine(string machineName)
	{
		LevelDefinition level = LevelManager.getLevelDefinition(machineName);
		return level != null && !string.IsNullOrEmpty(level.displayName) ? level.displayName : machineName;
	}

	public static void showCollectionInfo(string machineName)
	{
		lastMachineName = machineName;
		ConnectionlessPopupManager.EnableWindow<BigWinCollectionInfoWindow>(128, true);
	}
}
