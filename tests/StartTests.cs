using System.IO;
using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerBootsToLobbyAndComesBackWithTheSameCredits()
	{
		string data = HostRun.NewDataDir();
		var first = HostRun.Run(data, "show", "quit");
		Assert.Contains("scene: Classic_MainMenu", first.output);
		Assert.DoesNotContain("[Exception]", first.errors);
		string credits = first.output.Split('\n').First(l => l.StartsWith("label UI Root/HUD/Credits"));
		string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
		Assert.Contains("\"player_credits\":[\"s\",\"600\"]", prefs);
		Assert.Contains("\"600\"", credits);

		var second = HostRun.Run(data, "show", "quit");
		Assert.Contains(credits, second.output);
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
