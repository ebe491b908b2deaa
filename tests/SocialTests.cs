// Social and clubs through the host's start: the lobby's club button, the clubs scene and the server's clubs.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SocialTests
{
	/// Ann and Bob, on the server.
	const string AnnAndBob = "\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\",\"level\":12},{\"id\":\"bob\",\"profile_name\":\"Bob\",\"level\":30}]";

	/// A player who has played before, named Owl Fan, at the given level (clubs open at level 8, club points for the bonus at 10), who has seen the sale.
	static string PlayerAtLevel(int level) { return HostRun.PlayerWith(("player_level", "i", level), ("player_profile_name", "s", "Owl Fan"), HostRun.SaleSeen()); }

	/// The same player with other players and clubs on the server, as its content file holds them: the player is placed in
	/// Night Owls (Ann's club, challenged by Bob's Lucky Stars today), and Full House has no vacancy.
	static string PlayerAmongOthers(int level)
	{
		string data = PlayerAtLevel(level);
		// Yields thirty quoted ids, "m0" through "m29", joined by commas; the join test relies on
		// this full member list when it expects no join request for Full House.
		string full = string.Join(",", Enumerable.Range(0, 30).Select(i => "\"m" + i + "\""));
		// In Night Owls only Ann holds points: 40 for today's challenge and 300 previous, which
		// the challenge and daily report tests read back against Bob's 25 and 500.
		File.WriteAllText(Path.Combine(data, "Server.json"), "{" + AnnAndBob + ","
			+ "\"clubs\":[{\"id\":\"club-owls\",\"name\":\"Night Owls\",\"members\":[\"ann\"],\"points\":{\"ann\":40},\"previous_points\":{\"ann\":300},\"challenge_opponent\":\"club-stars\"},"
			+ "{\"id\":\"club-stars\",\"name\":\"Lucky Stars\",\"members\":[\"bob\"],\"points\":{\"bob\":25},\"previous_points\":{\"bob\":500}},"
			+ "{\"id\":\"club-full\",\"name\":\"Full House\",\"members\":[" + full + "],\"points\":{\"m0\":10}}]}");
		return data;
	}

	/// A player who has played before and taken the day's login bonus (no popup waiting), left with 1,000 credits, with Ann and Bob online on the server.
	static string PlayerWithOthersOnline()
	{
		string data = PlayerAtLevel(1);
		// A throwaway run whose output is discarded; it takes the login bonus so that later runs
		// of this data start with no bonus popup.
		HostRun.Run(data, "wait 1", "tap Collect", "wait 2", "quit");
		// Saved after the collecting run, which would otherwise leave the bonus in the total;
		// 1,000 equals Bet, so one spin in WinWhileGiving uses all of it.
		HostRun.Save(data, ("player_credits", "s", "1000"));
		// Overwrites any earlier server content with just the two players and no clubs.
		File.WriteAllText(Path.Combine(data, "Server.json"), "{" + AnnAndBob + "}");
		return data;
	}

	[Fact]
	public void WritingOnAnotherPlayersWallPostsThereButAnEmptyMessageIsNotSent()
	{
		var run = HostRun.Run(PlayerWithOthersOnline(), "wait 1", "tap OnlinePlayers", "wait 2", "tap DG_0/OnlinePlayerPlate(Clone)", "wait 2", "tap WriteOnWallButton", "wait 1",
			"tap PostButton", "type MessageInput hi ann", "tap PostButton", "wait 2", "show", "quit");
		Assert.Contains("Root/ProfileHeader/PlayerNameLabel = \"Ann\"", run.output);
		Assert.Contains("Root/Wall/Table/DG_0/FriendsPlate(Clone)/WallPostText = \"hi ann\"", run.output);
		Assert.Contains("Root/ProfileSideButtons/wallPostsCountLabel = \"1\"", run.output);
		// Exactly one wall_post request across the whole run shows that the first, empty tap sent
		// nothing.
		Assert.Single(Regex.Matches(run.errors, "Server POST \\S+/social/wall_post/ann"));
	}

	[Fact]
	public void BlockingAPlayerHidesThemFromTheOnlinePlayersAndAnUndoneSwitchSendsNothing()
	{
		// The switch is flipped twice before the first close, for no net change, and then once
		// more before the second close; the list is reopened afterwards.
		var run = HostRun.Run(PlayerWithOthersOnline(), "wait 1", "tap OnlinePlayers", "wait 2", "tap DG_0/OnlinePlayerPlate(Clone)", "wait 2",
			"tap settingsButton", "wait 1", "show", "tap BlockPlayerPopup/Switch", "tap BlockPlayerPopup/Switch", "tap CloseButton", "wait 1", "tap settingsButton", "tap BlockPlayerPopup/Switch", "tap CloseButton", "wait 2", "tap OnlinePlayers", "wait 2", "show", "quit");
		Assert.Contains("BlockPlayerPopup/PlayerNameLabel = \"Ann\"", run.output);
		// LastIndexOf picks the second opening of the online players, so these checks see only the
		// list refreshed after the block.
		string after = run.output.Substring(run.output.LastIndexOf("tapped Clubs UI/OnlinePlayers"));
		Assert.Contains("OnlinePlayersPopup/List/Grid/DG_0/OnlinePlayerPlate(Clone)/PlayerNameLabel = \"Bob\"", after);
		Assert.DoesNotContain("\"Ann\"", after);
		Assert.Contains("Clubs UI/OnlinePlayers/countOnline = \"1\"", after);
		// A single blocked request means the flip that was undone posted nothing.
		Assert.Single(Regex.Matches(run.errors, "Server POST \\S+/social/blocked/ann"));
	}

	[Fact]
	public void CreditsGivenToThePlayerAreCollectedOnceAndTheTopDonorsListShowsThem()
	{
		string data = PlayerWithOthersOnline();
		// Replaces the server content with one player and one 500 donation to player-1, the id the
		// host gives this player.
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"players\":[{\"id\":\"ann\",\"profile_name\":\"Ann\"}],\"donations\":[{\"from\":\"ann\",\"to\":\"player-1\",\"amount\":500}]}");
		var run = HostRun.Run(data, "wait 1", "tap ProfileButton", "wait 2", "show", "tap EnabledButton", "wait 1", "tap CollectButton", "wait 1", "tap CollectButton", "wait 2", "show", "quit");
		// Splits at the first EnabledButton tap: before holds the profile as first shown, after
		// holds the popups and the profile following the collect taps.
		string before = run.output.Substring(0, run.output.IndexOf("tapped PlayerProfileOnDemand/Player Profile (instanced)/Root/ProfilePage/EnabledButton"));
		string after = run.output.Substring(before.Length);
		Assert.Contains("label UI Root/HUD/Credits = \"1,000\"", before);
		Assert.Contains("Root/ProfilePage/DonationCounterLabel = \"1\"", before);
		Assert.Contains("Root/ProfilePage/Lifetime/First/AmountLabel = \"500\"", before);
		Assert.Contains("NewDonationPopup/TotalAmountLabel = \"+ 500\"", after);
		// The second tap on collect pays nothing more.
		Assert.Contains("label UI Root/HUD/Credits = \"1,500\"", after);
		Assert.Contains("ThankDonorsPopup/List/Grid/DG_0/NewDonorPlate(Clone)/amountLabel = \"500\"", after);
		Assert.Contains("Root/ProfilePage/DonationReceivedLabel = \"500\"", after);
	}

	/// That player with saved values added, whose ReelsOne reels are forced (on a staff device) onto four 09s on the middle line, a win at the first bet (Bet).
	static (string output, string errors) WinWhileGiving(string[] before, params (string key, string value)[] saved)
	{
		string data = PlayerWithOthersOnline();
		// Every pair, the forced reel result included, is saved as a string ("s"); the reel result
		// is JSON text naming the five symbols.
		HostRun.Save(data, saved.Append(("fixedResults_ReelsOne", "[\"09\",\"09\",\"09\",\"09\",\"01\"]")).Select(s => (s.Item1, "s", (object)s.Item2)).ToArray());
		// The caller's steps run first from the lobby; the first show follows the spin and the
		// second follows Back, once the lobby has loaded again.
		return HostRun.RunOnStaffDevice(data, before.Concat(new[] { "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "show",
			"tap Back", "wait 8", "show", "quit" }).ToArray());
	}

	/// The first bet, 50 a line on ReelsOne's 20 lines: all the 1,000 credits the player has.
	const decimal Bet = 50 * 20;

	/// The spin's win, as the machine shows it.
	static decimal Won(string screen)
	{
		// Takes the first win label in the text and drops thousands separators, so "1,750" gives
		// 1750; with no match the empty group makes decimal.Parse throw and the test fails.
		return decimal.Parse(Regex.Match(screen, "WinValue/Win = \"([0-9,]+)\"").Groups[1].Value.Replace(",", ""));
	}

	[Fact]
	public void GivingToAPlayerTakesAQuarterOfEachWinAndSendsItOnTheNextSceneLoadButAGiverWhoseMonthlyCapIsReachedKeepsTheWholeWin()
	{
		// Tapping DonateButton on Ann's profile makes her the receiver of the shares.
		var run = WinWhileGiving(new[] { "wait 1", "tap OnlinePlayers", "wait 2", "tap DG_0/OnlinePlayerPlate(Clone)", "wait 2", "tap DonateButton" });
		// Skip(1) drops the text before the first screen, leaving shows[0] as the machine after
		// the spin and shows[1] as the lobby after Back.
		string[] shows = run.output.Split("scene: ").Skip(1).ToArray();
		// Math.Round rounds halves to even: a win of 1,750 gives 437.5, which becomes 438.
		decimal win = Won(shows[0]), share = System.Math.Round(win / 4);
		Assert.True(share > 0);
		// Expected credits are 1,000 minus the 1,000 bet plus the win less the share; with a win
		// of 1,750 that is 1,312.
		Assert.Contains("label UI Root/HUD/Credits = \"" + (1000 - Bet + win - share).ToString("#,##0") + "\"", shows[0]);
		// The share goes into the pattern as plain digits, and the amount is expected as a quoted
		// string in the request body.
		Assert.Single(Regex.Matches(run.errors, "Server POST \\S+/social/donations/ann \\{\"to\":\"ann\",\"amount\":\"" + share + "\""));
		Assert.Contains("Root/ProfilePage/Lifetime/First/AmountLabel = \"" + share.ToString("#,##0") + "\"", shows[1]);

		// A giver whose monthly cap is reached keeps the whole win.
		run = WinWhileGiving(new[] { "wait 1" }, ("current_donation", "{\"pendingDonation\":\"0\",\"monthlyDonation\":\"1000000000\",\"playerMember\":{\"m_id\":\"ann\",\"name\":\"Ann\"}}"));
		// Credits here are the full win with nothing taken off.
		Assert.Contains("label UI Root/HUD/Credits = \"" + (1000 - Bet + Won(run.output)).ToString("#,##0") + "\"", run.output);
		Assert.DoesNotContain("/social/donations/ann", run.errors);
	}

	/// A player at level 10 in Night Owls, which challenges Lucky Stars (Bob has 1,000 toward it) on the given type, collects 2,500 from a tournament.
	static (string output, string errors) CollectTournamentWinningsInAChallenge(string type)
	{
		// The saved tournament list holds two arrays, the first with one ReelsOne tournament that
		// began five minutes ago and the second empty.
		string data = HostRun.PlayerWith(("player_level", "i", 10), HostRun.SaleSeen(), ("BYOCTournamentData", "s", "[[" + HostRun.Tournament("Evening", "ReelsOne", System.DateTime.Now.AddMinutes(-5), "5000", "9000", "100") + "],[]]"));
		// Lucky Stars' 1,000 from Bob is the opponent's score; challenge_type is the only part
		// that differs between the two calls.
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"players\":[{\"id\":\"ann\"},{\"id\":\"bob\"}],\"clubs\":[{\"id\":\"club-owls\",\"name\":\"Night Owls\",\"members\":[\"ann\"],"
			+ "\"challenge_opponent\":\"club-stars\",\"challenge_type\":\"" + type + "\"},{\"id\":\"club-stars\",\"name\":\"Lucky Stars\",\"members\":[\"bob\"],\"challenge_wins\":{\"bob\":1000}}]}");
		// The first show follows the login collect and holds the challenge popup; the second
		// follows the tournament claim.
		return HostRun.Run(data, "wait 1", "tap Collect", "wait 6", "show", "tap TournamentsButton", "wait 2", "tap Tournaments/Claim", "wait 1",
			"tap TournamentResults/Grid/TournamentClaimPanel(Clone)/Collect", "wait 3", "show", "quit");
	}

	[Fact]
	public void TournamentWinningsCountTowardATournamentChallengeAndGoWithTheClubSyncButNotTowardAnother()
	{
		var run = CollectTournamentWinningsInAChallenge("tournament_winnings");
		Assert.Contains("ClubsChallengePopup/challengeTitleLabel = \"Earn the most winnings from Tournaments\"", run.output);
		Assert.Contains("ClubsChallengePopup/MainUI/YourClub/scoreLabel = \"0\"", run.output);
		Assert.Contains("ClubsChallengePopup/MainUI/OppoClub/scoreLabel = \"1,000\"", run.output);
		// The claim of 2,500 is sent as the tournament_winnings entry of the club sync.
		Assert.Matches("Server POST \\S+/api/clubs/mine \\{\"player_id\":\"player-1\",\"challenge_wins\":\\{\"tournament_winnings\":2500\\}", run.errors);
		Assert.Contains("\"my_club\":{\"public_id\":\"club-owls\",\"name\":\"Night Owls\",\"score\":2500", run.errors);

		// A bonus wheel challenge does not count them: the sync after the collect sends none.
		run = CollectTournamentWinningsInAChallenge("bonus_wheel_winnings");
		Assert.Contains("ClubsChallengePopup/challengeTitleLabel = \"Earn the most winnings from the Bonus Wheel\"", run.output);
		var credits = Regex.Matches(run.output, "HUD/Credits = \"([0-9,]+)\"");
		// The first and last credit labels differ by exactly the 2,500 claim, so it was paid even
		// though the sync carries no challenge_wins.
		Assert.Equal(decimal.Parse(credits[0].Groups[1].Value.Replace(",", "")) + 2500, decimal.Parse(credits[credits.Count - 1].Groups[1].Value.Replace(",", "")));
		Assert.DoesNotContain("challenge_wins", run.errors);
	}

	[Fact]
	public void ChatPostsShowOnTheClubWallButTheSameTextIsNotSentTwiceNorAFourthPostWithinTheThrottle()
	{
		// The same text is typed twice a second apart, then three posts are typed with no wait
		// between them.
		var run = HostRun.Run(PlayerAmongOthers(10), "wait 1", "tap ClubButton", "wait 3", "type MessageInput hello club", "wait 1", "type MessageInput hello club", "wait 1",
			"type MessageInput two", "type MessageInput three", "type MessageInput four", "wait 1", "show", "quit");
		Assert.Contains("Chat/Table/DG_0/ClubChatPlate(Clone)/chatTextLabel = \"[FFF568]Owl Fan:[-] hello club\"", run.output);
		Assert.Contains("Chat/Table/DG_2/ClubChatPlate(Clone)/chatTextLabel = \"[FFF568]Owl Fan:[-] three\"", run.output);
		Assert.Contains("label UI Root/Club/ClubInfo/Chat/Throttle", run.output);
		// Three posts went out, "hello club", "two" and "three" (DG_0 to DG_2 in the chat): the
		// repeat and "four" did not.
		Assert.Equal(3, Regex.Matches(run.errors, "Server POST \\S+/api/clubs/club-owls/posts").Count);
		Assert.DoesNotContain("four", run.errors);
	}

	[Fact]
	public void JoiningAnotherClubMovesThePlayerThereButAFullClubCannotBeJoined()
	{
		// The first join is tried on plate 002, whose join button the test expects to be
		// untappable; the second, on plate 001, opens the confirm window for Lucky Stars.
		var run = HostRun.Run(PlayerAmongOthers(10), "wait 1", "tap ClubButton", "wait 3", "tap joinRankButton", "wait 2", "tap 002_ClubRankPlate", "wait 2", "tap joinButton",
			"tap joinRankButton", "wait 2", "tap 001_ClubRankPlate", "wait 2", "tap joinButton", "wait 1", "show", "tap Confirm", "wait 2", "show", "quit");
		Assert.Contains("not tappable UI Root/Club/ClubInfo/Join/joinButton", run.output);
		Assert.Contains("ConfirmJoinClub/Message = \"You will give up your spot in your\ncurrent Club when you join the\n[ffffff]Lucky Stars[-]\"", run.output);
		// Only the screen after Confirm is checked for the new membership.
		string after = run.output.Substring(run.output.IndexOf("tapped Monolith Singleton (self-instantiated)/Windows/ConfirmJoinClub/Confirm"));
		Assert.Contains("DG_1/002_ClubPlate/clubNameLabel = \"Owl Fan\"", after);
		Assert.Contains("Members/membersLabel = \"2 MEMBERS\"", after);
		// The last clubs/mine response in the log has to name Lucky Stars as the player's club.
		Assert.Contains("\"public_id\":\"club-stars\",\"name\":\"Lucky Stars\"", run.errors.Substring(run.errors.LastIndexOf("/api/clubs/mine")));
		Assert.DoesNotContain("club-full/join", run.errors);
	}

	[Fact]
	public void TheClubChallengeAndTheDailyReportComeFromWhatMembersDid()
	{
		var run = HostRun.Run(PlayerAmongOthers(10), "wait 1", "tap Collect", "wait 6", "show", "tap ClubButton", "wait 3", "tap DailyReport", "wait 2", "show", "quit");
		Assert.Contains("ClubsChallengePopup/challengeTitleLabel = \"Earn the most Club Points\"", run.output);
		Assert.Contains("ClubsChallengePopup/MainUI/YourClub/clubNameLabel = \"Night Owls\"", run.output);
		// Today's points are 40 against Lucky Stars' 25, hence WINNING and LOSING.
		Assert.Contains("ClubsChallengePopup/MainUI/YourClub/scoreLabel = \"40\"", run.output);
		Assert.Contains("ClubsChallengePopup/MainUI/YourClub/Status/statusLabel = \"WINNING\"", run.output);
		Assert.Contains("ClubsChallengePopup/MainUI/OppoClub/clubNameLabel = \"Lucky Stars\"", run.output);
		Assert.Contains("ClubsChallengePopup/MainUI/OppoClub/Status/statusLabel = \"LOSING\"", run.output);
		// Yesterday: Ann gave 300 of the club's points, the player nothing; Lucky Stars came first.
		Assert.Contains("UIClubsDailyReport/clubPoints = \"300\"", run.output);
		Assert.Contains("UIClubsDailyReport/Report/Members/001_ClubPlate/clubNameLabel = \"Ann\"", run.output);
		Assert.Contains("UIClubsDailyReport/Report/Members/002_ClubPlate/clubNameLabel = \"Owl Fan\"", run.output);
		Assert.Contains("UIClubsDailyReport/clubRank = \"2nd\"", run.output);
		Assert.Contains("UIClubsDailyReport/Report/Winners/First/Name = \"Lucky Stars\"", run.output);
		Assert.Contains("UIClubsDailyReport/Report/Winners/First/Prize = \"100,000\"", run.output);
		Assert.DoesNotContain("[Exception]", run.errors);
	}

	[Fact]
	public void ClubButtonOpensThePlayersClubAndItsRankingCountsTheBonusPointsButStaysHiddenBelowTheClubsLevel()
	{
		// The first show catches the club points toast after the collect; PostButton is tapped
		// with nothing typed.
		var run = HostRun.Run(PlayerAtLevel(10), "wait 1", "tap Collect", "wait 6", "show", "wait 6", "tap ClubButton", "wait 3", "show", "tap PostButton", "wait 1", "tap joinRankButton", "wait 2", "show", "quit");
		Assert.Contains("Toasts/ClubPointsToast/Amount = \"10\"", run.output);
		Assert.Contains("scene: ClubsScene", run.output);
		Assert.Contains("001_ClubPlate/clubNameLabel = \"Owl Fan\"", run.output);
		Assert.Contains("Members/membersLabel = \"1 MEMBERS\"", run.output);
		Assert.Contains("000_ClubRankPlate/nameLabel = \"Owl Fan's Club\"", run.output);
		// The ranking's 10 points are the bonus points shown in the toast.
		Assert.Contains("000_ClubRankPlate/pointsLabel = \"10\"", run.output);
		Assert.Contains("MyClub/prizePointsLabel = \"100,000\"", run.output);
		// The empty chat message is not sent.
		Assert.DoesNotContain("/posts", run.errors);
		Assert.DoesNotContain("[Exception]", run.errors);

		// Below the clubs' level the button stays hidden.
		run = HostRun.Run(PlayerAtLevel(7), "tap ClubButton", "wait 1", "show", "quit");
		Assert.Contains("no active object ClubButton", run.output);
		Assert.Contains("scene: Classic_MainMenu", run.output);
	}

	[Fact]
	public void FacebookConnectFailsAndSaysSo()
	{
		// A new data directory gives a player with no Facebook login, and the connect attempt
		// fails.
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap Collect", "wait 2", "tap FacebookConnect", "wait 1", "show", "quit");
		Assert.Contains("windows: Monolith Singleton (self-instantiated)/Windows/ErrorPopup", run.output);
		Assert.Contains("ErrorPopup/Title = \"Facebook Connect Failed\"", run.output);
		Assert.Contains("ErrorPopup/Message = \"Login cancelled\"", run.output);
	}

	[Fact]
	public void ProfileButtonShowsThePlayersProfileFromTheServer()
	{
		var run = HostRun.Run(PlayerAtLevel(10), "wait 1", "tap ProfileButton", "wait 2", "show", "tap WriteOnWallButton", "quit");
		// The profile request carries player-1 as the id.
		Assert.Matches(@"Server 200 http://127\.0\.0\.1:\d+/social/profile/me\?player_id=player-1", run.errors);
		Assert.Contains("Root/ProfileHeader/PlayerNameLabel = \"Owl Fan\"", run.output);
		Assert.Contains("Root/ProfileHeader/LevelLabel = \"10\"", run.output);
		// One's own profile offers no writing on one's own wall.
		Assert.Contains("no active object WriteOnWallButton", run.output);
		Assert.DoesNotContain("[Exception]", run.errors);
	}

	[Fact]
	public void AnAvatarPickedInTheProfileShowsIsSavedAndSentAndStaysAfterARestart()
	{
		// Starting at avatar id 0, two right-arrow taps and select make the run save id 2, which
		// the asserts pair with the sprite avatar_3.
		string data = HostRun.PlayerWith(("player_profile_avatar_id", "i", 0));
		var server = HostRun.StartServer();
		try
		{
			// No Facebook id: the picture button asks to connect first; closed, the picker shows the atlas's avatars and no Facebook picture.
			var run = HostRun.RunWith(data, server.Url, "wait 1", "tap Collect", "wait 2", "tap ProfileButton", "wait 2", "tap ProfileHeader/Avatar", "wait 1", "tap editProfilePicButton", "wait 1", "show",
				"tap FacebookPhotoPopup/Close", "wait 1", "show", "tap SetProfileImage/RightArrow", "wait 1", "tap SetProfileImage/RightArrow", "wait 1",
				"tap SetProfileImage/selectButton", "wait 2", "show", "quit");
			// shows[1] follows the picture button, shows[2] the picker after the Facebook popup is
			// closed, and shows[3] the profile after select.
			string[] shows = run.output.Split("scene: ");
			Assert.Matches("windows: [^\\n]*Popups/FacebookPhotoPopup", shows[1]);
			// The picker lists four avatar plates.
			Assert.Equal(4, Regex.Matches(shows[2], "/SetProfileImage/Scroll/Grid/AvatarPlate\\(Clone\\)/").Count);
			Assert.Contains("/SetProfileImage/Scroll/Grid/AvatarPlate(Clone)/avatar_4 = avatar_4", shows[2]);
			Assert.Contains("Root/ProfileHeader/Avatar/avatar_3 = avatar_3", shows[3]);
			Assert.Contains("sprite Clubs UI/ProfileButton/Avatar/avatar_3 = avatar_3", shows[3]);
			Assert.Contains("\"player_profile_avatar_id\":[\"i\",2]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
			Assert.Matches("Server POST \\S+/social/profile/me \\{\"name\":\"[^\"]+\",\"avatar\":2", run.errors);

			// A second start on the same data and server shows the avatar saved before.
			var again = HostRun.RunWith(data, server.Url, "wait 1", "tap ProfileButton", "wait 2", "show", "quit");
			Assert.Contains("sprite Clubs UI/ProfileButton/Avatar/avatar_3 = avatar_3", again.output);
			Assert.Contains("Root/ProfileHeader/Avatar/avatar_3 = avatar_3", again.output);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void OnlinePlayersShowTheServersCountAndOpenTheirList()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap Collect", "wait 2", "tap OnlinePlayers", "wait 2", "show", "quit");
		// The only player on the server is the asker, who is not listed.
		Assert.Contains("label Clubs UI/OnlinePlayers/statusLabel = \"ONLINE\"", run.output);
		// The count is 0 because the only player on the server is the asker.
		Assert.Contains("label Clubs UI/OnlinePlayers/countOnline = \"0\"", run.output);
		Assert.Contains("windows: Monolith Singleton (self-instantiated)/Windows/OnlinePlayersPopup", run.output);
		Assert.Contains("OnlinePlayersPopup/OnlineButton = PurpleButton", run.output);
	}

	[Fact]
	public void UnreadVipGiftNoticesShowOnTheProfileButton()
	{
		string unread = "{\"amount\":5,\"createdAt\":\"12/17/2026 10:00:00\",\"read\":false}";
		string read = "{\"amount\":2,\"createdAt\":\"12/16/2026 10:00:00\",\"read\":true}";
		// Each notice is a JSON string serialized into a JSON array of strings, so the saved value
		// is encoded twice.
		var run = HostRun.Run(HostRun.PlayerWith(("vip_gifts_queue", "s", System.Text.Json.JsonSerializer.Serialize(new[] { unread, read }))), "wait 2", "show", "quit");
		// The gift already read is not counted.
		Assert.Contains("label Clubs UI/ProfileButton/Badge/Count = \"1\"", run.output);

		// PlayerAtLevel saves no vip_gifts_queue, so no badge count label is shown.
		var none = HostRun.Run(PlayerAtLevel(1), "wait 2", "show", "quit");
		Assert.DoesNotContain("ProfileButton/Badge/Count", none.output);
	}
}
