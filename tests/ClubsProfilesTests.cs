// Clubs and profiles through the host's start: the daily report's rank, donors' names, avatars on plates, the player's name and avatar on the server, the name edited, the blocked list, a wall post deleted.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test drives the game through HostRun with scripted steps such as wait, tap, type, show and
/// quit. It then checks the printed scene text in run.output and the log lines in run.errors.
/// </summary>
public class ClubsProfilesTests
{
	/// A player who has played before at level 10 (clubs open), with the given server content.
	static string PlayerWithServer(string content)
	{
		string data = HostRun.PlayerWith(("player_level", "i", 10));
		// The file goes into the same data folder as the saved prefs, so every later run on that
		// folder sees these players, clubs and donations.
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
		// The player's own entry in previous_points is 450. With Ann's 500 above it and Bob's 300
		// below, the player ranks 2nd.
		Assert.Contains("UIClubsDailyReport/yourContributionCP = \"450\"", run.output);
		Assert.Contains("UIClubsDailyReport/yourRank = \"2nd\"", run.output);
	}

	[Fact]
	public void TheDonorsNamesShowWhenTheirGiftsAreCollected()
	{
		// Ann and Bob were last seen long ago, so no online list names them.
		string data = PlayerWithServer("{\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\",\"updated_at\":\"2000-01-01T00:00:00Z\"},{\"id\":\"bob\",\"profile_name\":\"Bob\",\"updated_at\":\"2000-01-01T00:00:00Z\"}],"
			+ "\"donations\":[{\"from\":\"ann\",\"to\":\"player-1\",\"amount\":500},{\"from\":\"bob\",\"to\":\"player-1\",\"amount\":300}]}");
		var run = HostRun.Run(data, "wait 1", "tap Collect", "wait 2", "tap ProfileButton", "wait 2", "tap EnabledButton", "wait 1", "tap CollectButton", "wait 1", "tap CollectButton", "wait 2", "show", "quit");
		Assert.Contains("ThankDonorsPopup/List/Grid/DG_0/NewDonorPlate(Clone)/nameLabel = \"Ann\"", run.output);
		Assert.Contains("ThankDonorsPopup/List/Grid/DG_1/NewDonorPlate(Clone)/nameLabel = \"Bob\"", run.output);
		// Ann gave 500 and Bob 300, so Bob is the one expected in the Second slot of the lifetime
		// list.
		Assert.Contains("Root/ProfilePage/Lifetime/Second/NameLabel = \"Bob\"", run.output);
	}

	[Fact]
	public void OtherPlayersAvatarsShowOnTheOnlineListTheClubAndTheDailyReport()
	{
		string data = PlayerWithServer("{\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\",\"profile_avatar_id\":2}],"
			+ "\"clubs\":[{\"id\":\"club-owls\",\"name\":\"Night Owls\",\"members\":[\"ann\"],\"points\":{\"ann\":40},\"previous_points\":{\"ann\":300}}]}");
		// This first run only goes through the start on the folder; the checks below all come from
		// the second start.
		HostRun.Run(data, "wait 1", "tap Collect", "wait 6", "quit");
		var run = HostRun.Run(data, "wait 1", "tap OnlinePlayers", "wait 2", "show", "tap ClubButton", "wait 3", "tap DailyReport", "wait 2", "show", "quit");
		// The content gives Ann profile_avatar_id 2, and the sprite shown is avatar_3: the name is
		// the id plus one, as the avatar test below also computes.
		Assert.Contains("OnlinePlayersPopup/List/Grid/DG_0/OnlinePlayerPlate(Clone)/Avatar/avatar_3 = avatar_3", run.output);
		Assert.Contains("UI Root/Club/ClubInfo/Members/Grid/DG_0/001_ClubPlate/Avatar/avatar_3 = avatar_3", run.output);
		Assert.Contains("UIClubsDailyReport/Report/Members/001_ClubPlate/Avatar/avatar_3 = avatar_3", run.output);
		// The avatars must also load, not only be named, so the log must not report a missing
		// atlas.
		Assert.DoesNotContain("AvatarSlot atlas is null", run.errors);
	}

