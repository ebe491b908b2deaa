using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// Progression (A3): player and machine experience from spins, and what a level pays.
public class A3Tests
{
	const string Credits = "label UI Root/HUD/Credits";
	const string Win = "label Machine/Controls/WinValue/Win";
	const string Popup = "Monolith Singleton (self-instantiated)/Windows/LevelupPopup";

	static List<string[]> Screens(string output)
	{
		var screens = new List<string[]>();
		foreach (string part in output.Split("scene: ").Skip(1))
			screens.Add(part.Split('\n').Select(l => l.Trim()).ToArray());
		return screens;
	}

	static decimal Number(string[] screen, string label)
	{
		string line = screen.FirstOrDefault(l => l.StartsWith(label + " = "));
		Assert.NotNull(line);
		string v = line.Substring(label.Length + 3).Trim('"').Replace(",", "");
		return v.Length == 0 ? 0 : decimal.Parse(v);
	}

	// A player who has played before, with the saved values given (PlayerPrefs key, type, value).
	static string PlayerWith(params (string key, string type, object value)[] saved)
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string path = Path.Combine(data, "PlayerPrefs.json");
		var prefs = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
		foreach (var (key, type, value) in saved)
			prefs[key] = JsonSerializer.SerializeToElement(new object[] { type, value });
		File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		return data;
	}

	[Fact]
	public void SpinPastTheThresholdShowsTheLevelUpPopupAndCollectCreditsItsReward()
	{
		string data = PlayerWith(("player_level", "i", 1), ("player_experience", "s", "99"));
		var run = HostRun.Run(data, "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 12", "show", "tap Collect", "wait 6", "show", "quit");
		var screens = Screens(run.output);
		Assert.Equal(2, screens.Count);
		Assert.Contains("windows: " + Popup, screens[0]);
		Assert.Equal(2m, Number(screens[0], "label " + Popup + "/Level"));
		decimal reward = Number(screens[0], "label " + Popup + "/Rewards/Reward");
		Assert.True(reward > 0);
		Assert.Contains("windows: none", screens[1]);
		Assert.Equal(Number(screens[0], Credits) + reward, Number(screens[1], Credits));
	}

	// A machine starts at level 1, needing 500 experience; each spin adds its bet, up to the throttle.
	[Fact]
	public void SpinAddsItsBetToTheMachinesExperience()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 12", "show", "quit");
		var screen = Screens(run.output).Single();
		decimal bet = Number(screen, "label Machine/Controls/TotalBet/betLabel");
		Assert.Contains("label MachineLeveling/Exp = \"" + (bet / 500m * 100m).ToString("F2") + "%\"", screen);
		Assert.DoesNotContain("[Exception]", run.errors);
	}
}
