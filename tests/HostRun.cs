// Runs the host as a player starts it: a separate process, commands on standard input, output read back.
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Xunit;

static class HostRun
{
	/// A fresh folder for a player's saved data.
	public static string NewDataDir()
	{
		PastATournamentsEnd();
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// The lobby's tournaments run from midnight on the real clock, 20 or 30 minutes each, and end 5 s past a ten-minute mark:
	/// a test across an end meets its windows and its next tournament. A test that starts less than 90 s before one waits it out.
	static void PastATournamentsEnd()
	{
		double toEnd = (605 - DateTime.Now.TimeOfDay.TotalSeconds % 600) % 600;
		if (toEnd < 90) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(toEnd + 2));
	}

	/// A server stand-in of the test's own on a free port of 127.0.0.1, for starts that share it (its Url goes to RunWith).
	public static GameServer.Server StartServer() { return GameHost.StartServer(); }

	/// A copy of the game's Resources in a fresh folder, for a run (GAME_RESOURCES) on data a test changes.
	public static string CopyOfResources()
	{
		string from = Path.Combine(AppContext.BaseDirectory, "Resources"), resources = Path.Combine(NewDataDir(), "Resources");
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(resources, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return resources;
	}

	/// Starts the host with the given saved-data folder, types the commands, and returns standard output and error.
	public static (string output, string errors) Run(string dataDir, params string[] commands) { return RunWith(dataDir, null, commands); }

	/// The same on a staff test device (an id on AllowedDevices' list), where the machine's debug panel and its reel override
	/// open: the picks saved in PlayerPrefs "fixedResults_<machine>" (a symbol a reel, middle row) are forced once FixedResults is ticked.
	public static (string output, string errors) RunOnStaffDevice(string dataDir, params string[] commands) { return Start(dataDir, null, "an-0000000000000005", commands); }

	/// A player who has played before, with the saved values given (PlayerPrefs key, type, value).
	public static string PlayerWith(params (string key, string type, object value)[] saved) { return PlayerOn(null, saved); }

	/// The same, saved by a start against the server at the given address (null: the host's own stand-in).
	public static string PlayerOn(string serverUrl, params (string key, string type, object value)[] saved)
	{
		string data = NewDataDir();
		RunWith(data, serverUrl, "quit");
		Save(data, saved);
		return data;
	}

	/// A saved value for a non-buyer: the reminder sale, seen and good for a day, so no new sale is drawn and no sale window opens at the start.
	public static (string key, string type, object value) SaleSeen()
	{
		return ("player_current_sale", "s", new Sale { saleType = SaleType.non_purchasers_reminder, seen = true, expirationTime = DateTime.UtcNow.AddDays(1) }.Encode());
	}

	/// Puts the values given (PlayerPrefs key, type, value) into a player's saved data.
	public static void Save(string dataDir, params (string key, string type, object value)[] saved)
	{
		string path = Path.Combine(dataDir, "PlayerPrefs.json");
		var prefs = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
		foreach (var (key, type, value) in saved)
			prefs[key] = JsonSerializer.SerializeToElement(new object[] { type, value });
		File.WriteAllText(path, JsonSerializer.Serialize(prefs));
	}

	/// A saved BYOC tournament (an entry of BYOCTournamentData) on the machine given, ending at the time given, prize pool 10000: the player's score, and the bots'.
	public static string Tournament(string name, string machine, DateTime end, string score, params string[] bots)
	{
		string at = end.ToString("o");
		return "{\"name\":\"" + name + "\",\"machines\":[\"" + machine + "\"],\"prize\":\"10000\",\"playerScore\":\"" + score + "\",\"timeEnd\":\"" + at + "\",\"lastTimestamp\":\"" + at
			+ "\",\"bots\":[" + string.Join(",", bots.Select(b => "{\"score\":\"" + b + "\",\"behavior\":0}")) + "]}";
	}

	/// What each `show` printed, in order.
	public static string[] Shows(string output) { return output.Split("scene: ").Skip(1).ToArray(); }

	/// The same, each as its trimmed lines.
	public static List<string[]> Screens(string output) { return Shows(output).Select(s => s.Split('\n').Select(l => l.Trim()).ToArray()).ToList(); }

	/// The text of a label on a screen, without thousands separators.
	public static string Value(string[] screen, string label)
	{
		string line = screen.FirstOrDefault(l => l.StartsWith(label + " = "));
		Assert.NotNull(line);
		return line.Substring(label.Length + 3).Trim('"').Replace(",", "");
	}

	/// A label's number; one the game shortens ("1 K", "7.2 K", "5 B") is read back to its whole value.
	public static decimal Number(string[] screen, string label)
	{
		string v = Value(screen, label);
		int tier = v.Length == 0 ? 0 : "KMBT".IndexOf(v[^1]) + 1;
		if (tier > 0) return decimal.Parse(v[..^1]) * (decimal)Math.Pow(1000, tier);
		return v.Length == 0 ? 0 : decimal.Parse(v);
	}

	/// What the game's own tracking reported for each finished spin, in order.
	public static List<JsonElement> SpinsTracked(string log)
	{
		const string tag = "Analytics AmplitudePlugin: Spin Complete ";
		return log.Split('\n').Where(l => l.Contains(tag)).Select(l => JsonDocument.Parse(l.Substring(l.IndexOf(tag) + tag.Length)).RootElement.Clone()).ToList();
	}

	/// The saved picks (a symbol a reel) a machine's reel override forces once FixedResults is ticked.
	public static (string, string, object) Picks(string machine, params string[] symbols) { return ("fixedResults_" + machine, "s", JsonSerializer.Serialize(symbols)); }

	/// Opens the machine, then its debug panel, and ticks FixedResults; the commands given follow.
	public static string[] Forced(string machine, params string[] then) { return new[] { "tap MachineDisplayRoot_" + machine, "wait 8", "tap DebugTrigger", "tap FixedResults" }.Concat(then).Append("quit").ToArray(); }

	/// ReelsOne picks whose every stop shows no wild, bonus or minigame symbol: no line pays, no feature starts.
	public static readonly string[] Losing = { "09", "05", "06", "07", "01" };

	/// Starts the game in this test process on the saved-data folder given; GameHost.Execute plays it, ShutdownInProcess ends it.
	/// What the game works out once a process (whether it runs on a staff device, the sales', the Vault's, high-roller
	/// mode's and the daily goals' set-up) is forgotten before and after, as a new process would.
	public static void BootInProcess(string dataDir)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		ForgetOnceAProcess();
		UnityEngine.Engine.Reset();
		GameHost.Boot();
	}

