// Daily bonuses and goals, run through the host as a player reaches them.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test scripts a player through the host, mostly as a separate process on a fresh saved-data
/// folder, and asserts on the scene dumps that each `show` prints. Tests that reuse one folder
/// across runs check what the first run saved.
/// </summary>
public class DailyBonusesTests
{
	/// <summary>
	/// This is the window path that prefixes every label of the login bonus popup in the dumps.
	/// </summary>
	const string Popup = "Monolith Singleton (self-instantiated)/Windows/LoginBonusPopup";

	// A player saved by one start, with the last daily collect moved to the given hours ago.
	static string PlayerCollectedHoursAgo(double hours, string happyHour = null, string serverUrl = null)
	{
		// The times are taken after the first start, which may wait out a tournament's end.
		string data = HostRun.PlayerOn(serverUrl);
		// The time is written in UTC in the "MM/dd/yyyy HH:mm:ss" layout. The tests expect an hour
		// ago to leave "READY IN: 2:59:" and five hours ago to make the bonus due, which fits the
		// 3:59 countdown seen right after a collect.
		HostRun.Save(data, ("player_last_daily_credits", "s", DateTime.UtcNow.AddHours(-hours).ToString("MM/dd/yyyy HH:mm:ss")));
		// The start time here is local rather than UTC. The id goes into the JSON text unescaped,
		// so it must not contain a quote.
		if (happyHour != null) HostRun.Save(data, ("current_happy_hour", "s", "{\"id\":\"" + happyHour + "\",\"starting\":\"" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "\"}"));
		return data;
	}

