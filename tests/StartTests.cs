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
		var screens = HostRun.Screens(first.output);
		Assert.StartsWith("Classic_MainMenu", screens[0][0]);
		Assert.Equal(10000m, HostRun.Number(screens[0], Credits));
		decimal credits = HostRun.Number(screens[1], Credits), toNextLevel = HostRun.Number(screens[1], NextLevel);
		Assert.True(toNextLevel < 1600m);
		Assert.Contains("\"player_credits\":[\"s\",\"" + credits + "\"]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));

		// A new player would have 10,000 credits; the saved one's second spin, a bet of xp more, passes level 1's 1,600 and
		// leaves it that much short of level 2's 3,200.
		var second = HostRun.Screens(HostRun.Run(data, "show", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 12", "show", "quit").output);
		Assert.Equal(credits, HostRun.Number(second[0], Credits));
		Assert.Equal(3200m - 2 * (1600m - toNextLevel), HostRun.Number(second[1], NextLevel));
	}
}

public class StartOfflineTests
{
	[Fact]
	public void WithTheServerUnreachableTheGameStillReachesItsLobby()
	{
		var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var run = HostRun.RunWith(HostRun.NewDataDir(), "http://127.0.0.1:" + port, "show", "quit");
		Assert.Contains("scene: Classic_MainMenu", run.output);
		Assert.Contains("unreachable", run.errors);
		Assert.DoesNotContain("[Exception]", run.errors);
	}
}
