// The game's clock: every date the game reads goes through here, so a debug build can shift time in one place.
using System;

public static class DateTimeCheat
{
	public static DateTime Now { get { return GetSimulatedDateTime(); } }
	public static DateTime UtcNow { get { return GetSimulatedUTCDateTime(); } }
	public static DateTime Today { get { return GetSimulatedDateTime().Date; } }

	public static DateTime GetSimulatedDateTime()
	{
		return DateTime.Now;
	}

	public static DateTime GetSimulatedUTCDateTime()
	{
		return DateTime.UtcNow;
	}
}
