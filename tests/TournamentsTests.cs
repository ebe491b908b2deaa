using System.IO;
using System.Linq;
using Xunit;

// Tournaments and events: each job as a player reaches it from the start command.
public class TournamentsTests
{
	const string Panel = "Tournaments/Grid/TournamentGamePanel(Clone)/";

	const string Windows = "Monolith Singleton (self-instantiated)/Windows/";

	[Fact]
	public void LobbyTournamentListComesFromTheServersDefinitionsAndTappingATournamentMachineLaunchesItWithTheTournamentHud()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 2", "tap TournamentsButton", "wait 2", "show", "tap " + Panel + "Games/Game1", "wait 3", "show", "quit");
		string lobby = HostRun.Shows(run.output)[0], game = HostRun.Shows(run.output)[1];
		Assert.StartsWith("Classic_MainMenu", lobby);
		Assert.Contains("label " + Panel + "Name = \"Reel Masters Tournament\"", lobby);
		Assert.Contains("label " + Panel + "Name = \"High Stakes Tournament\"", lobby);
		Assert.Contains("sprite " + Panel + "Games/Game1/Logo = Stacked", lobby);
		Assert.Contains("sprite " + Panel + "Games/Game2/Logo = Pyramid", lobby);
		Assert.Contains("GET http://127.0.0.1", run.errors.Split('\n').First(l => l.Contains("/api/byoc_tournaments")));
		Assert.StartsWith("Classic_Game", game);
		Assert.Contains("sprite UI Root/Logo/machineSprite = Stacked", game);
		Assert.Contains("label TournamentHUD/Name = \"Reel Masters Tournament\"", game);
		Assert.Contains("label TournamentHUD/Score = \"0\"", game);
	}

	/// A player whose two saved BYOC tournaments ended five minutes ago: one with score 5000 against bots on 9000 and 100, prize pool 10000;
	/// one never played.
	static string PlayerWithEndedTournament()
	{
		System.DateTime end = System.DateTime.Now.AddMinutes(-5);
		string tournament = "[[" + HostRun.Tournament("Evening Tournament", "ReelsOne", end, "5000", "9000", "100") + "," + HostRun.Tournament("Noon Tournament", "Stacked", end, "0", "100") + "],[]]";
		return HostRun.PlayerWith(("BYOCTournamentData", "s", tournament));
	}

	/// A player whose saved Evening Tournament on ReelsOne ended the given seconds ago (or ends, if negative) in second place (score 5000 against bots on
	/// 9000 and 100, prize pool 10000: 2,500; or last, with the score given), with a jackpot streak of two wins (places 1 and 3, pool 3000, multiplier 2); the
	/// server (and the cached list) runs the Evening Tournament on ReelsOne for a day.
	static string PlayerOnAStreak(int endedSecondsAgo, string score = "5000")
	{
		string data = HostRun.PlayerWith();
		string defs = "[[\"Evening Tournament\",86400,0,[\"ReelsOne\"],10000,1,1,100000,0,100000,1,1,0,[],2500]]";
		string tournament = "[[" + HostRun.Tournament("Evening Tournament", "ReelsOne", System.DateTime.Now.AddSeconds(-endedSecondsAgo), score, "9000", "100") + "],[]]";
		string jackpots = "[[\"Evening Tournament\",2,\"3000\",2,\"" + System.DateTime.Now.AddMinutes(-20).ToString("o") + "\",[1,3],\"False\",\"False\"]]";
		HostRun.Save(data, ("BYOCCachedDefs", "s", defs), ("BYOCTournamentData", "s", tournament), ("BYOCTourneyJackpots", "s", jackpots));
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":" + defs + "}");
		return data;
	}

	/// Runs the game in this process (the end of a tournament counts by the real clock): the commands before, then frames until
	/// the given seconds have passed since the input was written, then the commands after; returns what was printed.
	static string RunUntilTheEnd(string data, int seconds, string[] before, params string[] after)
	{
		System.DateTime end = File.GetLastWriteTime(Path.Combine(data, "PlayerPrefs.json")).AddSeconds(seconds);
		return HostRun.InProcess(data, run =>
		{
			run(before);
			while (System.DateTime.Now < end) { run("wait 0.1"); System.Threading.Thread.Sleep(100); }
			run(after);
		});
	}

	[Fact]
	public void AWinAsTheTournamentEndsCountsTowardTheJackpotStreakAndTheThirdPaysIt()
	{
		// The tournament ends 30 s after the input is written, in the lobby, and is counted there (within 10 s of its end, by the
		// real clock: the start may take up to 39 s), then the machine's next one runs.
		string[] shows = HostRun.Shows(RunUntilTheEnd(PlayerOnAStreak(-30), 30, new string[0], "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Open",
			"wait 2", "show", "tap TournamentJackpotPopUp/Jackpot/Collect", "wait 3", "show"));
		Assert.Contains("label TournamentHUD/Menu/Jackpot/Group/Amount = \"11,000\"", shows[0]);
		string popup = "Windows/TournamentJackpotPopUp/Jackpot/";
		Assert.Contains(popup + "Trophy2/Ordinal/ordinalLabel = \"2nd\"", shows[1]);
		Assert.Contains(popup + "Winnings = \"5,500\"", shows[1]);
		Assert.Contains(popup + "TournamentJackpot = \"11,000\"", shows[1]);
		// The jackpot is paid on the 10,000 credits a new player starts with.
		Assert.Contains("label UI Root/HUD/Credits = \"21,000\"", shows[2]);
	}

	[Fact]
	public void ATournamentEndingUnwonOnItsMachineOffersAPackAndClosingItStartsTheNextOne()
	{
		// The player, last with no score, is on the tournament's machine when it ends, 30 s after the input is written (the start
		// and the way there may take up to 30 s).
		string output = RunUntilTheEnd(PlayerOnAStreak(-30, "0"), 30, new[] { "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5" }, "wait 3", "show",
			"tap TournamentResultSale/Buy", "wait 2", "tap TournamentResultSale/Close", "wait 3", "show");
		string[] shows = HostRun.Shows(output);
		string sale = "label " + Windows + "TournamentResultSale/";
		Assert.Contains(sale + "Place = \"3\"", shows[0]);
		Assert.Contains(sale + "Top = \"TOP 25 GET PRIZES\"", shows[0]);
		Assert.Contains(sale + "Price = \"for $", shows[0]);
		Assert.Contains("tapped " + Windows + "TournamentResultSale/Buy", output);
		Assert.DoesNotContain("TournamentResultSale/", shows[1]);
		Assert.Contains("label TournamentHUD/Score = \"0\"", shows[1]);
		Assert.Contains("label TournamentHUD/Place = \"1st\"", shows[1]);
	}

	[Fact]
	public void AWinCountedLateBreaksTheStreakAndHidesTheJackpot()
	{
		// The player was away when it ended five minutes ago: the prize waits in the lobby, but the streak does not go on.
		var run = HostRun.Run(PlayerOnAStreak(300), "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "quit");
		string game = HostRun.Shows(run.output).Last();
		Assert.Contains("label TournamentHUD/Name = \"Evening Tournament\"", game);
		Assert.DoesNotContain("Jackpot/Group", game);
	}

	[Fact]
	public void BackFromAMachineWhoseTournamentPaysAsksFirstAndLeaveGivesItUp()
	{
		// The Evening Tournament runs for another 55 s, the player second (2,500).
		var run = HostRun.Run(PlayerOnAStreak(-55), "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Back", "wait 2", "show", "tap Stay", "wait 1", "show",
			"tap Back", "wait 2", "tap Leave", "wait 5", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string popup = "label " + Windows + "TournamentLeavePopUp/";
		Assert.StartsWith("Classic_Game\nwindows: " + Windows + "TournamentLeavePopUp", shows[0]);
		Assert.Contains(popup + "Ordinal/ordinalLabel = \"2nd\"", shows[0]);
		Assert.Contains(popup + "Prize = \"2,500\"", shows[0]);
		Assert.StartsWith("Classic_Game\nwindows: none", shows[1]);
		Assert.StartsWith("Classic_MainMenu", shows[2]);
	}

	[Fact]
	public void ATournamentEndingDaysFromNowCountsTheWholeDaysIntoItsHoursLeft()
	{
		// The server's tournament runs three days from midnight: between 48 and 72 hours are left.
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[[\"Long Tournament\",259200,0,[\"ReelsOne\"],1000,1,1,100000,0,1000000,1,1,0,[],2500]]}");
		var run = HostRun.Run(data, "wait 2", "tap TournamentsButton", "wait 2", "show", "quit");
		string line = HostRun.Shows(run.output).Last().Split('\n').First(l => l.Contains(Panel + "TimeLeft = "));
		Assert.InRange(int.Parse(line.Substring(line.IndexOf(" = \"") + 4).Split(':')[0]), 48, 72);
	}

	[Fact]
	public void TheHudStandingsShowThePlayersRankAndHideRowsPastTheField()
	{
		// The server's tournament has one bot that never plays and none joins: a field of two for the three rows of the standings.
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[[\"Duel Tournament\",86400,0,[\"ReelsOne\"],1000,1,1,100000,0,1000000,1,1,0,[],2500]]}");
		var run = HostRun.Run(data, "wait 2", "tap TournamentsButton", "wait 2", "tap " + Panel + "Games/Game0", "wait 3", "show", "quit");
		string game = HostRun.Shows(run.output).Last();
		Assert.Contains("label TournamentHUD/Row0/Ordinal/ordinalLabel = \"1st\"", game);
		Assert.Contains("label TournamentHUD/Row0/Name = \"YOU\"", game);
		Assert.Contains("label TournamentHUD/Row1/Ordinal/ordinalLabel = \"2nd\"", game);
		Assert.Contains("label TournamentHUD/Row1/Points = \"0\"", game);
		Assert.DoesNotContain("TournamentHUD/Row2", game);
	}

	[Fact]
	public void AnEndedTournamentShowsThePlayersPlaceAndCollectPaysItsShare()
	{
		var run = HostRun.Run(PlayerWithEndedTournament(), "wait 3", "show", "tap TournamentsButton", "wait 2", "tap Tournaments/Claim", "wait 1", "show",
			"tap TournamentResults/Grid/TournamentClaimPanel(Clone)/Collect", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string credits = shows[0].Split('\n').First(l => l.StartsWith("label UI Root/HUD/Credits"));
		Assert.Contains("label Tournaments/Claim/Amount = \"1\"", shows[1]);
		Assert.Contains("label TournamentResults/Grid/TournamentClaimPanel(Clone)/Name = \"Evening Tournament\"", shows[1]);
		Assert.Contains("TournamentClaimPanel(Clone)/Place = \"2nd Place\"", shows[1]);
		Assert.Contains("TournamentClaimPanel(Clone)/Prize = \"2,500\"", shows[1]);
		Assert.DoesNotContain("TournamentClaimPanel(Clone)", shows[2]);
		int before = int.Parse(credits.Split('"')[1].Replace(",", ""));
		Assert.Contains("label UI Root/HUD/Credits = \"" + (before + 2500).ToString("#,##0") + "\"", shows[2]);
		// The unplayed one pays nothing, so it is not among the results.
		Assert.DoesNotContain("Noon Tournament", run.output);
	}

	[Fact]
	public void ServerDefinitionsDropUnknownMachinesAndAnEmptyListKeepsTheCachedOnes()
	{
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[[\"Typo Tournament\",600,0,[\"NoSuchMachine\",\"Stacked\"],100]]}");
		var run = HostRun.Run(data, "wait 2", "tap TournamentsButton", "wait 2", "show", "quit");
		string lobby = HostRun.Shows(run.output).Last();
		Assert.Contains("label " + Panel + "Name = \"Typo Tournament\"", lobby);
		Assert.Contains("sprite " + Panel + "Games/Game0/Logo = Stacked", lobby);
		Assert.DoesNotContain("NoSuchMachine", lobby);
		Assert.DoesNotContain("Games/Game1/Logo", lobby);

		// The server now has no tournaments: the reply says no success and the cached list stays.
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[]}");
		run = HostRun.Run(data, "wait 2", "tap TournamentsButton", "wait 2", "show", "quit");
		Assert.Contains("{\"success\":false", run.errors);
		Assert.Contains("label " + Panel + "Name = \"Typo Tournament\"", HostRun.Shows(run.output).Last());
	}

	/// CasinoRoyale's winnings event: a day left, 10 spins, 2 tickets (a ticket buys 5 spins), one tier (Bronze: a score of 500 pays 5,000), unless told otherwise.
	static string Winnings(int hoursLeft = 24, int spins = 10, int tickets = 2, long target = 500)
	{
		return "{\"type\":\"WinningsTarget\",\"timeEnd\":\"" + System.DateTime.Now.AddHours(hoursLeft).ToString("s") + "\",\"tickets\":" + tickets + ",\"betFactor\":20,\"startingCurrencies\":"
			+ "{\"Play Credits\":" + spins + ",\"Winnings\":0},\"hardsoftExchange\":{\"Play Credits\":5},\"rewards\":[{\"name\":\"Bronze\",\"amount\":5000,\"target\":" + target + "},{\"name\":\"Silver\",\"amount\":20000,\"target\":" + target * 1000 + "}]}";
	}

	/// Runs the host on a Resources copy whose Data/GameEvents holds the given event of the level's machine, as a staff test
	/// device, whose debug panel forces reel results; the player, who took today's login bonus in an earlier start (11,800 credits:
	/// the 10,000 a new player starts with and the 1,800 login bonus of level 1), has saved
	/// picks of five 09s on that machine, whose middle line alone wins 500 at the event's bet.
	static (string output, string errors) RunWithEvent(string level, string gameEvent, params string[] commands)
	{
		return WithEvent(level, gameEvent, data => HostRun.RunOnStaffDevice(data, commands));
	}

	static T WithEvent<T>(string level, string gameEvent, System.Func<string, T> run)
	{
		string resources = HostRun.CopyOfResources();
		Directory.CreateDirectory(Path.Combine(resources, "Data"));
		File.WriteAllText(Path.Combine(resources, "Data", "GameEvents.json"), "[" + gameEvent + "]");
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"fixedResults_" + level + "\":[\"s\",\"[\\\"09\\\",\\\"09\\\",\\\"09\\\",\\\"09\\\",\\\"09\\\"]\"]}");
		HostRun.Run(data, "wait 3", "tap Collect", "wait 2", "quit");
		System.Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		try { return run(data); }
		finally { System.Environment.SetEnvironmentVariable("GAME_RESOURCES", null); }
	}

	[Fact]
	public void ARunningEventIsAnnouncedItsSpinsCountTowardItsTierAndTheTiersPrizeIsPaid()
	{
		var run = RunWithEvent("CasinoRoyale", Winnings(), "wait 5", "show", "tap EventsPromoPopup/CasinoRoyale/Play", "wait 5",
			"show", "tap Play", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "show", "tap Next", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string windows = Windows, home = windows + "EventsLobbyPopup/CasinoRoyale/Bronze/", hud = "label EventsUI/Panel/CasinoRoyale/";
		Assert.Contains("windows: " + windows + "EventsPromoPopup", shows[0]);
		Assert.Contains("label " + windows + "EventsPromoPopup/Timer = \"LIMITED TIME\n00:23:", shows[0]);
		Assert.StartsWith("Classic_Game", shows[1]);
		Assert.Contains("label " + home + "Reward = \"5,000\"", shows[1]);
		// The event spin is paid from the event's spins, not the credits; its win is the event's score.
		string win = shows[2].Split('\n').First(l => l.StartsWith(hud + "lastWinLabel")).Split("WIN: ")[1];
		Assert.Contains(hud + "scoreLabel = \"SCORE: " + win, shows[2]);
		Assert.Contains(hud + "totalNumberOfSpinsLabel = \"9\n", shows[2]);
		Assert.Contains("label UI Root/HUD/Credits = \"11,800\"", shows[2]);
		Assert.Contains(windows + "EventsVictoryPopup/Prize = \"5,000\"", shows[2]);
		// The next tier, Silver, is played on.
		Assert.Contains(hud + "targetLabel = \"TARGET: 500,000\"", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"16,800\"", shows[3]);
	}

	[Fact]
	public void OutOfEventSpinsWithNoTicketOpensTheTicketStoreWhosePacksAreBoughtThroughTheStore()
	{
		var run = RunWithEvent("CasinoRoyale", Winnings(24, 1, 0, 1000000000), "wait 5", "tap EventsPromoPopup/CasinoRoyale/Play", "wait 5", "tap Play",
			"tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "tap Spin", "wait 6", "show", "tap EventsTicketStorePopup/Pack0", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string store = "label " + Windows + "EventsTicketStorePopup/";
		Assert.Contains("windows: " + Windows + "EventsTicketStorePopup", shows[0]);
		Assert.Contains("label EventsUI/Panel/CasinoRoyale/totalNumberOfSpinsLabel = \"0\n", shows[0]);
		// The event's first two packs are not sold.
		Assert.Contains(store + "Pack0/Tickets = \"50\"", shows[0]);
		Assert.Contains(store + "Pack0/Price = \"4.99\"", shows[0]);
		Assert.Contains(store + "Pack2/Tickets = \"240\"", shows[0]);
		Assert.Contains("StoreKit: purchase of slots_classic_events_casino_royale_ticket3 cancelled", run.errors);
		Assert.Contains("label EventsUI/Panel/CasinoRoyale/totalNumberOfTicketsLabel = \"0\"", shows[1]);
	}

	[Fact]
	public void ATicketBuysSpinsOrARestartFromTheRulesAndWithNoneLeftTheRestartOpensTheStore()
	{
		var run = RunWithEvent("CasinoRoyale", Winnings(target: 1000000000), "wait 5", "tap EventsPromoPopup/CasinoRoyale/Play", "wait 5",
			"tap Play", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "tap Exchange", "wait 1", "tap Rules", "wait 2", "show", "tap Restart", "wait 3",
			"tap Play", "wait 2", "show", "tap Rules", "wait 2", "tap Restart", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string hud = "label EventsUI/Panel/CasinoRoyale/", rules = "label " + Windows + "EventsRulesPopup/";
		Assert.Contains(hud + "totalNumberOfTicketsLabel = \"1\"", shows[0]);
		Assert.Contains(hud + "totalNumberOfSpinsLabel = \"14\n", shows[0]);
		Assert.Contains(rules + "Rule7/Index = \"7.\"", shows[0]);
		Assert.Contains(rules + "Rule1/Text = \"Every event spin is paid from the event's own spins, not from your credits.\"", shows[0]);
		Assert.Contains(rules + "Reset/Cost = \"COST:   1\"", shows[0]);
		// The restart took the last ticket and gave the event's ten spins back.
		Assert.Contains(hud + "totalNumberOfTicketsLabel = \"0\"", shows[1]);
		Assert.Contains(hud + "totalNumberOfSpinsLabel = \"10\n", shows[1]);
		Assert.Contains("Windows/EventsTicketStorePopup", shows[2].Split('\n')[1]);
	}

	[Fact]
	public void TheWinnersListShowsEachTiersWinnersInOrderByItsTab()
	{
		string tiers = "{\"name\":\"Bronze\",\"amount\":5000,\"target\":500,\"winners\":[\"Ann\",\"Bob\"]},{\"name\":\"Silver\",\"amount\":9000,\"target\":900,\"winners\":[\"Cy\"]},"
			+ "{\"name\":\"Gold\",\"amount\":9000,\"target\":900},{\"name\":\"Platinum\",\"amount\":9000,\"target\":900}";
		var run = RunWithEvent("CasinoRoyale", Winnings().Replace("{\"name\":\"Bronze\",\"amount\":5000,\"target\":500},{\"name\":\"Silver\",\"amount\":20000,\"target\":500000}", tiers), "wait 5",
			"tap EventsPromoPopup/CasinoRoyale/Play", "wait 5", "tap EventsLobbyPopup/Winners", "wait 2", "show", "tap EventsWinnersPopup/Silver", "wait 1", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string list = "label " + Windows + "EventsWinnersPopup/List/Grid/";
		Assert.Contains(list + "WinnerPlate00/Name = \"Ann\"", shows[0]);
		Assert.Contains(list + "WinnerPlate01/Index = \"2.\"", shows[0]);
		Assert.Contains(list + "WinnerPlate01/Name = \"Bob\"", shows[0]);
		Assert.Contains(list + "WinnerPlate00/Name = \"Cy\"", shows[1]);
		Assert.DoesNotContain("WinnerPlate01", shows[1]);
		Assert.Contains("EventsWinnersPopup/Silver/Background = PurpleButton", shows[1]);
	}

	[Fact]
	public void APaidTicketPackAddsItsTicketsToTheEvent()
	{
		// With no ticket, the HUD's exchange opens the store; the pack is paid (in this process, by the store's success event).
		string output = WithEvent("CasinoRoyale", Winnings(tickets: 0, target: 1000000000), data => HostRun.InProcess(data, run =>
		{
			StoreTests.Paid(() => run("wait 5", "tap EventsPromoPopup/CasinoRoyale/Play", "wait 5", "tap Play", "tap Exchange", "wait 2", "show", "tap EventsTicketStorePopup/Pack0", "wait 3", "show"));
		}));
		string[] shows = HostRun.Shows(output);
		Assert.Contains("windows: " + Windows + "EventsTicketStorePopup", shows[0]);
		Assert.Contains("label EventsUI/Panel/CasinoRoyale/totalNumberOfTicketsLabel = \"50\"", shows[1]);
		Assert.Contains("label UI Root/HUD/Credits = \"11,800\"", shows[1]);
	}

	[Fact]
	public void AnEndedEventIsNotAnnouncedAndItsMachineStaysShut()
	{
		var run = RunWithEvent("CasinoRoyale", Winnings(-1), "wait 5", "show", "tap MachineDisplayRoot_CasinoRoyale", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		Assert.Contains("windows: none", shows[0]);
		Assert.StartsWith("Classic_MainMenu", shows[1]);
		Assert.DoesNotContain("-> Classic_Game", run.errors);
	}

	[Fact]
	public void ABigWinCountsTowardTheTiersItReachesAndTheTiersPrizeIsPaid()
	{
		// Tiers of one big win: the forced win (500 or more) is big for Bronze (500), not for Silver (1,000,000).
		string bigWins = "{\"type\":\"BigWins\",\"timeEnd\":\"" + System.DateTime.Now.AddDays(1).ToString("s") + "\",\"betFactor\":20,"
			+ "\"startingCurrencies\":{\"Play Tokens\":10,\"Big Wins Bronze\":0,\"Big Wins Silver\":0},\"rewards\":"
			+ "[{\"name\":\"Bronze\",\"amount\":5000,\"target\":1,\"extraParam\":500},{\"name\":\"Silver\",\"amount\":20000,\"target\":1,\"extraParam\":1000000}]}";
		var run = RunWithEvent("DollaBillz", bigWins, "wait 5", "tap EventsPromoPopup/DollaBillz/Play", "wait 5", "tap DollaBillz/Bronze/Play",
			"tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "show", "tap DollaBillz/Next", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		string hud = "label EventsUI/Panel/DollaBillz/";
		Assert.Contains(hud + "tokensLabel = \"9\"", shows[0]);
		Assert.Contains(hud + "Bronze = \"1/1\"", shows[0]);
		Assert.Contains(hud + "Silver = \"0/1\"", shows[0]);
		Assert.Contains("EventsVictoryPopup/Prize = \"5,000\"", shows[0]);
		Assert.Contains("label UI Root/HUD/Credits = \"16,800\"", shows[1]);
	}
}
