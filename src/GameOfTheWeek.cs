// The weekly cross-promoted game: available while the server's GAME OF THE WEEK knob is on, and due to be shown once each week.
using System;
using System.Globalization;
using UnityEngine;

public class GameOfTheWeek : MonoSingletonSelfGenerating<GameOfTheWeek>
{
	public const string FEATURE_NAME = "GAME OF THE WEEK";
	private const string LAST_SHOWN_WEEK_KEY = "game_of_the_week_shown";

	public bool isAvailable
	{
		get
		{
			FeatureLocker.LockedFeature feature = FeatureLocker.Instance.GetFeatureFromName(FEATURE_NAME);
			return feature != null && feature.enabled && App.Player != null && App.Player.level >= feature.unlockLevel;
		}
	}

	private int markedFrame = -1;

	/// <summary>True once a week while available; asking marks this week as shown, and the sales ask twice in that frame (to drop the old sale, then to make this one).</summary>
	public bool isAvailableAndMustShow
	{
		get
		{
			if (!isAvailable)
			{
				return false;
			}
			string week = CurrentWeek();
			if (PlayerPrefs.GetString(LAST_SHOWN_WEEK_KEY, string.Empty) == week)
			{
				return markedFrame == Time.frameCount;
			}
			PlayerPrefs.SetString(LAST_SHOWN_WEEK_KEY, week);
			markedFrame = Time.frameCount;
			return true;
		}
	}

	private static string CurrentWeek()
	{
		DateTime now = DateTimeCheat.UtcNow;
		return now.Year + "-" + CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(now, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
	}
}
