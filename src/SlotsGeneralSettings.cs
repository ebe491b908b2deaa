// Settings shared by the slots games: the running game's name, the devices that get debug tools and
// how many games a player plays before ads are shown.
using System.Collections.Generic;

public static class SlotsGeneralSettings
{
	public static string GameName = string.Empty;

	// Device ids allowed the debug tools.
	public static List<string> DebugIds = new List<string>();

	// Games played before ads are shown.
	public static int GamesToShowAds = 10;
}
