// Area A7 (social and clubs) through the host's start: the lobby's club button, the clubs scene and the server's clubs.
using System.IO;
using Xunit;

public class A7Tests
{
	/// A player who has played before, at the given level (clubs open at level 8, club points for the bonus at 10).
	static string PlayerAtLevel(int level)
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		File.WriteAllText(file, File.ReadAllText(file).Replace("\"player_level\":[\"i\",1]", "\"player_level\":[\"i\"," + level + "]"));
		return data;
	}

	[Fact]
	public void ClubButtonOpensThePlayersClubAndItsRankingCountsTheBonusPoints()
	{
		var run = HostRun.Run(PlayerAtLevel(10), "wait 1", "tap Collect", "wait 6", "show", "wait 6", "tap ClubButton", "wait 3", "show", "tap PostButton", "wait 1", "tap joinRankButton", "wait 2", "show", "quit");
		Assert.Contains("Toasts/ClubPointsToast/Amount = \"10\"", run.output);
		Assert.Contains("scene: ClubsScene", run.output);
		Assert.Contains("001_ClubPlate/clubNameLabel = \"player-1\"", run.output);
		Assert.Contains("Members/membersLabel = \"1 MEMBERS\"", run.output);
		Assert.Contains("000_ClubRankPlate/nameLabel = \"player-1's Club\"", run.output);
		Assert.Contains("000_ClubRankPlate/pointsLabel = \"10\"", run.output);
		Assert.Contains("MyClub/prizePointsLabel = \"100,000\"", run.output);
		// The empty chat message is not sent.
		Assert.DoesNotContain("/posts", run.errors);
		Assert.DoesNotContain("[Exception]", run.errors);
	}

	[Fact]
	public void ClubButtonStaysHiddenBelowTheClubsLevel()
	{
		var run = HostRun.Run(PlayerAtLevel(7), "tap ClubButton", "wait 1", "show", "quit");
		Assert.Contains("no active object ClubButton", run.output);
		Assert.Contains("scene: Classic_MainMenu", run.output);
	}

	[Fact]
	public void FacebookConnectFailsAndSaysSo()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap Collect", "wait 2", "tap FacebookConnect", "wait 1", "show", "quit");
		Assert.Contains("windows: Monolith Singleton (self-instantiated)/Windows/ErrorPopup", run.output);
		Assert.Contains("ErrorPopup/Title = \"Facebook Connect Failed\"", run.output);
		Assert.Contains("ErrorPopup/Message = \"Login cancelled\"", run.output);
	}

	[Fact]
	public void InviteFriendsHandsTheSmsAndEmailTextsToTheDevice()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap InviteFriends", "wait 1", "quit");
		Assert.Contains("tapped Clubs UI/InviteFriends", run.output);
		Assert.Contains("Device com.pririto.plugins.contacts.ContactsPlugin.selectContacts(True, 0, 0, Chips, , Come spin the reels with me! , Play slots with me, I'm playing Classic Slots. Come spin the reels with me! )", run.errors);
		Assert.Contains("Inviter Opened", run.errors);
	}

	[Fact]
	public void ProfileButtonShowsThePlayersProfileFromTheServer()
	{
		var run = HostRun.Run(PlayerAtLevel(10), "wait 1", "tap ProfileButton", "wait 2", "show", "quit");
		Assert.Matches(@"Server 200 http://127\.0\.0\.1:\d+/social/profile/me\?player_id=player-1", run.errors);
		Assert.Contains("Root/ProfileHeader/PlayerNameLabel = \"player-1\"", run.output);
		Assert.Contains("Root/ProfileHeader/LevelLabel = \"10\"", run.output);
		Assert.DoesNotContain("[Exception]", run.errors);
	}

	[Fact]
	public void OnlinePlayersShowTheServersCountAndOpenTheirList()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap Collect", "wait 2", "tap OnlinePlayers", "wait 2", "show", "quit");
		// The only player on the server is the asker, who is not listed.
		Assert.Contains("label Clubs UI/OnlinePlayers/statusLabel = \"ONLINE\"", run.output);
		Assert.Contains("label Clubs UI/OnlinePlayers/countOnline = \"0\"", run.output);
		Assert.Contains("windows: Monolith Singleton (self-instantiated)/Windows/OnlinePlayersPopup", run.output);
		Assert.Contains("OnlinePlayersPopup/OnlineButton = PurpleButton", run.output);
	}

	[Fact]
	public void UnreadVipGiftNoticesShowOnTheProfileButton()
	{
		string data = PlayerAtLevel(1);
		string file = Path.Combine(data, "PlayerPrefs.json");
		var prefs = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(file));
		string unread = "{\"amount\":5,\"createdAt\":\"12/17/2026 10:00:00\",\"read\":false}";
		string read = "{\"amount\":2,\"createdAt\":\"12/16/2026 10:00:00\",\"read\":true}";
		prefs["vip_gifts_queue"] = new System.Text.Json.Nodes.JsonArray("s", System.Text.Json.JsonSerializer.Serialize(new[] { unread, read }));
		File.WriteAllText(file, prefs.ToJsonString());
		var run = HostRun.Run(data, "wait 2", "show", "quit");
		// The gift already read is not counted.
		Assert.Contains("label Clubs UI/ProfileButton/Badge/Count = \"1\"", run.output);

		var none = HostRun.Run(PlayerAtLevel(1), "wait 2", "show", "quit");
		Assert.DoesNotContain("ProfileButton/Badge/Count", none.output);
	}
}