	[Fact]
	public void LoginBonusShowsOnTheFirstStartAndCollectCreditsIt()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 3", "show", "tap Collect", "wait 6", "show", "quit");
		// Text before the first `show` lands in element 0, so shows[1] is the first dump, shows[2]
		// the second, and so on.
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: " + Popup, shows[1]);
		Assert.Contains("label " + Popup + "/LoginBonusGroup/LoginGroup/Amount = \"1,800\"", shows[1]);
		Assert.Contains("label " + Popup + "/Total = \"1,800\"", shows[1]);
		// 10,000 is the balance of a new player before anything is collected.
		Assert.Contains("label UI Root/HUD/Credits = \"10,000\"", shows[1]);
		Assert.Contains("windows: none", shows[2]);
		// 10,000 plus the 1,800 bonus makes 11,800.
		Assert.Contains("label UI Root/HUD/Credits = \"11,800\"", shows[2]);
		Assert.Contains("label DailyBonus/Timer = \"READY IN: 3:59:", shows[2]);
		Assert.Contains("Choose a machine for your 5 bonus spins", shows[2]);
		Assert.DoesNotContain("at LoginBonusPopup", run.errors);
	}

	[Fact]
	public void DailyBonusCollectedEarlyIsRefusedAndTheCountdownShows()
	{
		// The bonus was collected an hour ago, so the first dump has no popup. Tapping DailyBonus
		// opens it anyway, with a countdown and nothing to pay, and Continue closes it.
		var run = HostRun.Run(PlayerCollectedHoursAgo(1), "wait 3", "show", "tap DailyBonus", "wait 2", "show", "tap Collect", "tap Continue", "show", "quit");
		string[] shows = run.output.Split("scene:");
		Assert.Contains("windows: none", shows[1]);
		Assert.Contains("label DailyBonus/Timer = \"READY IN: 2:59:", shows[1]);
		Assert.Contains("windows: " + Popup, shows[2]);
		Assert.Contains("label " + Popup + "/LoginBonusGroup/Timer = \"READY IN: 2:59:", shows[2]);
		Assert.Contains("label " + Popup + "/Total = \"0\"", shows[2]);
		// The whole output is searched because the tap itself prints this line between dumps; it
		// shows the Collect button was inactive.
		Assert.Contains("no active object Collect", run.output);
		Assert.Contains("windows: none", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"10,000\"", shows[3]);
	}

	[Fact]
	public void DailyBonusDueOnAReturnIsPaidOnceAndAHappyHourOutsideItsGameDoesNotDoubleIt()
	{
		// Five hours ago makes the bonus due. The saved happy hour still leaves the total at the
		// plain 1,800.
		string data = PlayerCollectedHoursAgo(5, "2x_bonus_collect");
		var run = HostRun.Run(data, "wait 3", "show", "tap Collect", "wait 6", "quit");
		Assert.Contains("label " + Popup + "/Total = \"1,800\"", run.output);
		Assert.DoesNotContain("Valentines/Popup", run.output);
		// A second start on the same folder shows the collect was saved once: there is no popup,
		// the balance is unchanged and a fresh countdown is running.
		var again = HostRun.Run(data, "wait 3", "show", "quit");
		Assert.Contains("windows: none", again.output);
		Assert.Contains("label UI Root/HUD/Credits = \"11,800\"", again.output);
		Assert.Contains("label DailyBonus/Timer = \"READY IN: 3:59:", again.output);
	}

	[Fact]
	public void WelcomeGreetsOncePerVisitAndSaysWelcomeBackOnTheNext()
	{
		string data = HostRun.NewDataDir();
		// The greeting is in the immediate dump but is gone from the dump taken six seconds later.
		var first = HostRun.Run(data, "show", "wait 6", "show", "quit");
		string[] shows = first.output.Split("scene:");
		Assert.Contains("label Welcome/Message = \"Welcome!\"", shows[1]);
		Assert.DoesNotContain("label Welcome/Message", shows[2]);
		var second = HostRun.Run(data, "show", "quit");
		Assert.Contains("label Welcome/Message = \"Welcome back!\"", second.output);
	}

	[Fact]
	public void DailyGoalsArePickedTheBonusCollectCompletesOneAndTheWindowShowsIt()
	{
		string data = HostRun.NewDataDir();
		// Collecting the login bonus completes the first daily goal, which the banner toast
		// numbers "1.".
		var first = HostRun.Run(data, "wait 3", "tap Collect", "wait 1", "show", "quit");
		Assert.Contains("/Toasts/DailyGoalsBannerToast/Goal/Index = \"1.\"", first.output);
		string goals = "Monolith Singleton (self-instantiated)/Windows/DailyGoalsPopup/Tiers";
		var run = HostRun.Run(data, "wait 6", "tap DailyGoals", "wait 1", "show", "tap DailyGoalTab(Clone)02", "show", "tap Close", "show", "quit");
		string[] shows = run.output.Split("scene:");
		// The dump shows two goals left and a bronze medal. Tab 00 is selected when the window
		// opens, and its goal row carries the PurpleButton background.
		Assert.Contains("label DailyGoals/Left = \"2\"", shows[1]);
		Assert.Contains("sprite DailyGoals/Medal = bronze_medal", shows[1]);
		Assert.Contains("sprite " + goals + "/Tabs/DailyGoalTab(Clone)00/Left = frame_Tab-selected", shows[1]);
		Assert.Contains("sprite " + goals + "/Goals/DailyGoalDescription(Clone)/Background = PurpleButton", shows[1]);
		Assert.Contains("label " + goals + "/Prize/Reward = ", shows[1]);
		Assert.Contains("sprite " + goals + "/Tabs/DailyGoalTab(Clone)02/Left = frame_Tab-selected", shows[2]);
		// After switching to tab 02, no row has that background.
		Assert.DoesNotContain("PurpleButton", shows[2]);
		Assert.Contains("windows: none", shows[3]);
	}

	[Fact]
	public void ABronzeGroupFinishedAfterARestartPaysItsCreditsOnce()
	{
		string data = HostRun.NewDataDir();
		// One start is enough to pick and save the daily goals.
		HostRun.Run(data, "wait 3", "quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
		// Saved prefs are [type, value] pairs, so [1] is the value, a JSON string that is parsed a
		// second time.
		JsonNode goals = JsonNode.Parse(prefs["dg_dailyGoals_data"][1].GetValue<string>());
		decimal reward = 0;
		// This sums the goal_reward strings of the first three goals; this is the sum the bronze
		// group should pay.
		for (int i = 0; i < 3; i++) reward += decimal.Parse(goals["dg_currentgoals"][i]["goal_reward"].GetValue<string>());
		// Goals 1 and 2 are marked done, leaving goal 0 for the bonus collect of the next run to
		// finish.
		goals["dg_currentgoals"][1]["goal_completed"] = true;
		goals["dg_currentgoals"][2]["goal_completed"] = true;
		// The edited goals go back in as a string, keeping the [type, value] shape the game reads.
		prefs["dg_dailyGoals_data"][1] = goals.ToJsonString();
		File.WriteAllText(file, prefs.ToJsonString());
		var run = HostRun.Run(data, "wait 3", "tap Collect", "wait 6", "show", "quit");
		Assert.Contains("/Toasts/DailyGoalsBannerToast/Tier/Text = \"BRONZE TIER COMPLETED\"", run.output);
		// For example, rewards summing to 3,000 give "14,800", in the same thousands layout as the
		// game's labels.
		Assert.Contains("label UI Root/HUD/Credits = \"" + (11800 + reward).ToString("#,##0") + "\"", run.output);
		// A further start must show the same balance, so the tier pays only once.
		var again = HostRun.Run(data, "wait 3", "show", "quit");
		Assert.Contains("label UI Root/HUD/Credits = \"" + (11800 + reward).ToString("#,##0") + "\"", again.output);
	}

	[Fact]
	public void PlayingAMachineCountsTowardsTheDailyGoalToPlayMachines()
	{
		string data = HostRun.NewDataDir();
		// The bonus is collected, ReelsOne is opened and one spin is played; the next run reads
		// the goals from the saved data.
		HostRun.Run(data, "wait 3", "tap Collect", "wait 6", "tap MachineDisplayRoot_ReelsOne", "wait 8", "tap Spin", "wait 12", "quit");
		var run = HostRun.Run(data, "wait 6", "tap DailyGoals", "wait 1", "show", "quit");
		// The dump gives nine lines in groups of three per goal, with each group's third line
		// being the background sprite.
		string[] texts = Array.FindAll(run.output.Split('\n'), l => l.Contains("/Goals/DailyGoalDescription(Clone)/"));
		Assert.Equal(9, texts.Length);
		Assert.Contains("Play any", texts[4]);
		// The play goal passes if it shows "(1/" progress or if its row already has the completed
		// background.
		Assert.True(texts[4].Contains("(1/") || texts[5].EndsWith("PurpleButton"), texts[4]);
		// The first goal, completed by the bonus collect, has the purple background.
		Assert.EndsWith("PurpleButton", texts[2]);
	}

	// The game's resources with its application config changed by edit, for a run of a game configured otherwise.
	static string ResourcesWith(string from, string to)
	{
		// The copy lives in a fresh folder, so the edit does not touch the shared Resources. If
		// `from` is absent, Replace leaves the file as it was.
		string dir = HostRun.CopyOfResources();
		string config = Path.Combine(dir, "config", "Classic", "ApplicationConfig.asset");
		File.WriteAllText(config, File.ReadAllText(config).Replace(from, to));
		return dir;
	}

	static decimal Label(string output, string path)
	{
		// The first label at the path is read, and its commas are dropped: "1,800" becomes 1800.
		// With no match the group is empty and decimal.Parse throws.
		return decimal.Parse(Regex.Match(output, "label " + Regex.Escape(path) + " = \"([0-9,]+)\"").Groups[1].Value.Replace(",", ""));
	}

	[Fact]
	public void TheBonusWheelOfAWheelGameSpinsOnceAndItsWinIsCollectedWithTheDailyBonus()
	{
		// A child process started by HostRun inherits this process's environment, so the host
		// loads the edited config. The finally block clears the variable for later tests.
		Environment.SetEnvironmentVariable("GAME_RESOURCES", ResourcesWith("\"bonusCollectType\": \"Login\"", "\"bonusCollectType\": \"BonusWheel\""));
		try
		{
			string wheel = "Monolith Singleton (self-instantiated)/Windows/BonusWheelWindow";
			// The wait of 17 lets the wheel stop. The second SpinWheel, with no spins left, opens
			// the store page, and Continue moves on to the login popup.
			var run = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap DailyBonus", "wait 1", "show", "tap SpinWheel", "wait 17", "show",
				"tap SpinWheel", "wait 1", "show", "tap BonusWheelWindow/Continue", "wait 1", "show", "tap Collect", "wait 6", "show", "quit");
			string[] shows = run.output.Split("scene:");
			Assert.Contains("windows: " + wheel, shows[1]);
			Assert.Contains("label " + wheel + "/WheelGroup/Spins = \"1\"", shows[1]);
			Assert.Contains("label " + wheel + "/WheelGroup/Jackpot = \"100,000\"", shows[1]);
			Assert.Equal(19, Regex.Matches(shows[1], "WheelWedge\\(Clone\\)/Amount = \"[0-9,]+\"").Count);
			decimal won = Label(shows[2], wheel + "/WheelGroup/Total");
			// The win must be one of these wedge values.
			Assert.Contains(won, new decimal[] { 100000, 5000, 2500, 2000, 1500, 1000, 750, 500 });
			Assert.Contains("label " + wheel + "/WheelGroup/Spins = \"0\"", shows[2]);
			Assert.Contains("label " + wheel + "/WheelGroup/NextFreeSpin = \"Next free spin in\n2:59:", shows[2]);
			// A spin with none left is no spin: the buy page opens and the total stays.
			Assert.Contains("label " + wheel + "/StoreGroup/Offer1 = \"20,000,000\"", shows[3]);
			Assert.Equal(won, Label(shows[3], wheel + "/WheelGroup/Total"));
			Assert.Equal(won, Label(shows[4], Popup + "/BonusWheel/AmountGroup/Amount"));
			decimal total = Label(shows[4], Popup + "/Total");
			// For example, a win of 500 gives a total of 2,300, and the balance becomes 12,300.
			Assert.Equal(1800 + won, total);
			Assert.Contains("windows: none", shows[5]);
			Assert.Equal(10000 + total, Label(shows[5], "UI Root/HUD/Credits"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_RESOURCES", null);
		}
	}

	[Fact]
	public void NewPlayerGiftsAreOfferedWhenTheirTimeHasComePayTheGiverAndWaitTheirTimeAgain()
	{
		var server = HostRun.StartServer();
		try
		{
			// The bonus was collected an hour ago, so no login popup stands in front of the gift
			// button.
			string data = PlayerCollectedHoursAgo(1, null, server.Url);
			using (var http = new System.Net.Http.HttpClient())
				for (int i = 0; i < 3; i++) http.PostAsync(server.Url + "/api/players", new System.Net.Http.StringContent("{}")).Result.EnsureSuccessStatusCode();
			// The "s" format is the sortable ISO layout. Five days ago makes a gift due.
			HostRun.Save(data, ("last_gifted_time", "s", DateTime.UtcNow.AddDays(-5).ToString("s")));
			string gifts = "Monolith Singleton (self-instantiated)/Windows/NewPlayerGiftsPopup";
			var run = HostRun.RunWith(data, server.Url, "wait 6", "show", "tap GiftButton", "wait 1", "show", "tap Send", "wait 3", "show", "quit");
			string[] shows = run.output.Split("scene:");
			Assert.DoesNotContain("Clubs UI/OnlinePlayers", shows[1]);
			Assert.Contains("tapped NewPlayerGifts/GiftButton", run.output);
			Assert.Contains("windows: " + gifts, shows[2]);
			// After the gift is sent, 10,000 plus the 3,000 reward makes 13,000 at the last dump.
			Assert.Contains("label " + gifts + "/Reward = \"3,000\"", shows[2]);
			Assert.Contains("label " + gifts + "/Member3/Name = ", shows[2]);
			Assert.Contains("windows: none", shows[3]);
			Assert.Contains("label UI Root/HUD/Credits = \"13,000\"", shows[3]);
			// Back before the gift time has come again: no gift button, the online players in its place.
			var again = HostRun.RunWith(data, server.Url, "wait 3", "show", "tap GiftButton", "quit");
			Assert.Contains("Clubs UI/OnlinePlayers", again.output);
			Assert.Contains("no active object GiftButton", again.output);
		}
		finally { server.Stop(); }
	}

	// Fast Fortune, unlocked by the server's feature knob, on a staff device forcing 5,500-credit (non-big) wins at the
	// lowest bet (1,000): two reach the 10,000 trigger while the balance is too small to raise the goal over the 20,000 of
	// the first credits pack, the prompt is taken, then that goal is won in time, and Collect pays the reward shown.
	// Reel stop times are random, so auto-spin is stopped before each step and level-up windows (one may follow another) collected.
	[Fact]
	public void FastFortuneTakenAfterItsTriggerPaysItsRewardWhenTheGoalIsWonInTime()
	{
		string data = FastFortuneData();
		// Tapping Spin stops auto-spin; the two Collect taps close up to two level-up windows, and
		// a tap that finds none only prints a line.
		string[] stop = { "tap Spin", "wait 12", "tap LevelupPopup/Collect", "wait 2", "tap LevelupPopup/Collect", "wait 2" };
		var run = HostRun.RunOnStaffDevice(data, HostRun.Forced("ReelsOne", new[] { "hold Spin 3", "wait 200" }.Concat(stop).Concat(new[] { "tap LetsDo", "wait 2",
			"tap FastFortune/Explain/Go", "hold Spin 3", "wait 400" }).Concat(stop).Concat(new[] { "show", "tap Success/Collect", "wait 5", "show" }).ToArray()));
		Assert.Contains("tapped Monolith Singleton (self-instantiated)/Windows/FastFortuneChallengePrompt/LetsDo", run.output);
		// The split is on "scene: " with a space, so shows[1] starts with the scene name.
		string[] shows = run.output.Split("scene: ");
		decimal reward = Label(shows[1], "FastFortune/Success/Amount");
		Assert.InRange(reward, 5000m, 8000m);
		// The balance must rise by the reward shown, give or take 1.
		Assert.InRange(Label(shows[2], "UI Root/HUD/Credits") - Label(shows[1], "UI Root/HUD/Credits") - reward, -1m, 1m);
		Assert.Contains("\"win\":true", run.errors);
		// Features the knob leaves out (daily goals) stay.
		Assert.DoesNotContain("at SlotsDailyGoalsHelper", run.errors);
	}

	static string FastFortuneData()
	{
		string data = HostRun.NewDataDir();
		// The fixedResults value is a [type, value] pair whose value is itself an escaped JSON
		// array of the five symbols.
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"fixedResults_ReelsOne\":[\"s\",\"[\\\"09\\\",\\\"09\\\",\\\"09\\\",\\\"09\\\",\\\"01\\\"]\"]}");
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"knobs\":{\"features\":{\"FAST FORTUNE CHALLENGE\":1}}}");
		return data;
	}

	// The time-out, in this process (the 60 s are the real clock: the game's own SetTimer moves the deadline to now, mid-spin).
	// The loss waits for the spin, whose win counts, and pays nothing. Add Time: unpaid, the round stays over; paid, it goes on.
	// The lowest bet (1,000) is picked: in this process the game would start from the bets its earlier games remembered.
	// The picks pay it 5,500.
	[Fact]
	public void FastFortuneOutOfTimeWaitsForTheSpinPaysNothingAndAddTimeGoesOnOnlyWhenPaid()
	{
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "an-0000000000000005");
		// reward is set inside the callback and read after the game has shut down.
		string output, reward = null;
		try
		{
			output = HostRun.InProcess(FastFortuneData(), run =>
			{
				run(new[] { "tap MachineDisplayRoot_ReelsOne", "wait 8", "tap DebugTrigger", "tap FixedResults" });
				// The bet is set directly after the machine opens, before the challenge starts.
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.SetBetLevel(Economy.getBet(0));
				var challenge = MonoSingleton<FastFortuneChallenge>.Instance;
				challenge.OnDebugFastFortuneChallenge();
				run(new[] { "wait 1", "tap LetsDo", "wait 2", "tap FastFortune/Explain/Go", "show", "tap Spin" });
				// The deadline moves to now while the spin is still running.
				challenge.SetTimer(0);
				run(new[] { "wait 1", "show", "wait 12", "show" });
				// ProgressPercent is compared as a fraction, to four decimal places. For example,
				// a WinGoal of 22,000 gives 0.25.
				Assert.Equal(5500m / challenge.WinGoal, (decimal)challenge.ProgressPercent, 4);
				// The unpaid purchase fails; the failure message and the chips window are then
				// closed.
				run(new[] { "tap AddTime", "wait 1", "tap Purchase", "wait 3", "show", "tap StorePurchaseFailedMessage/OK", "wait 1", "tap FastFortuneGetChips/Close", "wait 1", "show" });
				// The commands run inside StoreTests.Paid, and the purchase there goes through, as
				// the balance in shows[6] bears out.
				StoreTests.Paid(() => run(new[] { "tap AddTime", "wait 1", "tap Purchase", "wait 3", "tap StoreReceiptConsolidated/Collect", "wait 11", "show", "tap Spin", "wait 12" }));
				// A second 5,500 win doubles the progress.
				Assert.Equal(11000m / challenge.WinGoal, (decimal)challenge.ProgressPercent, 4);
				// The reward is formatted as the game formats numbers, so it matches the prompt's
				// label text.
				reward = challenge.WinReward.ToString(Game.numberFormatInt);
			});
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
		}
		// The dumps fall in this order. shows[1] follows Go. shows[2] and shows[3] come one second
		// and twelve seconds after the deadline. shows[4] and shows[5] are the failed purchase and
		// its close, and shows[6] is after the paid Add Time.
		string[] shows = output.Split("scene: ");
		string window = "label Monolith Singleton (self-instantiated)/Windows/", hud = "label FastFortune/HUD/Timer = ";
		// The timer reads zero while the spin runs, and no out-of-time prompt is open yet.
		Assert.Contains(hud + "\"00:00\"", shows[2]);
		Assert.DoesNotContain("OutOfTime", shows[2]);
		Assert.Contains(window + "FastFortuneOutOfTimePrompt/Amount = \"" + reward + "\"", shows[3]);
		// 10,000 minus the 1,000 bet plus the 5,500 win makes 14,500.
		Assert.Contains("label UI Root/HUD/Credits = \"14,500\"", shows[3]);
		Assert.Contains(window + "FastFortuneGetChips/Price = \"$1.99\"", shows[4]);
		Assert.Contains("StorePurchaseFailedMessage/Message = \"The purchase could not be completed.\"", shows[4]);
		Assert.Contains(window + "FastFortuneOutOfTimePrompt/Amount", shows[5]);
		Assert.Contains(hud + "\"00:00\"", shows[5]);
		// 74,500 is 60,000 above the 14,500 of shows[3], which comes from the paid purchase.
		Assert.Contains("label UI Root/HUD/Credits = \"74,500\"", shows[6]);
		// The timer is running again with between 10 s and a minute left.
		Assert.Matches("Timer = \"(00:[1-5][0-9]|01:00)\"", shows[6]);
		Assert.DoesNotContain("FastFortuneOutOfTimePrompt", shows[6]);
	}
}
