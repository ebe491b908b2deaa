// The game's list of slot machine levels: looks levels up, keeps the current one, and starts the move into a machine.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoSingleton<LevelManager>
{
	public enum MiniGame { None, Catch, Hunt, Luck, Match, Tap, Wheel, Stairway }

	/// <summary>Days after its release date during which a machine shows as new.</summary>
	public const double NEW_MACHINE_DAYS = 14;


	/// <summary>The selected level; null until one is set.</summary>
	public static LevelDefinition CurrentLevel { get; private set; }
	/// <summary>The level last played: the one current before a launch, and the machine's own once its scene is in place.</summary>
	public static LevelDefinition LastLevel { get; private set; }
	public static string previousLevelPlayed = string.Empty;

	public static string currentLevelName
	{
		get { return CurrentLevel != null ? CurrentLevel.levelName : string.Empty; }
	}

	public LevelDefinition[] levels = new LevelDefinition[0];
	public int DLC_Version = 1;
	/// <summary>Seconds between StartTransitionToLevel and the game scene load.</summary>
	public float loadLevelDelay = 1f;

	private Dictionary<string, LevelDefinition> easyMachines;
	private Dictionary<string, int> machinesToDownload;

	void Awake()
	{
		PersistentGameObject.KeepFirst(ref _Instance, this, false);
	}

	void OnLevelWasLoaded(int level)
	{
		if (CurrentLevel != null && Application.loadedLevelName.EndsWith("_Game"))
		{
			LastLevel = CurrentLevel;
		}
	}

	public IEnumerable<LevelDefinition> AllMachines
	{
		get { return levels; }
	}

	/// <summary>Levels by name, in list order.</summary>
	public Dictionary<string, LevelDefinition> EasyMachines
	{
		get
		{
			if (easyMachines == null)
			{
				easyMachines = new Dictionary<string, LevelDefinition>();
				foreach (LevelDefinition level in levels)
				{
					if (level != null && !string.IsNullOrEmpty(level.levelName) && !easyMachines.ContainsKey(level.levelName))
					{
						easyMachines.Add(level.levelName, level);
					}
				}
			}
			return easyMachines;
		}
	}

	/// <summary>Bundle name and version of each level that must be downloaded.</summary>
	public Dictionary<string, int> MachinesToDownload
	{
		get
		{
			if (machinesToDownload == null)
			{
				machinesToDownload = new Dictionary<string, int>();
				foreach (LevelDefinition level in EasyMachines.Values)
				{
					if (level.downloadOnly)
					{
						machinesToDownload[level.levelName] = level.bundleVersion;
					}
				}
			}
			return machinesToDownload;
		}
	}

	public void ClearCachedLevels()
	{
		easyMachines = null;
		machinesToDownload = null;
	}

	public bool ContainsLevel(string levelName)
	{
		return !string.IsNullOrEmpty(levelName) && EasyMachines.ContainsKey(levelName);
	}

	public LevelDefinition GetLevelDefinition(string levelName)
	{
		LevelDefinition level;
		if (string.IsNullOrEmpty(levelName) || !EasyMachines.TryGetValue(levelName, out level))
		{
			return null;
		}
		return level;
	}

	public static LevelDefinition getLevelDefinition(string levelName)
	{
		return Instance != null ? Instance.GetLevelDefinition(levelName) : null;
	}

	/// <summary>Position of the level in the list, or -1.</summary>
	public int GetLevelIndex(string levelName)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			if (levels[i] != null && levels[i].levelName == levelName)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Makes the named level current. For a launch the slot engine is switched to the level's machine
	/// and the old current level is kept as LastLevel. False when the level is unknown.
	/// </summary>
	public bool SetCurrentLevel(string levelName, bool forLaunch = false)
	{
		LevelDefinition level = GetLevelDefinition(levelName);
		if (level == null)
		{
			Debug.LogWarning("LevelManager: no level named " + levelName);
			return false;
		}

		if (forLaunch)
		{
			if (CurrentLevel != null)
			{
				LastLevel = CurrentLevel;
			}
			CurrentLevel = level;
			LoadLastLevelInEditor.SaveLastLevel(levelName);
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.SetMachine(level.machineType, level.factoryMode, (decimal)level.price);
		}
		else
		{
			CurrentLevel = level;
		}
		return true;
	}

	/// <summary>Loads the game scene for the current level after loadLevelDelay seconds.</summary>
	public void StartTransitionToLevel()
	{
		CancelInvoke("LoadGameScene");
		Invoke("LoadGameScene", loadLevelDelay);
	}

	private void LoadGameScene()
	{
		SLCWrapper.LoadLevel(SlotsApp.GamePathName + "_Game");
	}

	/// <summary>Released, and downloaded when it is a download-only machine.</summary>
	public static bool IsMachineTrulyAvailable(LevelDefinition level)
	{
		if (level == null || !level.IsAvailableRightNow)
		{
			return false;
		}
		if (level.downloadOnly)
		{
			return LoadRemoteAsset.Instance != null && LoadRemoteAsset.Instance.AssetLoaded(level.levelName, level.bundleVersion);
		}
		return true;
	}

	public static bool IsMachineTrulyAvailable(string levelName)
	{
		return IsMachineTrulyAvailable(getLevelDefinition(levelName));
	}

	public static bool isMachineNew(LevelDefinition level)
	{
		if (level == null || level.releaseDateTime == DateTime.MinValue)
		{
			return false;
		}
		double daysSinceRelease = (DateTimeCheat.GetSimulatedDateTime() - level.releaseDateTime).TotalDays;
		return daysSinceRelease >= 0 && daysSinceRelease < NEW_MACHINE_DAYS;
	}

	public static bool isMachineComingsoon(LevelDefinition level)
	{
		return level != null && level.releaseDateTime != DateTime.MinValue && level.releaseDateTime > DateTimeCheat.GetSimulatedDateTime();
	}

	private static List<string> VipLockedMachineNames()
	{
		List<string> names = new List<string>();
		if (Instance == null)
		{
			return names;
		}
		int vipLevel = DefaultHandler<VipHandler>.Instance.GetVIPLevel();
		foreach (LevelDefinition level in Instance.EasyMachines.Values)
		{
			if (level.vipReqLevel > 0 && vipLevel < level.vipReqLevel && !App.Player.Properties.VipUnlockedMachines.Contains(level.levelName))
			{
				names.Add(level.levelName);
			}
		}
		return names;
	}

	public static bool StillHaveVipLockedMachines()
	{
		return VipLockedMachineNames().Count > 0;
	}

	/// <summary>Empty when no machine is VIP locked.</summary>
	public static string GetRandomVipLockedMachineName()
	{
		List<string> names = VipLockedMachineNames();
		if (names.Count == 0)
		{
			return string.Empty;
		}
		return names[UnityEngine.Random.Range(0, names.Count)];
	}
}
