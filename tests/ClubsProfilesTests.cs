// Clubs and profiles (issue 21) through the host's start: the daily report's rank, donors' names, avatars on plates, the player's name and avatar on the server, the name edited, the blocked list, a wall post deleted.
using System.IO;
using System.Linq;
using Xunit;

public class ClubsProfilesTests
{
	/// A player who has played before at level 10 (clubs open), with the given server content.
	static string PlayerWithServer(string content)
	{
		string data = HostRun.PlayerWith(("player_level", "i", 10));
		File.WriteAllText(Path.Combine(data, "Server.json"), content);
		return data;
	}

	[Fact]
	public void TheDailyReportShowsThePlayersRankAmongYesterdaysGivers()
	{
		// The player (player-1, placed in Night Owls) gave 450 yesterday, Ann 500, Bob 300.
		var run = HostRun.Run(PlayerWithServer("{\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\"},{\"id\":\"bob\",\"profile_name\":\"Bob\"}],"
			+ "\"clubs\":[{\"id\":\"club-owls\",\"name\":\"Night Owls\",\"members\":[\"ann\",\"bob\"],\"previous_points\":{\"ann\":500,\"bob\":300,\"player-1\":450}}]}"),
			"wait 1", "tap Collect", "wait 6", "tap ClubButton", "wait 3", "tap DailyReport", "wait 2", "show", "quit");
		Assert.Contains("UIClubsDailyReport/yourContributionCP = \"450\"", run.output);
		Assert.Contains("UIClubsDailyReport/yourRank = \"2nd\"", run.output);
	}
}
