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
		string prefs = File.ReadAllText(file);
		File.WriteAllText(file, prefs.Substring(0, prefs.LastIndexOf('}')) + ",\"BYOCTournamentData\":[\"s\"," + System.Text.Json.JsonSerializer.Serialize(tournament) + "]}");
		return data;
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
}
