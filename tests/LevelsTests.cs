using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// Progression: player and machine experience from spins, what a level pays, and achievement levels.
public class LevelsTests
{
	const string Credits = "label UI Root/HUD/Credits";
	const string Win = "label Machine/Controls/WinValue/Win";
	const string Popup = "Monolith Singleton (self-instantiated)/Windows/LevelupPopup";

	// The reels are forced (staff device) to stop where no free spins or minigame can start: a random free-spin trigger holds
	// the level-up popup until the free spins are played. Each picked symbol stands at least three places away from every
	// bonus and minigame symbol on its strip.
	[Fact]
	public void SpinPastTheThresholdShowsTheLevelUpPopupAndCollectCreditsItsReward()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 1), ("player_experience", "s", "1599"), HostRun.Picks("ReelsOne", "09", "06", "06", "07", "01"));
		var run = HostRun.RunOnStaffDevice(data, HostRun.Forced("ReelsOne", "tap Spin", "wait 12", "show", "tap Collect", "wait 6", "show"));
		var screens = HostRun.Screens(run.output);
		Assert.Equal(2, screens.Count);
		Assert.Contains("windows: " + Popup, screens[0]);
		Assert.Equal(2m, HostRun.Number(screens[0], "label " + Popup + "/Level"));
		decimal reward = HostRun.Number(screens[0], "label " + Popup + "/Rewards/Reward");
		Assert.True(reward > 0);
		Assert.Contains("windows: none", screens[1]);
		Assert.Equal(HostRun.Number(screens[0], Credits) + reward, HostRun.Number(screens[1], Credits));
	}

	// A second tap on Collect while the popup closes pays nothing more.
	[Fact]
	public void CollectTappedTwiceCreditsTheLevelUpRewardOnce()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 1), ("player_experience", "s", "1599"), HostRun.Picks("ReelsOne", "09", "06", "06", "07", "01"));
		var run = HostRun.RunOnStaffDevice(data, HostRun.Forced("ReelsOne", "tap Spin", "wait 12", "show", "tap Collect", "tap Collect", "wait 6", "show"));
		var screens = HostRun.Screens(run.output);
		decimal reward = HostRun.Number(screens[0], "label " + Popup + "/Rewards/Reward");
		Assert.True(reward > 0);
		Assert.Equal(HostRun.Number(screens[0], Credits) + reward, HostRun.Number(screens[1], Credits));
	}

	const string LevelUp = "sprite Monolith Singleton (self-instantiated)/MachineLeveling/LevelUp =";
	const string BonusPopup = "label Monolith Singleton (self-instantiated)/Windows/LoginBonusPopup/";

	// A machine levels up at the end of the spin that passes its need (500 at level 1): each 1,000-credit spin adds 43, the
	// cap (8.7% of the need), so the twelfth does it and its window shows. Back in the lobby the daily bonus (due again by the
	// lobby's own reset button, on an editor) pays 45 for the machine at level 2 and 40 for each of the 44 others (none saved
	// before: level 1), 1,805 (the Classic economy adds no periodic part). After a restart the saved level holds: the bonus,
	// made due again, still pays 1,805.
	// The reels are forced (staff device) on a small win: no free spins, and no losing-streak tip holding the window queue;
	// no tournament on ReelsOne, whose end on the real clock would bring its window.
	[Fact]
	public void TwelveSpinsLevelTheMachineUpAndTheLobbysBonusPaysItsRaisedBonusAlsoAfterARestart()
	{
		string data = NoTournamentOnReelsOne(("player_level", "i", 10), ("player_credits", "s", "100000"),
			("player_last_daily_credits", "s", DateTime.UtcNow.AddHours(-1).ToString("MM/dd/yyyy HH:mm:ss")),
			HostRun.Picks("ReelsOne", "09", "09", "09", "07", "01"));
		var commands = new List<string> { "wait 3", "tap Continue", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults" };
		for (int i = 0; i < 11; i++) commands.AddRange(new[] { "tap Spin", "wait 5" });
		commands.AddRange(new[] { "show", "tap Spin", "wait 2.5", "show", "wait 0.5", "show", "wait 0.5", "show", "tap Back", "wait 5",
			"tap BonusCollectCheat", "tap Continue", "tap DailyBonus", "wait 2", "show", "tap Collect", "wait 6", "show", "quit" });
		Environment.SetEnvironmentVariable("GAME_PLATFORM", "WindowsEditor");
		(string output, string errors) run, again;
		try
		{
			run = HostRun.RunOnStaffDevice(data, commands.ToArray());
			again = HostRun.RunOnStaffDevice(data, "wait 3", "tap Continue", "tap BonusCollectCheat", "tap DailyBonus", "wait 2", "show", "quit");
		}
		finally { Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
		var screens = HostRun.Screens(run.output);
		Assert.Equal(6, screens.Count);
		Assert.Equal("1 K", HostRun.Value(screens[0], "label Machine/Controls/TotalBet/betLabel"));
		Assert.DoesNotContain(screens[0], l => l.StartsWith(LevelUp));
		Assert.Contains(screens.Skip(1).Take(3), s => s.Any(l => l.StartsWith(LevelUp)));
		Assert.Equal(1805m, HostRun.Number(screens[4], BonusPopup + "Total"));
		// The collect also finishes the bronze daily-goal tier when the spins finished its machine goal; then it pays that too.
		JsonNode goals = JsonNode.Parse(JsonNode.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")))["dg_dailyGoals_data"][1].GetValue<string>());
		decimal tier = goals["dg_rewardcollected0"].GetValue<bool>() ? goals["dg_currentgoals"].AsArray().Take(3).Sum(g => decimal.Parse(g["goal_reward"].GetValue<string>())) : 0m;
		Assert.Equal(HostRun.Number(screens[4], Credits) + 1805m + tier, HostRun.Number(screens[5], Credits));
		Assert.Equal(1805m, HostRun.Number(HostRun.Screens(again.output).Single(), BonusPopup + "Total"));
	}

	// The rules of a machine level-up, in this process after the start: a spin adds its bet, at most 8.7% of the level's need
	// (a new player's 1,000 bet at level 1, need 500: 43; a second tap on Spin while the reels turn, a harmless slip, adds
	// nothing); the level rises at the end of the spin that passes the need (1,000 at level 2), carrying the rest over; and the
	// level holds through the server's reply to the data sent next (each reply loads the levels again) and through a return to
	// the lobby and into the machine again.
	[Fact]
	public void MachineLevelUpCapsEachSpinCarriesTheRestAndHoldsThroughAServerReplyAndAReturn()
	{
		HostRun.InProcess(NoTournamentOnReelsOne(), run =>
		{
			run("tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "tap Spin", "wait 12");
			var leveling = (MachineLeveling)InstantiatorManager.GetInstanceOfType(MachineLeveling.id);
			Assert.Equal(43, leveling.levelInfos["ReelsOne"].xp);
			for (int i = 0; i < 10; i++) leveling.addMachineXP("ReelsOne", 60);
			NotificationCenter.DefaultCenter.PostNotification(null, "OnSpinEnded");
			Assert.Equal(1, leveling.getMachineLevel("ReelsOne"));
			leveling.addMachineXP("ReelsOne", 60);
			NotificationCenter.DefaultCenter.PostNotification(null, "OnSpinEnded");
			Assert.Equal(2, leveling.getMachineLevel("ReelsOne"));
			Assert.Equal(1.6f, leveling.getMachineXPpercentage("ReelsOne"), 3);
			DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
			run("wait 2", "tap Back", "wait 5");
			Assert.Equal("Classic_MainMenu", Application.loadedLevelName);
			run("tap MachineDisplayRoot_ReelsOne", "wait 5");
			Assert.Equal("Classic_Game", Application.loadedLevelName);
			Assert.Equal(2, leveling.getMachineLevel("ReelsOne"));
			Assert.Equal(1.6f, leveling.getMachineXPpercentage("ReelsOne"), 3);
		});
	}

	const string Flyout = "label Achievement Level/AchievementFlyout(Clone)/Content/";

	// Achievement levels: a player who reached level 5 completes the first level's task at the start; its toast shows the task
	// done, the lobby shows the level reached, and its flyout lists the next level and its tasks. A second tap while the
	// flyout opens opens no second one.
	[Fact]
	public void AchievementTaskCompletesWithItsToastAndTheFlyoutListsTheNextLevel()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 5));
		var run = HostRun.Run(data, "show", "wait 2", "tap Achievement Level", "tap Achievement Level", "wait 1", "show", "tap AchievementFlyout(Clone)", "wait 1", "show", "quit");
		var screens = HostRun.Screens(run.output);
		string toast = "Monolith Singleton (self-instantiated)/Toasts/AchievementLevelBanner/";
		Assert.Contains("label " + toast + "Description = \"Reach Player Level 5\"", screens[0]);
		Assert.Contains("label " + toast + "Index = \"1.\"", screens[0]);
		Assert.Contains("sprite " + toast + "Check =", screens[0]);
		Assert.Contains("label Achievement Level/Name = \"LEVEL 2\"", screens[0]);
		Assert.Single(screens[1], l => l.StartsWith(Flyout + "Name = "));
		Assert.Contains(Flyout + "Name = \"LEVEL 3\"", screens[1]);
		Assert.Contains(Flyout + "Progress = \"0/2\"", screens[1]);
		Assert.Contains(Flyout + "Tasks/Task1/Description = \"Reach Player Level 10\"", screens[1]);
		Assert.Contains(Flyout + "Tasks/Task2/Description = \"Biggest Balance above 20 K Credits\"", screens[1]);
		Assert.DoesNotContain(screens[2], l => l.Contains("AchievementFlyout"));
	}

	// Below the task's target the task stays open: no toast, and the flyout shows the first level with nothing done.
	[Fact]
	public void AchievementTaskBelowItsTargetStaysOpen()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 2", "tap Achievement Level", "wait 1", "show", "quit");
		var screen = HostRun.Screens(run.output).Single();
		Assert.DoesNotContain(screen, l => l.Contains("AchievementLevelBanner"));
		Assert.Contains(Flyout + "Name = \"LEVEL 2\"", screen);
		Assert.Contains(Flyout + "Progress = \"0/1\"", screen);
		Assert.Contains(Flyout + "Tasks/Task1/Description = \"Reach Player Level 5\"", screen);
		Assert.Contains("sprite Achievement Level/AchievementFlyout(Clone)/Content/Tasks/Task1 = BrownButton", screen);
		Assert.DoesNotContain(screen, l => l.Contains("Task1/Check"));
	}

	// A player with the saved values given whose server's (and saved) tournament list holds none on ReelsOne: with one, Back
	// asks to confirm leaving whenever the player's place pays, which hangs on the real clock (the bots' scores grow with it).
	static string NoTournamentOnReelsOne(params (string, string, object)[] saved)
	{
		const string tournaments = "[[\"High Stakes Tournament\",1800,0,[\"FiveStar\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],2500]]";
		string data = HostRun.PlayerWith(saved.Append(("BYOCCachedDefs", "s", tournaments)).ToArray());
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":" + tournaments + "}");
		return data;
	}

	// A player whose reels ReelsOne stops on five 09s on the middle line (a big win), with the saved values given. The reels
	// are forced on a staff device (its debug panel); the spin itself is the player's. The run collects the login bonus,
	// spins once, goes back to the lobby and taps ReelsOne's collection bar; the commands given follow.
	static (string output, string errors) BigWinRun((string, string, object)[] saved, params string[] then)
	{
		string data = NoTournamentOnReelsOne(saved.Append(HostRun.Picks("ReelsOne", "09", "09", "09", "09", "09")).ToArray());
		return HostRun.RunOnStaffDevice(data, new[] { "wait 2", "tap Collect", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "show",
			"tap Back", "wait 8", "tap MachineDisplayRoot_ReelsOne/BigWinCollection", "wait 1", "show" }.Concat(then).Append("quit").ToArray());
	}

	const string Collection = "Monolith Singleton (self-instantiated)/Windows/BigWinCollectionInfoWindow/";

	// A big win is saved for its machine: back in the lobby, the tile's bar opens the collection showing it, the levels not
	// reached labelled with the win they ask. The bar of a machine never won on (the mistake) shows that none is collected.
	[Fact]
	public void ABigWinIsSavedAndTheTilesBarShowsItInTheCollection()
	{
		var screens = HostRun.Screens(BigWinRun(new (string, string, object)[0], "tap Close", "tap MachineDisplayRoot_Stacked/BigWinCollection", "wait 1", "show").output);
		decimal won = HostRun.Number(screens[0], Win);
		Assert.True(won >= 500m);
		Assert.Contains("label " + Collection + "MachineName = \"Reels One\"", screens[1]);
		Assert.Equal(won, HostRun.Number(screens[1], "label " + Collection + "BestBigWin"));
		Assert.Contains("label " + Collection + "Collection/Diamonds/3/Amount = \"50K\"", screens[1]);
		Assert.Contains("label " + Collection + "MachineName = \"Stacked\"", screens[2]);
		Assert.Contains("label " + Collection + "BestBigWin = \"No Collection Wins! Get Spinning!\"", screens[2]);
	}

	// A win below the machine's saved best leaves the best; a level that the best reaches is checked, on the tile and on the
	// collection screen, and the next is labelled.
	[Fact]
	public void ASmallerWinKeepsTheBestAndTheLevelsItReachedAreChecked()
	{
		var screens = HostRun.Screens(BigWinRun(new (string, string, object)[] { ("big_win_collection_machines", "s", "ReelsOne"), ("big_win_collection_ReelsOne", "s", "30000") }).output);
		Assert.True(HostRun.Number(screens[0], Win) < 30000m);
		Assert.Equal(30000m, HostRun.Number(screens[1], "label " + Collection + "BestBigWin"));
		Assert.Contains("sprite " + Collection + "Collection/Diamonds/2/Check =", screens[1]);
		Assert.Contains("label " + Collection + "Collection/Diamonds/3/Amount = \"50K\"", screens[1]);
		Assert.Contains("sprite Lobby UI/Machine Slider/Grid/MachineDisplayRoot_ReelsOne/BigWinCollection/Diamonds/2 =", screens[1]);
		Assert.DoesNotContain("sprite Lobby UI/Machine Slider/Grid/MachineDisplayRoot_ReelsOne/BigWinCollection/Diamonds/3 =", screens[1]);
	}
}
