// The leaderboard clock: whole periods since 1 January 1970 (UTC) and the position within the current hour, day and week.
using System;

public static class LeaderboardLogic
{
	private static readonly DateTime Dawn = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private static TimeSpan SinceDawn
	{
		get { return DateTimeCheat.UtcNow - Dawn; }
	}

	public static int hoursSinceDawn
	{
		get { return (int)SinceDawn.TotalHours; }
	}

	public static int daysSinceDawn
	{
		get { return (int)SinceDawn.TotalDays; }
	}

	/// <summary>Weeks start on Monday.</summary>
	public static int weeksSinceDawn
	{
		get { return (int)((SinceDawn.TotalDays + 3) / 7); }
	}

	public static int currentMinute
	{
		get { return DateTimeCheat.UtcNow.Minute; }
	}

	public static int currentHour
	{
		get { return DateTimeCheat.UtcNow.Hour; }
	}

	/// <summary>Day of the week, 0 for Monday.</summary>
	public static int currentDay
	{
		get { return ((int)DateTimeCheat.UtcNow.DayOfWeek + 6) % 7; }
	}
}
