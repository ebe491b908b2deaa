using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Visibility and activation (A0): the lobby's and the machine's widgets that show and hide by data, player level, game,
// purchases, taps, loading, the reels and the layout (host/Scenes/*.A0Visibility.scene).
public class A0VisibilityTests
{
	static string[][] Screens(string output)
	{
		return output.Split("scene: ").Skip(1).Select(s => s.Split('\n').Select(l => l.Trim()).ToArray()).ToArray();
	}

	static bool Shows(string[] screen, string line) { return screen.Any(l => l.StartsWith(line + " =")); }

	static GameObject Obj(string path) { return Engine.SceneObjects().First(g => GameHost.PathOf(g) == path); }

	// A new player (level 1; the game counts every new player as a purchaser, Player.cs sets no_ads = 2) sees what data
	// readiness and levels up to 4 show, not the level-5 badge, the level-2 label or the non-purchaser label; a level-5
	// player who has not bought sees those three and not the up-to-level-4 hint. In Classic, what hides in Classic is
	// hidden and what shows only there shows; the set-up objects have shut, destroyed or moved what they name.
	[Fact]
	public void LobbyWidgetsShowByDataPlayerLevelGameAndPurchase()
	{
		string[] fresh = Screens(HostRun.Run(HostRun.NewDataDir(), "show", "quit").output)[0];
		string[] levelFive = Screens(HostRun.Run(HostRun.PlayerWith(("player_level", "i", 5), ("player_no_ads", "i", 0)), "show", "quit").output)[0];
		foreach (string s in new[] { "label DataLoaded/Content", "label UpToLevelFour/Hint", "label ClassicOnly", "label UI Root/Moved" })
			Assert.True(Shows(fresh, s), s);
		foreach (string s in new[] { "sprite LevelFiveBadge/Badge", "label FromLevelTwo", "label NonPurchaser", "label NotInClassic",
			"label ShutOnAwake", "label ShutOnStart", "label Cleanup/Placeholder", "label ChildMover/Moved", "sprite MissingArt", "sprite CoinFlight" })
			Assert.False(Shows(fresh, s), s);
		foreach (string s in new[] { "sprite LevelFiveBadge/Badge", "label FromLevelTwo", "label NonPurchaser" })
			Assert.True(Shows(levelFive, s), s);
		Assert.False(Shows(levelFive, "label UpToLevelFour/Hint"));
	}

	// The tip's Open shows its panel half a second later; the panel's Close and Dismiss refuse touches for their first
	// half second; then Dismiss hides the extra line and Close hides the panel a second later. The choice list's hint
	// hides once the list has opened and closed. Tapping a machine shows the loading notice, which hides the tip with
	// it, and hides the news.
	[Fact]
	public void LobbyTipChoiceAndLoadingNoticeFollowTheirTriggers()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap TipBox/Open", "wait 0.3", "show", "wait 0.4", "show", "tap TipBox/Panel/Close", "tap TipBox/Panel/Dismiss",
			"wait 0.5", "tap TipBox/Panel/Dismiss", "tap TipBox/Panel/Close", "show", "wait 1.2", "show",
			"tap ChoiceList", "wait 0.5", "show", "tap ChoiceList", "wait 0.2", "show", "tap MachineDisplayRoot_ReelsOne", "wait 0.1", "show", "quit");
		string[][] screens = Screens(run.output);
		Assert.False(Shows(screens[0], "label TipBox/Panel/Extra"));
		Assert.True(Shows(screens[1], "label TipBox/Panel/Extra"));
		Assert.Contains("not tappable TipBox/Panel/Close", run.output);
		Assert.Contains("not tappable TipBox/Panel/Dismiss", run.output);
		Assert.Contains("tapped TipBox/Panel/Close", run.output);
		Assert.False(Shows(screens[2], "label TipBox/Panel/Extra"));
		Assert.True(Shows(screens[2], "label TipBox/Panel/Close"));
		Assert.DoesNotContain(screens[3], l => l.StartsWith("label TipBox/Panel"));
		Assert.True(Shows(screens[4], "label ChoiceList/Hint"));
		Assert.False(Shows(screens[5], "label ChoiceList/Hint"));
		Assert.Equal("Classic_MainMenu", screens[6][0]);
		Assert.True(Shows(screens[6], "label LevelLoading/Notice"));
		Assert.False(Shows(screens[6], "label LevelLoading/Tip"));
		Assert.False(Shows(screens[6], "label LevelLoading/News"));
	}

	// In the lobby: the panel shown at startup fades in from nothing each time it shows; the stars show one by one after
	// their delay; the loose object has left its parent, and the mover is gone once its children moved; on a machine's
	// tap the title fades. In the machine: the camera is on once the scene has loaded, the curtain has faded out and
	// shut, the reel cover shut once the reels were set up, the first-time hint is hidden in landscape for a level-1
	// player and shown when the layout turns to portrait; the label hidden on ReelsOne shows on Stacked.
	[Fact]
	public void FadesSequencesAndMovesInTheLobbyAndWhatTheMachineShowsOnLoadReelsAndLayout()
	{
		var output = new StringWriter();
		HostRun.BootInProcess(HostRun.NewDataDir());
		try
		{
			GameObject panel = Obj("Intro/Panel"), stars = Obj("StarRow");
			Assert.True(panel.activeSelf);
			Assert.Equal(1f, panel.GetComponent<UIPanel>().alpha, 2);
			panel.SetActive(false);
			panel.SetActive(true);
			stars.SetActive(false);
			stars.SetActive(true);
			Engine.Step();
			Assert.True(panel.GetComponent<UIPanel>().alpha < 0.1f);
			Assert.False(Obj("StarRow/1").activeSelf);
			Engine.Run(1.45f);
			Assert.True(panel.GetComponent<UIPanel>().alpha > 0.99f);
			Assert.True(Obj("StarRow/1").activeSelf);
			Assert.False(Obj("StarRow/2").activeSelf);
			Engine.Run(0.6f);
			Assert.True(Obj("StarRow/3").activeSelf);
			Assert.Null(Obj("Loose").transform.parent);
			Assert.DoesNotContain(Engine.SceneObjects(), g => GameHost.PathOf(g) == "ChildMover");

			GameHost.Execute("tap MachineDisplayRoot_ReelsOne", output);
			GameHost.Execute("wait 0.1", output);
			Assert.Equal(0f, Obj("LevelLoading/Title").GetComponent<UILabel>().alpha);
			GameHost.Execute("wait 5", output);
			Assert.Equal("Classic_Game", Application.loadedLevelName);
			Assert.True(Obj("MachineCamera").GetComponent<Camera>().enabled);
			Assert.False(Obj("LoadCurtain").activeSelf);
			Assert.Equal(0f, Obj("LoadCurtain").GetComponent<UIPanel>().alpha, 2);
			Assert.False(Obj("ReelCover").activeSelf);
			Assert.False(Obj("NotOnReelsOne").activeSelf);
			Assert.False(Obj("FirstTimeHint/Hint").activeSelf);
			UISavedLayoutsManager.Instance.SetLayout(UISavedLayoutType.Portrait);
			Assert.True(Obj("FirstTimeHint/Hint").activeSelf);
			foreach (string c in new[] { "tap Back", "wait 5", "tap MachineDisplayRoot_Stacked", "wait 5" }) GameHost.Execute(c, output);
			Assert.True(Obj("NotOnReelsOne").activeSelf);
		}
		finally
		{
			HostRun.ShutdownInProcess();
		}
	}
}