	/// A saved PlayerPrefs value of a player, as text.
	static string Saved(string data, string key)
	{
		// Each key in PlayerPrefs.json maps to an array, and element 1 is read as the value.
		// ToString turns a number or a string into plain text.
		return System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"))).RootElement.GetProperty(key)[1].ToString();
	}

	[Fact]
	public void ThePlayersSavedNameAndRandomAvatarGoToTheServerAndShowAfterARestart()
	{
		// A player at level 10 whose avatar is not picked yet; the name was made at the first start.
		string data = HostRun.PlayerWith(("player_level", "i", 10), ("player_profile_avatar_id", "i", -1));
		string name = Saved(data, "player_profile_name");
		var server = HostRun.StartServer();
		// The server is stopped in finally, so a failed assertion does not leave it running into
		// the next test.
		try
		{
			var run = HostRun.RunWith(data, server.Url, "wait 1", "tap Collect", "wait 6", "tap ClubButton", "wait 3", "type MessageInput hi", "wait 1", "show", "quit");
			// The id is read after the run because it is picked during that run. For example, a
			// saved 4 gives "avatar_5".
			string avatar = "avatar_" + (int.Parse(Saved(data, "player_profile_avatar_id")) + 1);
			// The chat line wraps the sender's name in a colour tag, then the message follows.
			Assert.Contains("Chat/Table/DG_0/ClubChatPlate(Clone)/chatTextLabel = \"[FFF568]" + name + ":[-] hi\"", run.output);
			Assert.Contains("DG_0/001_ClubPlate/clubNameLabel = \"" + name + "\"", run.output);

			// A second start against the same folder and server must show the name and avatar that
			// the first start produced.
			var again = HostRun.RunWith(data, server.Url, "wait 1", "tap ProfileButton", "wait 2", "show", "quit");
			Assert.Contains("Root/ProfileHeader/PlayerNameLabel = \"" + name + "\"", again.output);
			Assert.Contains("Root/ProfileHeader/Avatar/" + avatar + " = " + avatar, again.output);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void EditingTheNameSavesAndSendsItButAnObjectionableOrEmptyNameIsRefused()
	{
		string data = HostRun.PlayerWith();
		HostRun.Run(data, "wait 1", "tap Collect", "wait 2", "quit");
		// Forty backspaces empty the input before the new text is typed, so any earlier name up to
		// forty characters is fully erased.
		string name = Saved(data, "player_profile_name"), erase = new string('\b', 40);
		var run = HostRun.Run(data, "wait 1", "tap ProfileButton", "wait 2", "tap ProfileHeader/Avatar", "wait 1", "show",
			"type NameInput " + erase + "Lucky Lou", "wait 2", "show", "type NameInput " + erase + "Stupid Bob", "wait 2", "type NameInput " + erase, "wait 2", "show", "quit");
		// Each "show" prints a block that begins with "scene: ". So shows[1] is the first show,
		// and shows[0] is only the text before it.
		string[] shows = run.output.Split("scene: ");
		Assert.Contains("EditPlayerProfile/NameInput/Text = \"" + name + "\"", shows[1]);
		Assert.Contains("Root/ProfileHeader/PlayerNameLabel = \"Lucky Lou\"", shows[2]);
		Assert.Matches("Server POST \\S+/social/profile/me \\{\"name\":\"Lucky Lou\"", run.errors);
		// The third show follows both the objectionable name and the emptied input, and the label
		// still reads "Lucky Lou", so neither was taken.
		Assert.Contains("Root/ProfileHeader/PlayerNameLabel = \"Lucky Lou\"", shows[3]);
		// The refused name must never reach the server log.
		Assert.DoesNotContain("Stupid Bob\"", run.errors);
		Assert.Equal("Lucky Lou", Saved(data, "player_profile_name"));
	}

	[Fact]
	public void TheBlockedListOfTheOwnProfileShowsABlockedPlayerWhoCanBeUnblocked()
	{
		string data = HostRun.PlayerWith();
		HostRun.Run(data, "wait 1", "tap Collect", "wait 2", "quit");
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\"},{\"id\":\"bob\",\"profile_name\":\"Bob\"}]}");
		// Ann is DG_0 on the online list, so the plate tapped is hers. The Switch in her block
		// popup blocks her, and the own profile's settings then list her as blocked.
		var run = HostRun.Run(data, "wait 1", "tap OnlinePlayers", "wait 2", "tap DG_0/OnlinePlayerPlate(Clone)", "wait 2", "tap settingsButton", "wait 1", "tap BlockPlayerPopup/Switch", "tap CloseButton", "wait 2",
			"tap ProfileButton", "wait 2", "tap settingsButton", "wait 1", "show", "tap UnblockButton", "wait 2", "tap BlockedPlayersListPopup/Close", "wait 1", "tap OnlinePlayers", "wait 2", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.Contains("Popups/BlockedPlayersListPopup/List/Grid/DG_0/BlockedPlayerPlate(Clone)/PlayerNameLabel = \"Ann\"", shows[1]);
		// Unblocking must send exactly one delete request for Ann; after it she is back at DG_0 of
		// the online list.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.errors, "Server POST \\S+/social/blocked/ann/delete"));
		Assert.Contains("OnlinePlayersPopup/List/Grid/DG_0/OnlinePlayerPlate(Clone)/PlayerNameLabel = \"Ann\"", shows[2]);
	}

	[Fact]
	public void APostThatAnotherPlayerWritesOnTheOwnWallShowsOnTheWallTabAndCanBeDeleted()
	{
		string data = HostRun.PlayerWith();
		HostRun.Run(data, "wait 1", "tap Collect", "wait 2", "quit");
		var server = HostRun.StartServer();
		server.LoadContent("{\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\"}]}");
		// InProcess runs the game inside this process, so the setting is read from this process's
		// environment. It is cleared in finally so later tests don't inherit it.
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		string output;
		try
		{
			// The callback lets the test post to the server between steps while the same game
			// session keeps running.
			output = HostRun.InProcess(data, run =>
			{
				run("tap ProfileButton", "wait 2", "tap WallTab", "wait 1", "show");
				// While the game runs, Ann writes on the player's wall.
				using (var http = new System.Net.Http.HttpClient())
					http.PostAsync(server.Url + "/social/wall_post/player-1", new System.Net.Http.StringContent("{\"player_id\":\"ann\",\"message\":\"hello from ann\"}")).Result.EnsureSuccessStatusCode();
				run("tap ProfileButton", "wait 2", "tap WallTab", "wait 1", "show", "tap DeleteBtn", "wait 1", "show", "tap ConfirmDeleteWallPostPopup/Confirm", "wait 2", "show");
			});
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			server.Stop();
		}
		string[] shows = output.Split("scene: ");
		Assert.Contains("Root/ProfileSideButtons/wallPostsCountLabel = \"0\"", shows[1]);
		Assert.Contains("Root/Wall/Table/DG_0/FriendsPlate(Clone)/WallPostText = \"hello from ann\"", shows[2]);
		Assert.Contains("Root/Wall/Table/DG_0/FriendsPlate(Clone)/WallName = \"Ann\"", shows[2]);
		Assert.Contains("windows: PlayerProfileOnDemand/Player Profile (instanced)/Popups/ConfirmDeleteWallPostPopup", shows[3]);
		Assert.DoesNotContain("hello from ann", shows[4]);
		Assert.Contains("Root/ProfileSideButtons/wallPostsCountLabel = \"0\"", shows[4]);
		// The delete goes out under "me" rather than the player's id, and server.Requests records
		// each request as method and path.
		Assert.Contains("POST /social/wall_post/me/delete", server.Requests);
	}
}
