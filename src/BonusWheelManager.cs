// The bonus wheel's spins and look: one free spin every few hours plus bought or granted spins, the jackpot wedge purchase, the wedge grades, and opening the wheel window. Spins are kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BonusWheelManager : MonoSingleton<BonusWheelManager>
{
	[Serializable]
	public class WedgeGrade
	{
		public string uniqueName;
		public float value;
		public Color textColor = Color.white;
		public Color effectColor = Color.black;
		public Color wedgeColor = Color.white;
		public Color frameColor = Color.white;
	}

	public const double FREE_SPIN_INTERVAL_HOURS = 3;
	private const string EXTRA_SPINS_KEY = "bonus_wheel_spins";
	private const string NEXT_FREE_SPIN_KEY = "bonus_wheel_next_free";
	private const string JACKPOT_WEDGE_DAY_KEY = "bonus_wheel_jackpot_wedge_day";

	private static readonly Color[] gradeColors =
	{
		new Color(1f, 0.84f, 0f), new Color(0.8f, 0.2f, 0.9f), new Color(0.2f, 0.5f, 1f), new Color(0.1f, 0.8f, 0.3f),
		new Color(1f, 0.5f, 0.1f), new Color(0.9f, 0.2f, 0.2f), new Color(0.3f, 0.8f, 0.9f), new Color(0.7f, 0.7f, 0.7f)
	};

	/// <summary>The player opened the wheel himself rather than the game showing it.</summary>
	public static bool OpenedWheelVoluntarily;

	/// <summary>Grades from the jackpot down, one per wheel value; only the jackpot has a name (a named wedge shows the jackpot art).</summary>
	public List<WedgeGrade> wedgeGrades = new List<WedgeGrade>();
	/// <summary>Open the wheel window on its store page.</summary>
	public bool openStoreFirst;

	public static bool GameHasBonusWheel
	{
		get { return App.Configuration != null && App.Configuration.appConfig.bonusCollectType == ApplicationConfig.BonusCollectType.BonusWheel; }
	}

	public static int NumberOfSpinsStatic
	{
		get { return Instance != null ? Instance.NumberOfSpins : 0; }
	}

	/// <summary>Negative or zero once the free spin is ready.</summary>
	public static TimeSpan GetTimeUntilNextBonusWheelSpin()
	{
		long ticks;
		long.TryParse(PlayerPrefs.GetString(NEXT_FREE_SPIN_KEY, "0"), out ticks);
		return new DateTime(Math.Max(0, ticks), DateTimeKind.Utc) - DateTimeCheat.UtcNow;
	}

	public bool FreeSpinAvailable
	{
		get { return GetTimeUntilNextBonusWheelSpin().TotalSeconds <= 0; }
	}

	public int NumberOfSpins
	{
		get { return PlayerPrefs.GetInt(EXTRA_SPINS_KEY, 0) + (FreeSpinAvailable ? 1 : 0); }
	}

	/// <summary>The jackpot wedge bought today doubles the jackpot's place on the wheel until the day ends.</summary>
	public bool HasPurchasedJackpotWedge
	{
		get { return PlayerPrefs.GetString(JACKPOT_WEDGE_DAY_KEY, string.Empty) == DateTimeCheat.UtcNow.ToString("yyyy-MM-dd"); }
	}

	/// <summary>Time to the next free spin as h:mm:ss, empty while it is ready.</summary>
	public string TimerMessage
	{
		get
		{
			TimeSpan left = GetTimeUntilNextBonusWheelSpin();
			return left.TotalSeconds <= 0 ? string.Empty : string.Format("{0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}
	}

	void Awake()
	{
		if (PersistentGameObject.KeepFirst(ref _Instance, this, false) && wedgeGrades.Count == 0)
		{
			BuildGrades();
		}
	}

	/// <summary>One grade per distinct wheel value, biggest (the jackpot) first.</summary>
	private void BuildGrades()
	{
		Economy.constructBonusWheel();
		List<decimal> values = Economy.bonusWheel.Distinct().OrderByDescending(v => v).ToList();
		for (int i = 0; i < values.Count; i++)
		{
			WedgeGrade grade = new WedgeGrade();
			grade.uniqueName = i == 0 ? "Jackpot" : string.Empty;
			grade.value = (float)values[i];
			grade.wedgeColor = gradeColors[i % gradeColors.Length];
			grade.frameColor = Color.Lerp(grade.wedgeColor, Color.white, 0.5f);
			wedgeGrades.Add(grade);
		}
	}

	/// <summary>The grade showing that value, or the biggest grade not above it.</summary>
	public int GetGradeIndexFromValue(decimal value)
	{
		for (int i = 0; i < wedgeGrades.Count; i++)
		{
			if ((decimal)wedgeGrades[i].value <= value)
			{
				return i;
			}
		}
		return Mathf.Max(0, wedgeGrades.Count - 1);
	}

	private void Changed()
	{
		PlayerPrefs.Save();
		gameObject.DispatchEvent("BonusWheelUpdateUI");
	}

	public void AddSpins(int count)
	{
		PlayerPrefs.SetInt(EXTRA_SPINS_KEY, Mathf.Max(0, PlayerPrefs.GetInt(EXTRA_SPINS_KEY, 0) + count));
		Changed();
	}

	/// <summary>Uses the free spin first; the next one comes FREE_SPIN_INTERVAL_HOURS later.</summary>
	public void RemoveSpins(int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (FreeSpinAvailable)
			{
				PlayerPrefs.SetString(NEXT_FREE_SPIN_KEY, DateTimeCheat.UtcNow.AddHours(FREE_SPIN_INTERVAL_HOURS).Ticks.ToString());
			}
			else
			{
				PlayerPrefs.SetInt(EXTRA_SPINS_KEY, Mathf.Max(0, PlayerPrefs.GetInt(EXTRA_SPINS_KEY, 0) - 1));
			}
		}
		Changed();
	}

	/// <summary>After a spin purchase the window goes back from its store page to the wheel.</summary>
	public void SpinsPurchased()
	{
		Changed();
		gameObject.DispatchEvent("ReturnToMainWheelScreen");
	}

	public void JackpotWedgePurchased()
	{
		PlayerPrefs.SetString(JACKPOT_WEDGE_DAY_KEY, DateTimeCheat.UtcNow.ToString("yyyy-MM-dd"));
		Economy.constructBonusWheel();
		Changed();
	}

	public void QueShowWindow(bool voluntarily)
	{
		OpenedWheelVoluntarily = voluntarily;
		ShowWindow(128);
	}

	public void ShowWindow(int priority)
	{
		ConnectionlessPopupManager.EnableWindow<BonusWheelWindow>(priority, true);
	}
}
