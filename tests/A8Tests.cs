// Area A8: settings and services, run through the host as a player reaches them.
using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

public class A8Tests
{
	const string Windows = "Monolith Singleton (self-instantiated)/Windows/";

	// A player saved by one start who collected the daily bonus an hour ago, so no bonus window waits at the next start;
	// with server content, the server stand-in reads it from Server.json beside the player's data.
	static string ReturningPlayer(string serverContent = null)
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
		prefs["player_last_daily_credits"] = new JsonArray("s", DateTime.UtcNow.AddHours(-1).ToString("MM/dd/yyyy HH:mm:ss"));
		File.WriteAllText(file, prefs.ToJsonString());
		if (serverContent != null) File.WriteAllText(Path.Combine(data, "Server.json"), serverContent);
		return data;
	}

	static JsonNode Prefs(string data) { return JsonNode.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"))); }

	[Fact]
	public void SoundSwitchAndLanguageInTheSettingsWindowAreKeptAndHelpOpensOverIt()
	{
		string data = ReturningPlayer();
		var run = HostRun.Run(data, "wait 2", "tap SettingsButton", "wait 1", "show", "tap SoundOn", "tap Languages/English", "show", "quit");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: " + Windows + "SettingsWindow", shows[1]);
		Assert.Contains("label " + Windows + "SettingsWindow/Sound/SoundOn = \"sound_on\"", shows[1]);
		Assert.Contains("label " + Windows + "SettingsWindow/Sound/SoundOff = \"sound_off\"", shows[2]);
		Assert.DoesNotContain("Sound/SoundOn", shows[2]);
		Assert.Equal(0, (int)Prefs(data)["AudioPlaybackEnabled"][1]);
		Assert.Contains("label " + Windows + "SettingsWindow/Languages/English/Label = \"English\"", shows[1]);
		Assert.Equal("English", (string)Prefs(data)["Language"][1]);

		var again = HostRun.Run(data, "wait 2", "tap SettingsButton", "wait 1", "show", "tap SoundOff", "tap Help", "wait 1", "show",
			"tap HelpContents(Clone)/Close", "tap SettingsWindow/Close", "wait 1", "show", "quit");
		shows = again.output.Split("scene:");
		Assert.Contains("Sound/SoundOff = \"sound_off\"", shows[1]);
		Assert.Contains("SettingsWindow/Sound/SoundOn = \"sound_on\"", shows[2]);
		Assert.Contains("SettingsWindow/Help/HelpContents(Clone)/Rules = \"help_rules\"", shows[2]);
		Assert.DoesNotContain("SettingsWindow", shows[3]);
		Assert.Equal(1, (int)Prefs(data)["AudioPlaybackEnabled"][1]);
		Assert.DoesNotContain("[Exception]", again.errors);
	}

	[Fact]
	public void SaveProgressShowsTheServersSupportIdAndLinkCodeAndRestoreRefusesEmptyCodes()
	{
		string data = ReturningPlayer();
		var run = HostRun.Run(data, "wait 2", "tap SettingsButton", "wait 1", "tap SaveProgress", "wait 1", "show",
			"tap SaveProgressPopUp/Close", "tap SettingsButton", "wait 1", "tap RestoreProgress", "wait 1", "tap Send", "show", "quit");
		JsonNode prefs = Prefs(data);
		string support = (string)prefs["player_support"][1], link = (string)prefs["player_link_code"][1];
		Assert.Matches(@"^\d{4}-\d{4}-\d{4}$", support);
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: " + Windows + "SaveProgressPopUp", shows[1]);
		Assert.Contains("SaveProgressPopUp/Info = \"support_id: " + support + "\nlink_code: " + link + "\"", shows[1]);
		Assert.Contains("windows: " + Windows + "RestoreProgressPopUp", shows[2]);
		Assert.Contains("RestoreProgressPopUp/Error = \"Invalid Support Id or Link Code\"", shows[2]);
		Assert.Contains("label UI Root/HUD/Credits = \"600\"", shows[2]);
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
		Assert.Contains("MessagePopup/Close = \"close\"", shows[2]);
		Assert.Contains("not tappable " + Windows + "MessagePopup/Close", run.output);
		Assert.Contains("windows: none", shows[3]);
	}

	[Fact]
	public void TrackedEventsAndScheduledNotificationsArePrinted()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 2", "tap Collect", "wait 2", "quit");
		Assert.Contains("[Log] Analytics AmplitudePlugin: Start Session {", run.errors);
		Assert.Matches("Analytics AmplitudePlugin: Free Credits \\{.*\"Amount Collected\":400", run.errors);
		Assert.Contains("[Log] Local notification BONUS_CREDITS at ", run.errors);
	}
	[Fact]
	public void UpdatePromptOnceAVersionAndNewsFlashShowWhatTheServerSends()
	{
		string data = ReturningPlayer("{\"knobs\":{\"update_prompt\":{\"latest_version\":\"2.0\",\"url\":\"https://store.invalid/slots\",\"message\":\"Version 2.0 is out\"},"
			+ "\"news_flash\":{\"message\":\"Double XP this weekend\",\"expiration\":\"2099-01-01T00:00:00Z\"}}}");
		string file = Path.Combine(data, "PlayerPrefs.json");
		JsonNode prefs = Prefs(data);
		prefs["player_experience"] = new JsonArray("s", "50");
		File.WriteAllText(file, prefs.ToJsonString());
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
		Assert.Contains("new_flash_hash", (string)Prefs(data)["player_stats"][1]);
	}
	[Fact]
	public void TheStartInterstitialShowsOnlyToAPlayerWithAdsWhoseLevelUnlocksThem()
	{
		string data = ReturningPlayer();
		string file = Path.Combine(data, "PlayerPrefs.json");
		foreach (var (noAds, level, shown) in new[] { (2, 10, false), (0, 10, true), (0, 1, false) })
		{
			JsonNode prefs = Prefs(data);
			prefs["player_no_ads"] = new JsonArray("i", noAds);
			prefs["player_level"] = new JsonArray("i", level);
			File.WriteAllText(file, prefs.ToJsonString());
			var run = HostRun.Run(data, "wait 1", "quit");
			Assert.Equal(shown, run.errors.Contains("Chartboost: interstitial shown at prestitial"));
		}
	}
	[Fact]
	public void NotificationsSwitchedOffInSettingsScheduleNothingAfterABonus()
	{
		string data = ReturningPlayer();
		var run = HostRun.Run(data, "wait 2", "tap SettingsButton", "wait 1", "tap NotificationsOn", "show", "quit");
		Assert.Contains("label " + Windows + "SettingsWindow/Notifications/NotificationsOff = \"notifications_off\"", run.output);
		JsonNode prefs = Prefs(data);
		Assert.Equal(1, (int)prefs["notifications_off_NOTIFICATION_TYPE_ALL"][1]);
		prefs["player_last_daily_credits"] = new JsonArray("s", DateTime.UtcNow.AddHours(-5).ToString("MM/dd/yyyy HH:mm:ss"));
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), prefs.ToJsonString());

		var again = HostRun.Run(data, "wait 3", "tap Collect", "wait 3", "quit");
		Assert.Contains("Free Credits", again.errors);
		Assert.DoesNotContain("Local notification", again.errors);
	}
}
