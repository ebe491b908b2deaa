using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// Lobby, progression, daily goals and settings (issue 20): each run from the host's start.
public class ProgressionTests
{
	static List<string[]> Screens(string output)
	{
		var screens = new List<string[]>();
		foreach (string part in output.Split("scene: ").Skip(1))
			screens.Add(part.Split('\n').Select(l => l.Trim()).ToArray());
		return screens;
	}

	// Back in the lobby from a machine, the lobby shows the player's data again.
	[Fact]
	public void BackInTheLobbyFromAMachineShowsThePlayersLevel()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 4));
		var run = HostRun.Run(data, "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Back", "wait 5", "show", "quit");
		string[] lobby = Screens(run.output).Single();
		Assert.Equal("Classic_MainMenu", lobby[0]);
		Assert.Contains("label GameControl/levelLabel = \"4\"", lobby);
		Assert.Contains("label Clubs UI/OnlinePlayers/statusLabel = \"ONLINE\"", lobby);
	}

	// The machines' sound set starts its sound player and follows the scenes: no error at boot, in a machine or back.
	[Fact]
	public void TheSoundSetHasItsSoundPlayer()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Back", "wait 5", "quit");
		Assert.Contains("SlotsSounds :: Loaded", run.errors);
		Assert.DoesNotContain("soundManagerPrefab not set", run.errors);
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
		Assert.Equal(Shown(waited.errors) + 1, Shown(away.errors));
	}

	// A level-up in a machine completes the achievement task "Reach Player Level 5" in the same session: its toast shows
	// there after the daily goal's toast. The reels are forced (staff device) on a small win, with no free spins.
	[Fact]
	public void ALevelUpInAMachineCompletesTheAchievementTaskAndItsToastShows()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 4), ("player_experience", "s", "749"),
			("fixedResults_ReelsOne", "s", JsonSerializer.Serialize(new[] { "09", "06", "06", "07", "01" })));
		var run = HostRun.RunOnStaffDevice(data, "wait 2", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults",
			"tap Spin", "wait 5", "show", "wait 2", "show", "wait 2", "show", "wait 2", "show", "quit");
		var screens = Screens(run.output);
		Assert.All(screens, s => Assert.Equal("Classic_Game", s[0]));
		Assert.Contains("label Machine/Controls/levelLabel = \"5\"", screens[0]);
		Assert.Contains(screens, s => s.Contains("label Monolith Singleton (self-instantiated)/Toasts/AchievementLevelBanner/Description = \"Reach Player Level 5\""));
	}

	// A toast leaves after its time: the daily goal's toast, shown when the bonus is collected, is gone 6 seconds later.
	[Fact]
	public void AToastLeavesAfterItsTime()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Collect", "wait 1", "show", "wait 6", "show", "quit");
		var screens = Screens(run.output);
		Assert.Contains(screens[0], l => l.Contains("/Toasts/DailyGoalsBannerToast/Goal/Text = \"Collect Bonus #currency\""));
		Assert.DoesNotContain(screens[1], l => l.Contains("/Toasts/"));
	}
}
