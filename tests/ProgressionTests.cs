using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Lobby, progression, daily goals and settings: each run from the host's start.
public class ProgressionTests
{
	// Back in the lobby from a machine, the lobby shows the player's data again.
	[Fact]
	public void BackInTheLobbyFromAMachineShowsThePlayersLevel()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 4));
		var run = HostRun.Run(data, "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Back", "wait 5", "show", "quit");
		string[] lobby = HostRun.Screens(run.output).Single();
		Assert.Equal("Classic_MainMenu", lobby[0]);
		Assert.Contains("label GameControl/levelLabel = \"4\"", lobby);
		Assert.Contains("label Clubs UI/OnlinePlayers/statusLabel = \"ONLINE\"", lobby);
	}

	// Going to the background schedules the daily reminders; coming back shows the resume interstitial (a level-10 player
	// who sees ads): one more than a run that only waits.
	[Fact]
	public void GoingToTheBackgroundSchedulesRemindersAndComingBackShowsTheInterstitial()
	{
		(string key, string type, object value)[] player = { ("player_level", "i", 10), ("player_no_ads", "i", 1) };
		var waited = HostRun.Run(HostRun.PlayerWith(player), "wait 6", "quit");
		var away = HostRun.Run(HostRun.PlayerWith(player), "background 5", "quit");
		int Shown(string log) { return log.Split('\n').Count(l => l.Contains("Chartboost: interstitial shown at prestitial")); }
		Assert.Contains("back after 5s in the background", away.output);
		Assert.DoesNotContain("Local notification DAILY_REMINDER", waited.errors);
		Assert.Contains("Local notification DAILY_REMINDER", away.errors);
		Assert.DoesNotContain("#currency", away.errors);
		Assert.Equal(Shown(waited.errors) + 1, Shown(away.errors));
	}

	// A level-up in a machine completes the achievement task "Reach Player Level 5" in the same session: its toast shows
	// there after the daily goal's toast. The level-up window shows no max bet: the Classic bet ladder does not grow with the
	// player's level. The reels are forced (staff device) on a small win, with no free spins.
	[Fact]
	public void ALevelUpInAMachineCompletesTheAchievementTaskAndItsToastShows()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 4), ("player_experience", "s", "12799"),
			HostRun.Picks("ReelsOne", "09", "06", "06", "07", "01"));
		var run = HostRun.RunOnStaffDevice(data, "wait 2", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults",
			"tap Spin", "wait 5", "show", "wait 2", "show", "wait 2", "show", "wait 2", "show", "quit");
		var screens = HostRun.Screens(run.output);
		Assert.All(screens, s => Assert.Equal("Classic_Game", s[0]));
		Assert.Contains("label Machine/Controls/levelLabel = \"5\"", screens[0]);
		Assert.Contains(screens, s => s.Contains("windows: Monolith Singleton (self-instantiated)/Windows/LevelupPopup"));
		Assert.DoesNotContain(screens, s => s.Any(l => l.Contains("/LevelupPopup/Rewards/MaxBet")));
		Assert.Contains(screens, s => s.Contains("label Monolith Singleton (self-instantiated)/Toasts/AchievementLevelBanner/Description = \"Reach Player Level 5\""));
	}

	// A toast leaves after its time: the daily goal's toast, shown when the bonus is collected, is gone 6 seconds later.
	[Fact]
	public void AToastLeavesAfterItsTime()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Collect", "wait 1", "show", "wait 6", "show", "quit");
		var screens = HostRun.Screens(run.output);
		Assert.Contains(screens[0], l => l.Contains("/Toasts/DailyGoalsBannerToast/Goal/Text = \"Collect Bonus Credits\""));
		Assert.DoesNotContain(screens[1], l => l.Contains("/Toasts/"));
	}

	// A daily-goal tier finished inside a machine pays once: the bronze tier's first and third goals are done and its second
	// is to play any machine. In the machine a spin (a bonus spin of the daily bonus: it costs nothing; forced on the staff
	// device: no line pays) finishes it, its toast shows and its reward is added; after a restart the balance holds and nothing is paid again.
	[Fact]
	public void ATierFinishedInAMachineIsPaidOnce()
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "wait 3", "quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
		JsonNode goals = JsonNode.Parse(prefs["dg_dailyGoals_data"][1].GetValue<string>());
		JsonNode playAnyMachine = goals["dg_currentgoals"][1];
		playAnyMachine["goal_id"] = "goal_play_any_machine";
		playAnyMachine["goal_value"] = "1";
		goals["dg_currentgoals"][0]["goal_completed"] = true;
		goals["dg_currentgoals"][2]["goal_completed"] = true;
		decimal reward = 0;
		for (int i = 0; i < 3; i++) reward += decimal.Parse(goals["dg_currentgoals"][i]["goal_reward"].GetValue<string>());
		JsonArray challenges = JsonNode.Parse(prefs["ChallengeTrackerData"][1].GetValue<string>()).AsArray();
		JsonNode challenge = challenges.Single(c => c["id"].GetValue<int>() == playAnyMachine["goal_challenge"].GetValue<int>());
		challenge["subject"] = 2;
		challenge["target"] = "1";
		challenge["progress"] = "0";
		challenge["extra"] = "";
		prefs["dg_dailyGoals_data"][1] = goals.ToJsonString();
		prefs["ChallengeTrackerData"][1] = challenges.ToJsonString();
		File.WriteAllText(file, prefs.ToJsonString());
		HostRun.Save(data, HostRun.Picks("ReelsOne", HostRun.Losing));
		var commands = new List<string> { "wait 3", "tap Collect", "wait 6", "show", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger",
			"tap FixedResults", "tap Spin" };
		for (int i = 0; i < 8; i++) commands.AddRange(new[] { "wait 1.5", "show" });
		commands.Add("quit");
		var run = HostRun.RunOnStaffDevice(data, commands.ToArray());
		var again = HostRun.Run(data, "show", "quit");
		var screens = HostRun.Screens(run.output);
		decimal Credits(string[] screen) { return decimal.Parse(screen.Single(l => l.StartsWith("label UI Root/HUD/Credits = ")).Split('"')[1].Replace(",", "")); }
		Assert.Equal("Classic_Game", screens.Last()[0]);
		Assert.Contains(screens, s => s.Contains("label Monolith Singleton (self-instantiated)/Toasts/DailyGoalsBannerToast/Tier/Text = \"BRONZE TIER COMPLETED\""));
		Assert.Equal(Credits(screens[0]) + reward, Credits(screens.Last()));
		Assert.Equal(Credits(screens.Last()), Credits(HostRun.Screens(again.output).Single()));
		Assert.DoesNotContain("TIER COMPLETED", again.output);
	}

	// Behaviours placed where their code runs: a new player's spin tip in the machine, gone when a spin starts; a returning
	// player's update notice, dismissed for good by Close; the rebuy bonus's button an hour after a purchase, with its time
	// left, which opens the rebuy window.
	[Fact]
	public void SpinTipUpdateNoticeAndRebuyBonusShowWhereTheirCodeRuns()
	{
		var machine = HostRun.Screens(HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Spin", "show", "quit").output);
		Assert.Contains("label SpinHelp/Panel/Text = \"Tap SPIN to play!\"", machine[0]);
		Assert.DoesNotContain(machine[1], l => l.StartsWith("label SpinHelp/"));

		// The times are taken after the first start, which may wait out a tournament's end.
		string data = HostRun.PlayerWith(("player_level", "i", 3), HostRun.SaleSeen());
		HostRun.Save(data, ("player_last_daily_credits", "s", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss")),
			("player_last_purchase", "s", DateTime.UtcNow.AddHours(-1).ToString("MM/dd/yyyy HH:mm:ss")));
		string file = Path.Combine(data, "PlayerPrefs.json");
		JsonObject prefs = JsonNode.Parse(File.ReadAllText(file)).AsObject();
		prefs.Remove("popupSeen1");
		File.WriteAllText(file, prefs.ToJsonString());
		var lobby = HostRun.Screens(HostRun.Run(data, "wait 3", "show", "tap RebuyBonus/Button", "wait 1", "show", "tap UpdatePopup/Panel/Close", "quit").output);
		Assert.Contains("label UpdatePopup/Panel/Text = \"The game has been updated: enjoy the new machines and features!\"", lobby[0]);
		Assert.Contains(lobby[0], l => l.StartsWith("label RebuyBonus/Button/Timer = \"23:59:"));
		Assert.Contains("windows: Monolith Singleton (self-instantiated)/Windows/RebuyBonusWindow", lobby[1]);
		Assert.Contains("label Monolith Singleton (self-instantiated)/Windows/RebuyBonusWindow/Percent = \"+25%\"", lobby[1]);
		Assert.DoesNotContain("label UpdatePopup/", HostRun.Run(data, "wait 3", "show", "quit").output);
	}

	// The secret gift: the machine's teaser tells of it as the machine opens. A level-up that earns it shows the gift with the amount Economy
	// computed and pays it when it closes after its time: here (in this process, on a staff device whose forced spin levels
	// the player up) level 5, the first gift level of the Classic economy after the start. Its amount is 12,500: the Classic
	// branch's 10,000 starter went to level 1 (the first level step awards), and each later gift adds 2,500 or 5,000 in turn.
	[Fact]
	public void TheSecretGiftShowsItsLevelAndALevelThatEarnsItPaysItWhenItCloses()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 4), ("player_experience", "s", "12799"), HostRun.SaleSeen(),
			("player_last_daily_credits", "s", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss")),
			HostRun.Picks("ReelsOne", "09", "06", "06", "07", "01"));
		string output;
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "an-0000000000000005");
		try
		{
			output = HostRun.InProcess(data, run =>
			{
				run("tap MachineDisplayRoot_ReelsOne", "wait 2", "show", "wait 3", "tap DebugTrigger", "tap FixedResults");
				run("tap Spin", "wait 3", "show");
				decimal shown = App.Player.credits;
				run("wait 4", "show");
				Assert.Equal(5, App.Player.level);
				Assert.Equal(shown + 12500m, App.Player.credits);
			});
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
		}
		var machine = HostRun.Screens(output);
		Assert.Contains(machine[0], l => l.StartsWith("label Machine/Controls/GiftTeaser/Level = "));
		Assert.Contains("label Machine/Controls/SecretGiftAnimation/Amount = \"  12,500\"", machine[1]);
		Assert.DoesNotContain(machine[1], l => l.StartsWith("label Machine/Controls/SecretGift/"));
		Assert.DoesNotContain(machine[2], l => l.Contains("SecretGiftAnimation"));
		Assert.Contains(machine[2], l => l.StartsWith("label Machine/Controls/SecretGift/Level = "));
	}

	// A machine's own level and xp show on its lobby tile and in the level bar in the machine: ReelsOne is saved 5 xp short
	// of level 2, one spin (forced on the staff device: no line pays; its 1,000 bet adds 43, the cap of 8.7% of the need)
	// levels it up, the bar shows level 2 with its glow and the 38 xp carried over (of 1,000), and back in the lobby the tile
	// shows the same.
	[Fact]
	public void AMachinesLevelAndXpShowOnItsTileAndInTheMachine()
	{
		string data = HostRun.PlayerWith(("player_machine_scores", "s", "{\"ReelsOne\":{\"level\":1,\"xp\":495}}"),
			HostRun.Picks("ReelsOne", HostRun.Losing));
		var run = HostRun.RunOnStaffDevice(data, "wait 3", "show", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults",
			"tap Spin", "wait 5", "show", "tap Back", "wait 5", "show", "quit");
		var screens = HostRun.Screens(run.output);
		const string Tile = "label Lobby UI/Machine Slider/Grid/MachineDisplayRoot_ReelsOne/MachineLevel/";
		const string Bar = "Monolith Singleton (self-instantiated)/MachineLeveling/";
		Assert.Contains(Tile + "Level = \"1\"", screens[0]);
		Assert.Contains(Tile + "Exp = \"99.00%\"", screens[0]);
		Assert.Equal("Classic_Game", screens[1][0]);
		Assert.Contains("label " + Bar + "Level = \"2\"", screens[1]);
		Assert.Contains("label " + Bar + "Exp = \"3.80%\"", screens[1]);
		Assert.Contains(screens[1], l => l.StartsWith("sprite " + Bar + "LevelUpGlow"));
		Assert.Contains(Tile + "Level = \"2\"", screens[2]);
		Assert.Contains(Tile + "Exp = \"3.80%\"", screens[2]);
		Assert.DoesNotContain("Exception", run.errors);
	}

	// On entering a machine, before any spin, its controls show the player's level and xp and the level bar shows that
	// machine's own level: ReelsOne's 3, then Stacked's 6 (a level-7 player at 20,000 of 36,800 xp).
	[Fact]
	public void EnteringAMachineShowsThePlayersAndThatMachinesLevelsBeforeAnySpin()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 7), ("player_experience", "s", "20000"),
			("player_machine_scores", "s", "{\"ReelsOne\":{\"level\":3,\"xp\":100},\"Stacked\":{\"level\":6,\"xp\":200}}"));
		var screens = HostRun.Screens(HostRun.Run(data, "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Back", "wait 5",
			"tap MachineDisplayRoot_Stacked", "wait 5", "show", "quit").output);
		Assert.Equal(new[] { "3", "6" }, screens.Select(s => HostRun.Value(s, "label Monolith Singleton (self-instantiated)/MachineLeveling/Level")));
		Assert.All(screens, s => Assert.Equal(("7", "54%", "16800"), (HostRun.Value(s, "label Machine/Controls/levelLabel"),
			HostRun.Value(s, "label Machine/Controls/expLabel"), HostRun.Value(s, "label Machine/Controls/nextLevelLabel"))));
	}

	// The lobby's secret-gift indicator shows the level of the next gift and opens its window with that level; past the first
	// bonus-perk level it counts to a level ahead: a level-7 player's shows 10, as its window does.
	[Fact]
	public void ALevel7PlayersSecretGiftShowsALevelAhead()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 7), HostRun.SaleSeen(), ("player_last_daily_credits", "s", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss")));
		string[] lobby = HostRun.Screens(HostRun.Run(data, "wait 3", "tap LoginBonusPopup/Continue", "tap SecretGift", "wait 1", "show", "quit").output).Single();
		Assert.Equal("10", HostRun.Value(lobby, "label SecretGift/Level"));
		Assert.Equal("10", HostRun.Value(lobby, "label Monolith Singleton (self-instantiated)/Windows/SecretGiftWindow/Level"));
		Assert.Contains(lobby, l => l.StartsWith("label Monolith Singleton (self-instantiated)/Windows/SecretGiftWindow/Details = \"Reach Player Level 10"));
	}
}
