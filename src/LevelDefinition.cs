// One slot machine level as the game defines it: name, math type, unlock rules, release date, look and sounds.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// An asset per machine; LevelManager finds it by levelName and reads its machine settings when the
/// level is launched.
/// </summary>
public class LevelDefinition : ScriptableObject
{
	/// <summary>
	/// Pairs a reel symbol code with the color GetSpecialSymbolColor returns for it.
	/// </summary>
	[Serializable]
	public class SpecialSymbolColor
	{
		public string symbol;
		public Color color;
	}

	/// <summary>
	/// levelName is the key in LevelManager.EasyMachines; when two levels share a name, only the
	/// first in the list is kept.
	/// </summary>
	[Header("Identity")]
	public string levelName;
	public string displayName;
	/// <summary>
	/// machineType, factoryMode and price are passed to SlotsEngine.SetMachine when the level is
	/// launched.
	/// </summary>
	public SlotMachine.MachineType machineType;
	public BlazingFactorySlotMachine.FactoryMode factoryMode;
	public LevelManager.MiniGame miniGame;
	public bool progressiveJackPot;
	public int jackpotSeed = 1234567;
	public bool hasPowerSpins;
	public bool isGameEvent;
	public GameEvent.Type gameEventType;

	[Header("Unlocking")]
	public int unlockLevel;
	/// <summary>
	/// Above 0, LevelManager counts the machine as VIP locked while the player's VIP level is lower
	/// and the machine is not in the VIP-unlocked list.
	/// </summary>
	public int vipReqLevel;
	/// <summary>Credits per bet unit on this machine; the bet ladder is scaled by it.</summary>
	public float price = 1f;
	/// <summary>Shown to the player as is; empty means released.</summary>
	public string releaseDate = string.Empty;
	/// <summary>
	/// A download-only level counts as truly available only once LoadRemoteAsset reports its bundle
	/// loaded at bundleVersion.
	/// </summary>
	public bool downloadOnly;
	public int bundleVersion;

	[Header("Look")]
	public Texture gameLogo;
	public UIAtlas symbolsAtlas;
	public string backgroundSetName;
	public GameObject backgroundTilePrefab;
	public GameObject customBackgroundPrefab;
	public Color background = Color.white;
	public Color buttons = Color.white;
	public Color reelsBG = Color.white;
	public Color machineLevelColor = Color.white;
	public List<SpecialSymbolColor> specialSymbolColors = new List<SpecialSymbolColor>();
	public bool useSpecialSymbolFX = true;
	public bool useSymbolRankFrames;
	public bool abbreviatedMetricColors;

	[Header("Reels")]
	public ReelsManager.SpinStyle spinStyle = ReelsManager.SpinStyle.Staggered;
	public float symbolScale = 1f;
	public float symbolSpacing = 160f;
	public float symbolWidth = 160f;
	public float symbolHeight = 160f;
	public float gridColumnWidth = 170f;
	public float reelColumnBGWidth = 170f;
	public float reelColumnBGHeight = 480f;
	public float spinLongerTime = 1.5f;
	public float stopDelay = 0.2f;
	public bool useMotionBlur = true;
	public int motionBlurSymbolsCount = 12;
	public float motionBlurRadius = 300f;
	public float motionBlurWidth = 1f;
	public float motionBlurHeight = 1f;

	[Header("Wins")]
	public LinesManager.WINLINE_STYLE normalSpinsWinStyle;
	public LinesManager.WINLINE_STYLE freeSpinsWinStyle;
	public float highlightBurstScale = 1.2f;
	public float winBoxWidthScale = 1f;
	public float winBoxHeightScale = 1f;
	public Vector3 textLocalPos;
	public EasyFontTextMesh.TEXT_COLOR_STYLE fillColorStyle;
	public Color textColor = Color.white;
	public Color textColorBottom = Color.white;
	public Color textOutlineColor = Color.black;

	[Header("Effects and sounds")]
	public MachineSoundSet soundSet;
	public MeltyReelSymbolEffects meltyReelSymbolEffect;
	public BlackholeMeteor beesMeteorEffect;
	public GameObject beesBlackHoleEffect;

	/// <summary>DateTime.MinValue when no release date is set.</summary>
	public DateTime releaseDateTime
	{
		get
		{
			DateTime date;
			// Parsed with the invariant culture and read as local time; text that does not parse
			// is treated the same as no date.
			if (string.IsNullOrEmpty(releaseDate) || !DateTime.TryParse(releaseDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date))
			{
				// DateTime.MinValue marks "no date", so the machine counts as released and is
				// never shown as new or coming soon.
				return DateTime.MinValue;
			}
			return date;
		}
	}

	/// <summary>Released by the (possibly simulated) clock.</summary>
	public bool IsAvailableRightNow
	{
		// Compared with the simulated clock, so moving that clock forward can release a machine.
		get { return releaseDateTime == DateTime.MinValue || releaseDateTime <= DateTimeCheat.GetSimulatedDateTime(); }
	}

	public Color GetSpecialSymbolColor(string symbol, Color defaultColor)
	{
		foreach (SpecialSymbolColor entry in specialSymbolColors)
		{
			// Null entries are skipped and the first match wins, so a later entry for the same
			// symbol is never used.
			if (entry != null && entry.symbol == symbol)
			{
				return entry.color;
			}
		}
		return defaultColor;
	}

	public LinesManager.WINLINE_STYLE GetWinLineStyleFromSpinType(SlotMachine.SpinType spinType)
	{
		// Every spin type other than FREESPIN uses the normal spin style.
		return spinType == SlotMachine.SpinType.FREESPIN ? freeSpinsWinStyle : normalSpinsWinStyle;
	}
}
