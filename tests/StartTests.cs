/*
 * Runs the game host with scripted taps, waits and screen dumps, then checks the printed screens
 * and the saved PlayerPrefs.json. A new player's first start and spin, a later start on the same
 * data directory, and saved powerups and coins are covered, along with reaching the lobby when the
 * server is down.
 */
using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
	const string Credits = "label UI Root/HUD/Credits", NextLevel = "label Machine/Controls/nextLevelLabel";

	[Fact]
	public void NewPlayerBootsToLobbyAndComesBackAsLeftAfterASpin()
	{
		string data = HostRun.NewDataDir();
		var first = HostRun.Run(data, "show", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 12", "show", "quit");
		Assert.DoesNotContain("[Exception]", first.errors);
		// screens[0] is the lobby dump before the machine opens; screens[1] is the dump after the
		// spin.
		var screens = HostRun.Screens(first.output);
		Assert.StartsWith("Classic_MainMenu", screens[0][0]);
		Assert.Equal(10000m, HostRun.Number(screens[0], Credits));
		decimal credits = HostRun.Number(screens[1], Credits), toNextLevel = HostRun.Number(screens[1], NextLevel);
		Assert.True(toNextLevel < 1600m);
		// The credits are saved as a string pref, so the decimal is written without separators.
		Assert.Contains("\"player_credits\":[\"s\",\"" + credits + "\"]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));

		// A new player would have 10,000 credits and no xp; the saved one comes back with the credits and the xp it left with.
		var second = HostRun.Screens(HostRun.Run(data, "show", "quit").output);
		Assert.Equal(credits, HostRun.Number(second[0], Credits));
		string progress = HostRun.Value(screens[1], "label Machine/Controls/expLabel");
		Assert.NotEqual("0%", progress);
		Assert.Equal(progress, HostRun.Value(second[0], "label GameControl/expLabel"));
	}

	[Fact]
	public void OwnedPowerupsAndCoinsAreKeptOverARestart()
	{
		string data = HostRun.PlayerWith(("player_powerups", "s", "{\"spin\":3}"), ("player_coins", "i", 3));
		var run = HostRun.Run(data, "show", "quit");
		Assert.DoesNotContain("[Exception]", run.errors);
		// Each pref is stored as a [type, value] pair, so element 1 holds the value.
		var prefs = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"))).RootElement;
		Assert.Equal("{\"spin\":3}", prefs.GetProperty("player_powerups")[1].GetString());
		Assert.Equal(3, prefs.GetProperty("player_coins")[1].GetInt32());
	}
}

public class StartOfflineTests
{
	[Fact]
	public void WithTheServerUnreachableTheGameStillReachesItsLobby()
	{
		// Stopping the server right after it starts leaves a URL with nothing listening.
		var server = HostRun.StartServer();
		server.Stop();
		var run = HostRun.RunWith(HostRun.NewDataDir(), server.Url, "show", "quit");
		Assert.Contains("scene: Classic_MainMenu", run.output);
		Assert.Contains("unreachable", run.errors);
		Assert.DoesNotContain("[Exception]", run.errors);
	}
}
