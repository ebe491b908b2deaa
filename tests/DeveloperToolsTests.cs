using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Developer tools: the debug openers stay shut on a machine that is not a company device and open on a staff
// device or in the editor, and their cheats and QA autoplay run from the start.
public class DeveloperToolsTests
{
	[Fact]
	public void TheLobbysDebugOpenersAreShutOnThisMachineAndATapFindsNothing()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap DebugTrigger", "tap DebugSwipe", "tap DebugTweakPanelInstantiator", "tap BonusCollectCheat", "show",
			"tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap DebugSwipe", "show", "quit");
		string[] parts = run.output.Split("scene: ");
		foreach (string opener in new[] { "DebugTrigger", "DebugSwipe", "DebugTweakPanelInstantiator", "BonusCollectCheat" })
			Assert.Contains("no active object " + opener, parts[0]);
		Assert.StartsWith("Classic_MainMenu", parts[1]);
		Assert.Contains("no active object DebugTrigger\nno active object DebugSwipe", parts[1].Replace("\r", ""));
		Assert.StartsWith("Classic_Game", parts[2]);
		Assert.DoesNotContain((parts[1] + parts[2]).Split('\n'), l => (l.StartsWith("label ") || l.StartsWith("sprite ") || l.StartsWith("windows:")) && l.Contains("Debug"));
		Assert.DoesNotContain("DebugTweakPanel could not be found", run.errors);
	}

	[Fact]
	public void ASwipeOpensThePanelOnlyAlongItsDirectionAndPastItsDistance()
	{
		Engine.Reset();
		var swipe = new GameObject("DebugSwipe").AddComponent<DebugGameSwipeGesture>();
		swipe.activateOnSwipeDirection = DebugGameSwipeGesture.SwipeDirection.Left;
		swipe.debugFeature = DebugGameSwipeGesture.DebugFeatures.LevelSelector;
		// Without a loaded panel a swipe opens nothing.
		swipe.OnPress(true);
		swipe.OnDrag(new Vector2(-40f, 0f));
		var panel = new GameObject("DebugTweakPanel").AddComponent<DebugTweakPanel>();
		panel.levelSelector = new GameObject("LevelSelector");
		panel.levelSelector.SetActive(false);
		swipe.OnPress(true);
		swipe.OnDrag(new Vector2(40f, 0f));
		swipe.OnPress(false);
		Assert.False(panel.levelSelector.activeSelf);
		swipe.OnPress(true);
		swipe.OnDrag(new Vector2(-10f, 0f));
		swipe.OnPress(false);
		Assert.False(panel.levelSelector.activeSelf);
		swipe.OnPress(true);
		swipe.OnDrag(new Vector2(-10f, 3f));
		swipe.OnDrag(new Vector2(-10f, 0f));
		Assert.True(panel.levelSelector.activeSelf);
		Engine.Reset();
	}

	// The override grid belongs to the company-device panel, shut here; this sets what its pickers set and spins from the start.
	[Fact]
	public void FixedReelResultsAreWhatTheNextSpinShowsOnTheFirstLine()
	{
		SlotsEngine engine = null;
		try
		{
			string output = HostRun.InProcess(HostRun.NewDataDir(), run =>
			{
				run("tap MachineDisplayRoot_ReelsOne", "wait 5");
				// The machine scene's debug openers are there, shut.
				Assert.Contains(Engine.SceneObjects(), g => g.name == "DebugTrigger" && !g.activeSelf);
				engine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
				SlotMachine machine = engine.machine;
				var wanted = new string[machine.numberOfReels];
				for (int r = 0; r < wanted.Length; r++) wanted[r] = machine.reelsData[r][(3 * r + 1) % machine.reelsData[r].Length];
				engine.debugFixedResults = wanted;
				engine.debugForceFixed = true;
				run("tap Spin", "wait 12", "show");
				for (int r = 0; r < wanted.Length; r++) Assert.Equal(wanted[r], machine.GetSymbol(r, machine.lineStrings[0][r]));
			});
			Assert.Contains("scene: Classic_Game", output);
		}
		finally
		{
			if (engine != null) engine.debugForceFixed = false;
		}
	}

	// On a staff device the lobby's panel opens with its VIP cheat, and the machine's with its reel override: the picks
	// saved for the level are what the next spin shows on the first line (the middle row), and it pays them.
	[Fact]
	public void OnACompanyDeviceThePanelsOpenTheVipCheatMovesTheLevelAndFixedResultsAreSpun()
	{
		string data = HostRun.NewDataDir();
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"fixedResults_ReelsOne\":[\"s\",\"[\\\"01\\\",\\\"01\\\",\\\"01\\\",\\\"01\\\",\\\"01\\\"]\"]}");
		var run = HostRun.RunOnStaffDevice(data, "wait 3", "tap DebugTrigger", "tap VipDown", "show", "tap VipUp", "show",
			"tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "show", "tap Back", "wait 3", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string Vip = "label DebugTweakPanelInstantiator/DebugTweakPanel(Clone)/Window/VipCheat/VipLevel = ";
		// Below level 1 there is nothing to take away.
		Assert.Contains(Vip + "\"1\"", shows[1]);
		Assert.Contains(Vip + "\"2\"", shows[2]);
		Assert.StartsWith("Classic_Game", shows[3]);
		for (int r = 0; r < 5; r++)
		{
			Assert.Contains("label DebugTweakPanel/Window/ReelOverride/reel" + r + "/Symbol = \"01\"", shows[3]);
			Assert.Matches(@"Reels \(UIGrid\)/reel" + r + @"/Symbols/SymbolsStrip \d/Symbols/s2_01/Sprite = 01", shows[3]);
		}
		// The other rows are the reels' own: the first line's five 01s pay the bet (the lowest, 1,000) at least, and what is
		// won is credited to the 10,000 a new player starts with, less the bet.
		int win = int.Parse(System.Text.RegularExpressions.Regex.Match(shows[3], "WinValue/Win = \"([0-9,]+)\"").Groups[1].Value.Replace(",", ""));
		Assert.True(win >= 1000);
		Assert.Contains("label UI Root/HUD/Credits = \"" + (9000 + win).ToString("#,##0") + "\"", shows[3]);
		// Back in the lobby, the VIP level 2 that the cheat gave opens FiveStar's VIP lock.
		Assert.StartsWith("Classic_MainMenu", shows[4]);
		Assert.Contains("sprite Lobby UI/Machine Slider/Grid/MachineDisplayRoot_FiveStar/Logo", shows[4]);
		Assert.DoesNotContain("MachineDisplayRoot_FiveStar/VipLockSquare", shows[4]);
		Assert.Contains("MachineDisplayRoot_FiveStar/VipLockSquare", shows[1]);
	}

	// In the editor the daily bonus reset is there (the staff openers stay shut: no company device), and it makes the
	// collected bonus due again, as the next start shows.
	[Fact]
	public void InTheEditorTheBonusResetCheatMakesTheCollectedDailyBonusDueAgain()
	{
		string data = HostRun.NewDataDir();
		Environment.SetEnvironmentVariable("GAME_PLATFORM", "WindowsEditor");
		(string output, string errors) run;
		try { run = HostRun.Run(data, "wait 3", "tap Collect", "wait 6", "tap DebugTrigger", "show", "tap BonusCollectCheat", "quit"); }
		finally { Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
		Assert.Contains("no active object DebugTrigger", run.output);
		Assert.Contains("label DailyBonus/Timer = \"READY IN: 3:59:", run.output);
		Assert.Contains("tapped BonusCollectCheat", run.output);
		var next = HostRun.Run(data, "wait 3", "show", "quit");
		Assert.Contains("label DailyBonus/Timer = \"COLLECT\"", next.output);
	}

	// QA autoplay, started from the machine's panel: two spins, then back to the lobby, where the machine grid presses a
	// child of its own choosing; an open machine chosen is loaded and played on, counted as a level load.
	[Fact]
	public void AutoplaySpinsTwiceGoesBackToTheLobbyAndPicksTheNextMachine()
	{
		var run = HostRun.RunOnStaffDevice(HostRun.NewDataDir(), "wait 1", "tap MachineDisplayRoot_ReelsOne", "wait 4",
			"tap DebugTrigger", "tap AutoPlayButton", "wait 30", "quit");
		string log = run.errors.Replace("\r", "");
		int back = log.IndexOf("LoadTimer: Classic_Game -> Classic_MainMenu");
		Assert.True(back > 0);
		Assert.Contains("Total Spins: 2\nTotal Stairways: 0\nTotal Level Loads: 0 (next in 0 spins)", log.Substring(0, back));
		Assert.DoesNotContain("Total Spins: 3", log.Substring(0, back));
		var chosen = System.Text.RegularExpressions.Regex.Match(log.Substring(back), "Randomly chose (\\S+)");
		Assert.True(chosen.Success);
		string machine = chosen.Groups[1].Value.Replace("MachineDisplayRoot_", "");
		string after = log.Substring(back + chosen.Index);
		// Locked for a new player: BlazingSevens (level 5), FiveStar (VIP), the two event levels; the grid's other children
		// (the high-roller button) open no machine.
		if (chosen.Groups[1].Value.StartsWith("MachineDisplayRoot_") && !new[] { "BlazingSevens", "FiveStar", "CasinoRoyale", "DollaBillz" }.Contains(machine))
		{
			Assert.Contains("LoadTimer: Classic_MainMenu -> Classic_Game", after);
			Assert.Contains("Spin Spend " + machine + " ", after);
			Assert.Contains("Total Spins: 3\nTotal Stairways: 0\nTotal Level Loads: 1", after);
		}
		else Assert.DoesNotContain("LoadTimer: Classic_MainMenu -> Classic_Game", after);
	}
}