	/// Commands typed, in order, into a game started in this process.
	public delegate void Commands(params string[] commands);

	/// Starts the game in this process on the data given; play types its commands. Returns what was printed.
	public static string InProcess(string dataDir, Action<Commands> play)
	{
		var output = new StringWriter();
		BootInProcess(dataDir);
		try { play(commands => { foreach (string c in commands) GameHost.Execute(c, output); }); }
		finally { ShutdownInProcess(); }
		return output.ToString();
	}

	public static void ShutdownInProcess()
	{
		GameHost.Shutdown();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		ForgetOnceAProcess();
	}

	static void ForgetOnceAProcess()
	{
		foreach (var (type, flag) in new[] { (typeof(AllowedDevices), "cached"), (typeof(SaleWindowManager), "initialized"), (typeof(SalesHandler), "_initialized"),
			(typeof(TheVaultController), "_initialized"), (typeof(TheVaultController), "_VaultEconomy"), (typeof(VaultEconomy), "_VaultPack"), (typeof(HighRollerManager), "initialized"),
			(typeof(DailyGoalsManager), "<initialized>k__BackingField"), (typeof(CurrencyMode), "initialized"), (typeof(FD), "created") })
			type.GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SLCWrapper.isQuitting = false;
		ChallengeManager.created = false;
		DailyGoalsManager.created = false;
		((System.Collections.IList)typeof(CurrencyMode).GetField("creditBetSessions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	/// The same against the server at the given address, instead of the stand-in the host starts.
	public static (string output, string errors) RunWith(string dataDir, string serverUrl, params string[] commands) { return Start(dataDir, serverUrl, null, commands); }

	static (string output, string errors) Start(string dataDir, string serverUrl, string deviceId, string[] commands)
	{
		var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory
		};
		start.Environment["GAME_DATA_DIR"] = dataDir;
		start.Environment.Remove("GAME_SERVER_URL");
		if (serverUrl != null) start.Environment["GAME_SERVER_URL"] = serverUrl;
		if (deviceId != null) start.Environment["GAME_DEVICE_ID"] = deviceId;
		using (Process p = Process.Start(start))
		{
			var errors = p.StandardError.ReadToEndAsync();
			var output = p.StandardOutput.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.Close();
			if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException("the host did not quit"); }
			return (output.Result, errors.Result);
		}
	}
}
