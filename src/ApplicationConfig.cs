using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The per-game application settings asset: which game this is, its scenes and data folder, how
/// bonuses are collected, its service keys and support addresses.
/// </summary>
public class ApplicationConfig : ScriptableObject
{
	public enum BonusCollectType
	{
		Taps = 0,
		Login = 1,
		BonusWheel = 2,
	}

	/// <summary>
	/// A named service key.
	/// </summary>
	[Serializable]
	public class KeyEntry
	{
		public string key;
		public string value;
	}

	/// <summary>
	/// What a store platform knows the app as.
	/// </summary>
	[Serializable]
	public class PlatformInfo
	{
		public string appName;
		public string bundleId;
	}

	/// <summary>
	/// The GlobalGameNames.GameNames member name of the game.
	/// </summary>
	public string gameName;
	public string gamePathName;
	public UmbrellaGames.GameNames umbrellaGame = UmbrellaGames.GameNames.NONE;
	public BonusCollectType bonusCollectType;

	/// <summary>
	/// The game's folder under Resources/data.
	/// </summary>
	public string ResourcesDataPath;

	/// <summary>
	/// The lobby scene first, then the game scene.
	/// </summary>
	public string[] EnabledScenes = new string[0];

	public PlatformInfo Free_Android = new PlatformInfo();
	public string amplitudeApiKey;
	public List<KeyEntry> keys = new List<KeyEntry>();

	public string supportEmail;
	public string vipSupportEmail;

	/// <summary>
	/// Players who spent at least this much (in whole currency units) are sent to VIP support.
	/// </summary>
	public int vipSupportThreshold = 100;

	/// <summary>
	/// The service key of the name, or an empty string when the game has none.
	/// </summary>
	public string Key(string name)
	{
		foreach (KeyEntry entry in keys)
		{
			if (entry.key == name)
			{
				return entry.value ?? string.Empty;
			}
		}
		return string.Empty;
	}

	public string GetSupportEmail(int totalPurchase)
	{
		if (totalPurchase >= vipSupportThreshold && !string.IsNullOrEmpty(vipSupportEmail))
		{
			return vipSupportEmail;
		}
		return supportEmail;
	}

	/// <summary>
	/// The game server's address, from the setting the server client uses.
	/// </summary>
	public string GetServerURL()
	{
		return ApiRequester.ServerUrl();
	}
}
