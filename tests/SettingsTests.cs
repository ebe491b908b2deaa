// Settings and services, run through the host as a player reaches them.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class SettingsTests
{
	const string Windows = "Monolith Singleton (self-instantiated)/Windows/";

	// A player saved by one start who collected the daily bonus (and the more-games bonus of level 5 on) an hour ago and has seen the sale, so no
	// bonus or sale window waits at the next start; with server content, the server stand-in reads it from Server.json beside the data.
	static string ReturningPlayer(string serverContent = null, string serverUrl = null, int level = 1)
	{
		string anHourAgo = DateTime.UtcNow.AddHours(-1).ToString("MM/dd/yyyy HH:mm:ss");
		string data = HostRun.PlayerOn(serverUrl, ("player_last_daily_credits", "s", anHourAgo), ("last_more_games", "s", anHourAgo), ("player_level", "i", level), HostRun.SaleSeen());
		if (serverContent != null) File.WriteAllText(Path.Combine(data, "Server.json"), serverContent);
		return data;
	}

	static JsonNode Prefs(string data) { return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"))); }

	// Opens the settings window from the lobby; the commands given follow.
	static (string output, string errors) FromSettings(string data, params string[] then) { return HostRun.Run(data, new[] { "wait 2", "tap SettingsButton", "wait 1" }.Concat(then).Append("quit").ToArray()); }

	[Fact]
	public void SoundSwitchAndLanguageInTheSettingsWindowAreKeptAndHelpOpensOverIt()
	{
		string data = ReturningPlayer();
		var run = FromSettings(data, "show", "tap SoundOn", "tap Languages/English", "show");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: " + Windows + "SettingsWindow", shows[1]);
		Assert.Contains("label " + Windows + "SettingsWindow/Sound/SoundOn = \"Sound: On\"", shows[1]);
		Assert.Contains("label " + Windows + "SettingsWindow/Sound/SoundOff = \"Sound: Off\"", shows[2]);
		Assert.DoesNotContain("Sound/SoundOn", shows[2]);
		Assert.Equal(0, (int)Prefs(data)["AudioPlaybackEnabled"][1]);
		Assert.Contains("label " + Windows + "SettingsWindow/Languages/English/Label = \"English\"", shows[1]);
		Assert.Equal("English", (string)Prefs(data)["Language"][1]);

		var again = FromSettings(data, "show", "tap SoundOff", "tap Help", "wait 1", "show",
			"tap HelpContents(Clone)/Close", "tap SettingsWindow/Close", "wait 1", "show");
		shows = again.output.Split("scene:");
		Assert.Contains("Sound/SoundOff = \"Sound: Off\"", shows[1]);
		Assert.Contains("SettingsWindow/Sound/SoundOn = \"Sound: On\"", shows[2]);
		Assert.Contains("SettingsWindow/Help/HelpContents(Clone)/Rules = \"Wins pay for matching symbols", shows[2]);
		Assert.DoesNotContain("SettingsWindow", shows[3]);
		Assert.Equal(1, (int)Prefs(data)["AudioPlaybackEnabled"][1]);
		Assert.DoesNotContain("[Exception]", again.errors);
	}

	[Fact]
	public void SaveProgressShowsTheServersSupportIdAndLinkCodeAndRestoreRefusesEmptyCodes()
	{
		string data = ReturningPlayer();
		var run = FromSettings(data, "tap SaveProgress", "wait 1", "show",
			"tap SaveProgressPopUp/Close", "tap SettingsButton", "wait 1", "tap RestoreProgress", "wait 1", "tap Send", "show");
		JsonNode prefs = Prefs(data);
		string support = (string)prefs["player_support"][1], link = (string)prefs["player_link_code"][1];
		Assert.Matches(@"^\d{4}-\d{4}-\d{4}$", support);
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: " + Windows + "SaveProgressPopUp", shows[1]);
		Assert.Contains("SaveProgressPopUp/Info = \"Support ID: " + support + "\nLink Code: " + link + "\"", shows[1]);
		Assert.Contains("windows: " + Windows + "RestoreProgressPopUp", shows[2]);
		Assert.Contains("RestoreProgressPopUp/Error = \"Invalid Support Id or Link Code\"", shows[2]);
		Assert.Contains("label UI Root/HUD/Credits = \"10,000\"", shows[2]);
	}

	[Fact]
	public void ServerMessagesShowOneAtATimeAndANewOnesButtonsWaitBeforeTheyTakeATap()
	{
		string data = ReturningPlayer("{\"messages\":[{\"message\":\"Weekend event on\",\"prompt\":\"OK\"},{\"message\":\"maintenance\",\"prompt\":\"OK_CLOSE\",\"localize\":true}]}");
		var run = HostRun.Run(data, "wait 2", "show", "tap MessagePopup/OK", "show", "tap MessagePopup/Close", "wait 2", "tap MessagePopup/Close", "show", "quit");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: " + Windows + "MessagePopup", shows[1]);
		Assert.Contains("MessagePopup/Message = \"Weekend event on\"", shows[1]);
		Assert.DoesNotContain("MessagePopup/Close", shows[1]);
		Assert.Contains("MessagePopup/Message = \"maintenance\"", shows[2]);
		Assert.Contains("MessagePopup/Close = \"Close\"", shows[2]);
		Assert.Contains("not tappable " + Windows + "MessagePopup/Close", run.output);
		Assert.Contains("windows: none", shows[3]);
	}

	[Fact]
	public void UpdatePromptOnceAVersionAndNewsFlashShowWhatTheServerSends()
	{
		string data = ReturningPlayer("{\"knobs\":{\"update_prompt\":{\"latest_version\":\"2.0\",\"url\":\"https://store.invalid/slots\",\"message\":\"Version 2.0 is out\"},"
			+ "\"news_flash\":{\"message\":\"Double XP this weekend\",\"expiration\":\"2099-01-01T00:00:00Z\"}}}");
		HostRun.Save(data, ("player_experience", "s", "50"));
		var run = HostRun.Run(data, "show", "tap UpdateAppPrompt/Button", "wait 2", "show", "tap Continue", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("UpdateAppPrompt/Message = \"Version 2.0 is out\"", shows[1]);
		Assert.Contains("[OpenURL] https://store.invalid/slots", run.output);
		Assert.DoesNotContain("UpdateAppPrompt", shows[2]);
		Assert.Contains("windows: " + Windows + "ErrorPopup", shows[2]);
		Assert.Contains("ErrorPopup/Message = \"Double XP this weekend\"", shows[2]);
		Assert.Contains("windows: none", shows[3]);

		var again = HostRun.Run(data, "wait 2", "show", "quit");
		Assert.DoesNotContain("UpdateAppPrompt", again.output);
		Assert.DoesNotContain("Double XP this weekend", again.output);
		Assert.Contains("new_flash_hash", (string)Prefs(data)["player_stats"][1]);
	}
	[Fact]
	public void TheStartInterstitialShowsOnlyToAPlayerWithAdsWhoseLevelUnlocksThem()
	{
		string data = ReturningPlayer();
		foreach (var (noAds, level, shown) in new[] { (2, 10, false), (0, 10, true), (0, 1, false) })
		{
			HostRun.Save(data, ("player_no_ads", "i", noAds), ("player_level", "i", level));
			var run = HostRun.Run(data, "wait 1", "quit");
			Assert.Equal(shown, run.errors.Contains("Chartboost: interstitial shown at prestitial"));
		}
	}
	[Fact]
	public void NotificationsSwitchedOffInSettingsScheduleNothingAfterABonus()
	{
		string data = ReturningPlayer();
		var run = FromSettings(data, "tap NotificationsOn", "show");
		Assert.Contains("label " + Windows + "SettingsWindow/Notifications/NotificationsOff = \"Notifications: Off\"", run.output);
		Assert.Equal(1, (int)Prefs(data)["notifications_off_NOTIFICATION_TYPE_ALL"][1]);
		HostRun.Save(data, ("player_last_daily_credits", "s", DateTime.UtcNow.AddHours(-5).ToString("MM/dd/yyyy HH:mm:ss")));

		var again = HostRun.Run(data, "wait 3", "tap Collect", "wait 3", "quit");
		Assert.Contains("Free Credits", again.errors);
		Assert.DoesNotContain("Local notification", again.errors);
	}

	// Restoring brings back the other player's progress with its machine levels: its ReelsOne at level 3 makes the lobby's bonus
	// (made due by its reset button, on an editor) 1,810, 50 for ReelsOne and 40 for each of the 44 others.
	[Fact]
	public void RestoringWithAnotherPlayersSupportIdAndLinkCodeBringsThatPlayerBackAfterAMissingDashIsRefused()
	{
		// Two devices, one server: the saved player's and the other's starts talk to the same stand-in.
		var server = HostRun.StartServer();
		try
		{
			string saved = HostRun.PlayerOn(server.Url, ("player_machine_scores", "s", "{\"ReelsOne\":{\"level\":3,\"xp\":7}}")), other = ReturningPlayer(null, server.Url);
			var first = HostRun.RunWith(saved, server.Url, "wait 2", "tap Collect", "wait 2", "tap SettingsButton", "wait 1", "tap SaveProgress", "wait 1", "show", "quit");
			var codes = System.Text.RegularExpressions.Regex.Match(first.output, "Support ID: (\\S+)\nLink Code: (\\d+)");
			string support = codes.Groups[1].Value, link = codes.Groups[2].Value;
			Environment.SetEnvironmentVariable("GAME_PLATFORM", "WindowsEditor");
			var run = HostRun.RunWith(other, server.Url, "wait 2", "tap SettingsButton", "wait 1", "tap RestoreProgress", "wait 1",
				"type SupportId " + support.Substring(0, 4), "type LinkCode " + link, "tap Send", "show",
				"type SupportId " + support.Substring(4), "tap Send", "wait 2", "show", "tap SuccessProgressPopup/OK", "wait 3", "show",
				"tap SaveProgressPopUp/Close", "tap BonusCollectCheat", "tap DailyBonus", "wait 2", "show", "quit");
			string[] shows = run.output.Split("scene:");
			Assert.Contains("RestoreProgressPopUp/Error = \"Invalid Support Id, add dashes eg. 1234-5678-9100\"", shows[1]);
			Assert.Contains("windows: " + Windows + "SuccessProgressPopup", shows[2]);
			Assert.Contains("SaveProgressPopUp/Info = \"Support ID: " + support + "\nLink Code: " + link + "\"", shows[3]);
			// The saved player's 10,000 and its daily bonus of 1,810, not the other's 10,000.
			Assert.Contains("label UI Root/HUD/Credits = \"11,810\"", shows[3]);
			Assert.Equal(support, (string)Prefs(other)["player_support"][1]);
			Assert.Contains("label " + Windows + "LoginBonusPopup/Total = \"1,810\"", shows[4]);
		}
		finally { server.Stop(); Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
	}

	[Fact]
	public void RateUsFeedbackPaysTheThankYouCreditsAndTheFlowWaitsThreeDaysBeforeAskingAgain()
	{
		string data = ReturningPlayer(level: 8);
		var run = FromSettings(data, "tap RateUs", "wait 1", "show", "tap No", "tap Submit", "show",
			"tap Collect", "wait 3", "show");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("RatingsFlow/AreYouEnjoyingWindow/Question = \"Are you enjoying the game?\"", shows[1]);
		Assert.Contains("RatingsFlow/ImprovementReceipt/Amount = \"4000\"", shows[2]);
		Assert.DoesNotContain("RatingsFlow", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"14,000\"", shows[3]);

		var again = FromSettings(data, "tap RateUs", "wait 1", "show");
		Assert.DoesNotContain("RatingsFlow", again.output.Split("scene:")[1]);
	}

	[Fact]
	public void RateUsOpensTheStoreOrIsPutOffForAPlayerOfLevel8AndAsksNothingBelowIt()
	{
		string data = ReturningPlayer(level: 8);
		var run = FromSettings(data, "tap RateUs", "wait 1", "tap Yes", "show", "tap Rate", "show");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("RatingsFlow/RateUsPrompt/Question = \"Rate Us\"", shows[1]);
		Assert.DoesNotContain("AreYouEnjoyingWindow", shows[1]);
		Assert.Contains("[OpenURL] market://details?id=game", run.output);
		Assert.DoesNotContain("RatingsFlow", shows[2]);
		Assert.Equal(1, (int)Prefs(data)["ratings_has_rated"][1]);

		string later = ReturningPlayer(level: 8);
		var cancel = FromSettings(later, "tap RateUs", "wait 1", "tap Yes", "tap Later", "show");
		Assert.DoesNotContain("RatingsFlow", cancel.output.Split("scene:")[1]);
		Assert.Equal(1, (int)Prefs(later)["ratings_times_canceled"][1]);

		var low = FromSettings(ReturningPlayer(level: 7), "tap RateUs", "wait 1", "show");
		Assert.DoesNotContain("RatingsFlow", low.output.Split("scene:")[1]);
	}

	[Fact]
	public void ToastsShowOneAtATimeInTheirOrderAndATapEndsTheOneShowing()
	{
		string data = ReturningPlayer(level: 10);
		HostRun.Save(data, ("player_last_daily_credits", "s", DateTime.UtcNow.AddDays(-1).ToString("MM/dd/yyyy HH:mm:ss")));
		// Collecting the bonus completes a daily goal (its toast) and, past level 10, earns club points (theirs, queued as the window closes).
		var run = HostRun.Run(data, "wait 2", "tap Collect", "wait 3", "show", "tap DailyGoalsBannerToast", "wait 0.5", "show", "quit");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("Toasts/DailyGoalsBannerToast/Goal/Text = \"Collect Bonus Credits\"", shows[1]);
		Assert.DoesNotContain("ClubPointsToast", shows[1]);
		Assert.Contains("Toasts/ClubPointsToast/Type = \"Daily Bonus\"", shows[2]);
	}

	[Fact]
	public void TheMachinesHelpButtonTakesItToFullScreenWithTheHelpAndItsPaylinesAndExitBringsItBack()
	{
		var run = HostRun.Run(ReturningPlayer(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap FullScreenHelp/Help", "wait 1", "show",
			"tap FullScreenHelp/Exit", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene:");
		Assert.DoesNotContain("FullScreenHelp/Exit", shows[1]);
		Assert.Contains("label FullScreenHelp/HelpContents(Clone)/Rules = \"Wins pay for matching symbols", shows[2]);
		Assert.Contains("label FullScreenHelp/Exit = \"Back\"", shows[2]);
		// ReelsOne's 20 lines, a square a reel each; 7 of them run on reel one's top row.
		Assert.Equal(100, shows[2].Split("FullScreenHelp/Lines/LineHelpBlock(Clone)/square").Length - 1);
		Assert.Equal(7, shows[2].Split("LineHelpBlock(Clone)/square00 ").Length - 1);
		Assert.DoesNotContain("HelpContents", shows[3]);
		Assert.DoesNotContain("FullScreenHelp/Exit", shows[3]);
		Assert.DoesNotContain("FullScreenHelp/Lines", shows[1] + shows[3]);
	}

	// Ten low-bet losing spins (auto-spin, forced by a staff device's reel override; the help button is refused meanwhile) bring
	// the max-bet tip; the eleventh, the video offer; once it is watched a losing spin arms 2X and the next win pays twice.
	[Fact]
	public void AfterTenLowBetLosingSpinsTheMaxBetTipThenTheVideoOfferShowAndTheWatchedVideoDoublesTheNextWin()
	{
		string data = ReturningPlayer(level: 10);
		// Credits for fourteen spins at the lowest bet (50 a line on ReelsOne's 20 lines); three 09s pay 35 a line bet.
		const int start = 20000, cost = 50 * 20, pay = 35 * 50;
		// The lucky day is first rolled when a saved player is loaded, at this run (1 in 16; its 100 lucky spins hold the video offer back): saved as rolled today, none is due.
		HostRun.Save(data, ("player_no_ads", "i", 0), ("lucky_day_last_roll", "s", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss")), ("player_credits", "s", start.ToString()), HostRun.Picks("ReelsOne", "09", "05", "06", "07", "01"));
		var run = HostRun.RunOnStaffDevice(data, "wait 1", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults", "hold Spin 3", "tap Help",
			"wait 60", "show", "tap Dim", "wait 3", "tap Spin", "wait 5", "show", "tap Watch", "tap Spin", "wait 5", "show",
			// Three 09s from the left: the picks' first five changes only count the pickers.
			"tap ReelOverride/reel1", "tap ReelOverride/reel1", "tap ReelOverride/reel1", "tap ReelOverride/reel1",
			"tap ReelOverride/reel2", "tap ReelOverride/reel2", "tap ReelOverride/reel2", "tap Spin", "wait 6", "show", "tap Spin", "wait 6", "show", "quit");
		string[] shows = run.output.Split("scene:");
		string credits = "UI Root/HUD/Credits = ", win = "Controls/WinValue/Win = ", spin = "Controls/Spin/spinLabel = ";
		Assert.Contains(credits + "\"" + (start - 10 * cost).ToString("n0") + "\"", shows[1]);
		Assert.Contains("label Tutorials/Panel/MaxBetTip/Text = \"Bet more for bigger wins: try Max Bet!\"", shows[1]);
		Assert.DoesNotContain("HelpContents", shows[1]);
		Assert.DoesNotContain("MaxBetTip", shows[2]);
		Assert.Contains("WatchVideosPopupStandalone/Watch = \"Watch\"", shows[2]);
		// Watch shows the video through the AppLovin stand-in, whose close grants the reward: 2X is armed.
		foreach (string line in new[] { "[Log] AppLovin: rewarded video shown", "[Log] AppLovin: rewarded video closed", "[Log] Ads: rewarded video watched" })
			Assert.Contains(line, run.errors);
		Assert.Contains(spin + "\"2X\"", shows[3]);
		Assert.Contains(credits + "\"" + (start - 12 * cost).ToString("n0") + "\"", shows[3]);
		Assert.Contains(win + "\"" + (2 * pay).ToString("n0") + "\"", shows[4]);
		Assert.Contains(credits + "\"" + (start - 13 * cost + 2 * pay).ToString("n0") + "\"", shows[4]);
		Assert.Contains(spin + "\"SPIN!\"", shows[4]);
		Assert.Contains(win + "\"" + pay.ToString("n0") + "\"", shows[5]);
		Assert.Contains(credits + "\"" + (start - 14 * cost + 3 * pay).ToString("n0") + "\"", shows[5]);
	}
}
