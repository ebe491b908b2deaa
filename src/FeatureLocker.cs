// Which game features the player may use: the server's feature knobs say whether a feature exists and at what player level it unlocks; callers give the level to use when the server says nothing.
using System;
using System.Collections;
using pririto.storage;

public class FeatureLocker
{
	public const string FEATURE_CLUBS = "CLUBS";

	/// <summary>Places in the game that check a feature, by the player level they ask for.</summary>
	public enum LockPoints
	{
		DOUBLE_UP_INGAME = 5,
		CLUB_LOCALTIP = 12
	}

	public enum UNLOCK_REASON { LEVEL }

	/// <summary>Checks given as an unlock level; a superuser check is out of reach unless the server sets a level.</summary>
	public enum ValidationAction
	{
		SUPERUSER = 9999
	}

	public class LockedFeature
	{
		public string name;
		public int unlockLevel;
		public bool enabled = true;
	}

	private static FeatureLocker instance;

	public static FeatureLocker Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FeatureLocker();
			}
			return instance;
		}
	}

	/// <summary>The server's feature knobs by name; null when it sent none.</summary>
	private static IDictionary Configuration()
	{
		if (App.Storage == null)
		{
			return null;
		}
		KnobsModel knobs = App.Storage.getKnobs();
		return knobs != null ? knobs.getFeatureConfiguration() as IDictionary : null;
	}

	/// <summary>A knob is either the unlock level or a dictionary with "unlock_level" and "enabled".</summary>
	public LockedFeature GetFeatureFromName(string name)
	{
		IDictionary config = Configuration();
		if (config == null || !config.Contains(name))
		{
			return null;
		}
		LockedFeature feature = new LockedFeature();
		feature.name = name;
		object knob = config[name];
		IDictionary settings = knob as IDictionary;
		if (settings != null)
		{
			JsonDictionary data = new JsonDictionary(settings);
			feature.unlockLevel = data.getInt("unlock_level", 1);
			feature.enabled = data.getBool("enabled", true);
		}
		else if (knob is bool)
		{
			feature.enabled = (bool)knob;
			feature.unlockLevel = 1;
		}
		else
		{
			feature.unlockLevel = Convert.ToInt32(knob);
		}
		return feature;
	}

	public int getFeatureLevel(string name, int defaultLevel)
	{
		LockedFeature feature = GetFeatureFromName(name);
		return feature != null ? feature.unlockLevel : defaultLevel;
	}

	/// <summary>A feature exists unless the server's knobs list it as not enabled; a knob only sets what it lists.</summary>
	public static bool FeatureExists(string name)
	{
		if (Configuration() == null)
		{
			return true;
		}
		LockedFeature feature = Instance.GetFeatureFromName(name);
		return feature == null || feature.enabled;
	}

	public static bool IsFeatureUnlocked(string name, int defaultLevel)
	{
		if (!FeatureExists(name) || App.Player == null)
		{
			return false;
		}
		return App.Player.level >= Instance.getFeatureLevel(name, defaultLevel);
	}

	public static bool IsFeatureUnlocked(string name)
	{
		return IsFeatureUnlocked(name, 1);
	}

	/// <summary>By LEVEL, the feature unlocks at the player level the server sets for it (level 1 when it sets none).</summary>
	public static bool IsFeatureUnlocked(string name, UNLOCK_REASON reason)
	{
		return reason == UNLOCK_REASON.LEVEL && IsFeatureUnlocked(name, 1);
	}

	public static bool IsFeatureUnlocked(string name, LockPoints lockPoint)
	{
		return IsFeatureUnlocked(name, (int)lockPoint);
	}
}
