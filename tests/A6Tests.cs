using System.IO;
using System.Linq;
using Xunit;

// Area A6, tournaments and events: each job as a player reaches it from the start command.
public class A6Tests
{
	const string Panel = "Tournaments/Grid/TournamentGamePanel(Clone)/";

	static string LastShow(string output)
	{
		return output.Split("scene: ").Last();
	}

	[Fact]
	public void LobbyTournamentListComesFromTheServersDefinitions()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 2", "tap TournamentsButton", "wait 2", "show", "quit");
		string lobby = LastShow(run.output);
		Assert.StartsWith("Classic_MainMenu", lobby);
		Assert.Contains("label " + Panel + "Name = \"Reel Masters Tournament\"", lobby);
		Assert.Contains("label " + Panel + "Name = \"High Stakes Tournament\"", lobby);
		Assert.Contains("sprite " + Panel + "Games/Game1/Logo = Stacked", lobby);
		Assert.Contains("sprite " + Panel + "Games/Game1/Logo = Pyramid", lobby);
		Assert.Contains("GET http://127.0.0.1", run.errors.Split('\n').First(l => l.Contains("/api/byoc_tournaments")));
	}

	[Fact]
	public void TappingATournamentMachineLaunchesItWithTheTournamentHud()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 2", "tap TournamentsButton", "wait 2", "tap " + Panel + "Games/Game1", "wait 3", "show", "quit");
		string game = LastShow(run.output);
		Assert.StartsWith("Classic_Game", game);
		Assert.Contains("sprite UI Root/Logo/machineSprite = Stacked", game);
		Assert.Contains("label TournamentHUD/Name = \"Reel Masters Tournament\"", game);
		Assert.Contains("label TournamentHUD/Score = \"0\"", game);
	}

	/// A player whose two saved BYOC tournaments ended five minutes ago: one with score 5000 against bots on 9000 and 100, prize pool 10000;
	/// one never played.
	static string PlayerWithEndedTournament()
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		string end = System.DateTime.Now.AddMinutes(-5).ToString("o");
		string tournament = "[[{\"name\":\"Evening Tournament\",\"machines\":[\"ReelsOne\"],\"prize\":\"10000\",\"playerScore\":\"5000\",\"timeEnd\":\"" + end
			+ "\",\"lastTimestamp\":\"" + end + "\",\"bots\":[{\"score\":\"9000\",\"behavior\":0},{\"score\":\"100\",\"behavior\":0}]},"
			+ "{\"name\":\"Noon Tournament\",\"machines\":[\"Stacked\"],\"prize\":\"10000\",\"playerScore\":\"0\",\"timeEnd\":\"" + end + "\",\"lastTimestamp\":\"" + end + "\",\"bots\":[{\"score\":\"100\",\"behavior\":0}]}],[]]";
		AddPrefs(file, "BYOCTournamentData", tournament);
		return data;
	}

	/// Adds text entries to a PlayerPrefs file.
	static void AddPrefs(string file, params string[] keysAndValues)
	{
		string prefs = File.ReadAllText(file);
		for (int i = 0; i < keysAndValues.Length; i += 2)
			prefs = prefs.Substring(0, prefs.LastIndexOf('}')) + ",\"" + keysAndValues[i] + "\":[\"s\"," + System.Text.Json.JsonSerializer.Serialize(keysAndValues[i + 1]) + "]}";
		File.WriteAllText(file, prefs);
	}

	/// A player whose saved Evening Tournament on ReelsOne ended the given seconds ago (or ends, if negative) in second place (score 5000 against bots on
	/// 9000 and 100, prize pool 10000: 2,500), with a jackpot streak of two wins (places 1 and 3, pool 3000, multiplier 2); the
	/// server (and the cached list) runs the Evening Tournament on ReelsOne for a day.
	static string PlayerOnAStreak(int endedSecondsAgo)
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string defs = "[[\"Evening Tournament\",86400,0,[\"ReelsOne\"],10000,1,1,100000,0,100000,1,1,0,[],2500]]";
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":" + defs + "}");
		string end = System.DateTime.Now.AddSeconds(-endedSecondsAgo).ToString("o");
		string tournament = "[[{\"name\":\"Evening Tournament\",\"machines\":[\"ReelsOne\"],\"prize\":\"10000\",\"playerScore\":\"5000\",\"timeEnd\":\"" + end
			+ "\",\"lastTimestamp\":\"" + end + "\",\"bots\":[{\"score\":\"9000\",\"behavior\":0},{\"score\":\"100\",\"behavior\":0}]}],[]]";
		string jackpots = "[[\"Evening Tournament\",2,\"3000\",2,\"" + System.DateTime.Now.AddMinutes(-20).ToString("o") + "\",[1,3],\"False\",\"False\"]]";
		AddPrefs(Path.Combine(data, "PlayerPrefs.json"), "BYOCCachedDefs", defs, "BYOCTournamentData", tournament, "BYOCTourneyJackpots", jackpots);
		return data;
	}

	[Fact]
	public void AWinAsTheTournamentEndsCountsTowardTheJackpotStreakAndTheThirdPaysIt()
	{
		// The tournament ends 6 s after the input is written, in the lobby, and is counted there (within 10 s of its end, by the
		// real clock, however long the start took), then the machine's next one runs. The game runs in this process, so its frames
		// go on until the end has passed.
		string data = PlayerOnAStreak(-6);
		System.DateTime end = System.DateTime.Now.AddSeconds(6);
		System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
		var output = new StringWriter();
		UnityEngine.Engine.Reset();
		GameHost.Boot();
		try
		{
			for (int i = 0; i < 200 && System.DateTime.Now < end; i++) { GameHost.Execute("wait 0.2", output); System.Threading.Thread.Sleep(50); }
			foreach (string c in new[] { "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Open", "wait 2", "show",
				"tap TournamentJackpotPopUp/Collect", "wait 3", "show" })
				GameHost.Execute(c, output);
		}
		finally
		{
			GameHost.Shutdown();
			System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		}
		string[] shows = output.ToString().Split("scene: ").Skip(1).ToArray();
		Assert.Contains("label TournamentHUD/Menu/Jackpot/Group/Amount = \"11,000\"", shows[0]);
		string popup = "Windows/TournamentJackpotPopUp/";
		Assert.Contains(popup + "Trophy2/Ordinal/ordinalLabel = \"2nd\"", shows[1]);
		Assert.Contains(popup + "winningsLabel = \"5,500\"", shows[1]);
		Assert.Contains(popup + "tournamentJackpotLabel = \"11,000\"", shows[1]);
		Assert.Contains("label UI Root/HUD/Credits = \"11,600\"", shows[2]);
	}

	[Fact]
	public void AWinCountedLateBreaksTheStreakAndHidesTheJackpot()
	{
		// The player was away when it ended five minutes ago: the prize waits in the lobby, but the streak does not go on.
		var run = HostRun.Run(PlayerOnAStreak(300), "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "quit");
		string game = LastShow(run.output);
		Assert.Contains("label TournamentHUD/Name = \"Evening Tournament\"", game);
		Assert.DoesNotContain("Jackpot/Group", game);
	}

	[Fact]
	public void TheHudStandingsShowThePlayersRankAndHideRowsPastTheField()
	{
		// The server's tournament has one bot that never plays and none joins: a field of two for the three rows of the standings.
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[[\"Duel Tournament\",86400,0,[\"ReelsOne\"],1000,1,1,100000,0,1000000,1,1,0,[],2500]]}");
		var run = HostRun.Run(data, "wait 2", "tap TournamentsButton", "wait 2", "tap " + Panel + "Games/Game0", "wait 3", "show", "quit");
		string game = LastShow(run.output);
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
		string[] shows = run.output.Split("scene: ").Skip(1).ToArray();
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
		string lobby = LastShow(run.output);
		Assert.Contains("label " + Panel + "Name = \"Typo Tournament\"", lobby);
		Assert.Contains("sprite " + Panel + "Games/Game0/Logo = Stacked", lobby);
		Assert.DoesNotContain("NoSuchMachine", lobby);
		Assert.DoesNotContain("Games/Game1/Logo", lobby);

		// The server now has no tournaments: the reply says no success and the cached list stays.
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[]}");
		run = HostRun.Run(data, "wait 2", "tap TournamentsButton", "wait 2", "show", "quit");
		Assert.Contains("{\"success\":false", run.errors);
		Assert.Contains("label " + Panel + "Name = \"Typo Tournament\"", LastShow(run.output));
	}

	/// CasinoRoyale's winnings event: 10 spins, 2 tickets, one tier (Bronze: a score of 500 pays 5,000).
	static string Winnings(System.DateTime end)
	{
		return "{\"type\":\"WinningsTarget\",\"timeEnd\":\"" + end.ToString("s") + "\",\"tickets\":2,\"betFactor\":20,\"startingCurrencies\":"
			+ "{\"Play Credits\":10,\"Winnings\":0},\"hardsoftExchange\":{\"Play Credits\":5},\"rewards\":[{\"name\":\"Bronze\",\"amount\":5000,\"target\":500}]}";
	}

	/// Runs the host on a Resources copy whose Data/GameEvents holds the given event of the level's machine, as a staff test
	/// device, whose debug panel forces reel results; the player, who took today's login bonus in an earlier start, has saved
	/// picks of five 09s on that machine, whose middle line alone wins 500 at the event's bet.
	static (string output, string errors) RunWithEvent(string level, string gameEvent, params string[] commands)
	{
		string resources = Path.Combine(HostRun.NewDataDir(), "Resources"), from = Path.Combine(System.AppContext.BaseDirectory, "Resources");
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(resources, Path.GetRelativePath(from, file))));
			File.Copy(file, Path.Combine(resources, Path.GetRelativePath(from, file)));
		}
		Directory.CreateDirectory(Path.Combine(resources, "Data"));
		File.WriteAllText(Path.Combine(resources, "Data", "GameEvents.json"), "[" + gameEvent + "]");
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"fixedResults_" + level + "\":[\"s\",\"[\\\"09\\\",\\\"09\\\",\\\"09\\\",\\\"09\\\",\\\"09\\\"]\"]}");
		HostRun.Run(data, "wait 3", "tap Collect", "wait 2", "quit");
		System.Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		try { return HostRun.RunOnStaffDevice(data, commands); }
		finally { System.Environment.SetEnvironmentVariable("GAME_RESOURCES", null); }
	}

	[Fact]
	public void ARunningEventIsAnnouncedItsSpinsCountTowardItsTierAndTheTiersPrizeIsPaid()
	{
		var run = RunWithEvent("CasinoRoyale", Winnings(System.DateTime.Now.AddDays(1)), "wait 5", "show", "tap EventsPromoPopup/CasinoRoyale/Play", "wait 5",
			"show", "tap Play", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "show", "tap Next", "wait 3", "show", "quit");
		string[] shows = run.output.Split("scene: ").Skip(1).ToArray();
		string windows = "Monolith Singleton (self-instantiated)/Windows/", home = windows + "EventsLobbyPopup/CasinoRoyale/Bronze/", hud = "label EventsUI/Panel/CasinoRoyale/";
		Assert.Contains("windows: " + windows + "EventsPromoPopup", shows[0]);
		Assert.Contains("label " + windows + "EventsPromoPopup/Timer = \"LIMITED TIME\n00:23:", shows[0]);
		Assert.StartsWith("Classic_Game", shows[1]);
		Assert.Contains("label " + home + "Reward = \"5,000\"", shows[1]);
		// The event spin is paid from the event's spins, not the credits; its win is the event's score.
		string win = shows[2].Split('\n').First(l => l.StartsWith(hud + "lastWinLabel")).Split("WIN: ")[1];
		Assert.Contains(hud + "scoreLabel = \"SCORE: " + win, shows[2]);
		Assert.Contains(hud + "totalNumberOfSpinsLabel = \"9\n", shows[2]);
		Assert.Contains("label UI Root/HUD/Credits = \"1,000\"", shows[2]);
		Assert.Contains(windows + "EventsVictoryPopup/Prize = \"5,000\"", shows[2]);
		Assert.Contains("label " + home + "Progress = \"Completed!\"", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"6,000\"", shows[3]);
	}

	[Fact]
	public void AnEndedEventIsNotAnnouncedAndItsMachineStaysShut()
	{
		var run = RunWithEvent("CasinoRoyale", Winnings(System.DateTime.Now.AddHours(-1)), "wait 5", "show", "tap MachineDisplayRoot_CasinoRoyale", "wait 3", "show", "quit");
		string[] shows = run.output.Split("scene: ").Skip(1).ToArray();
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
		string[] shows = run.output.Split("scene: ").Skip(1).ToArray();
		string hud = "label EventsUI/Panel/DollaBillz/";
		Assert.Contains(hud + "tokensLabel = \"9\"", shows[0]);
		Assert.Contains(hud + "Bronze = \"1/1\"", shows[0]);
		Assert.Contains(hud + "Silver = \"0/1\"", shows[0]);
		Assert.Contains("EventsVictoryPopup/Prize = \"5,000\"", shows[0]);
		Assert.Contains("label UI Root/HUD/Credits = \"6,000\"", shows[1]);
	}
}
