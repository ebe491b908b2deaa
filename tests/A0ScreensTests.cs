using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Shared screen behaviours (A0): buttons, windows, labels, loading, data binding, machine art and layout, checked in
// this process after the host's start, since what they change (active flags, colours, positions, scales) `show` does not print.
public class A0ScreensTests
{
	/// Hears the notifications the screens post.
	public class Heard : MonoBehaviour
	{
		public List<Notification> got = new List<Notification>();
		void UpdateDailyGoalsButtonState(Notification n) { got.Add(n); }
		void LoadLevelClicked(Notification n) { got.Add(n); }
		void UpdatePlayerStats(Notification n) { got.Add(n); }
	}

	static GameObject Find(string path) { return Engine.SceneObjects().First(g => GameHost.PathOf(g) == path); }
	static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }
	static string Run(StringWriter output, params string[] commands)
	{
		int from = output.ToString().Length;
		foreach (string c in commands) GameHost.Execute(c, output);
		return output.ToString().Substring(from);
	}

	static Heard Listen(params string[] names)
	{
		Heard heard = new GameObject("Heard").AddComponent<Heard>();
		foreach (string n in names) NotificationCenter.DefaultCenter.AddObserver(heard, n);
		return heard;
	}

	// The lobby's labels and its tips window, and the club chat's send mark, for a player who collected today's bonus (so no bonus window holds the queue).
	[Fact]
	public void LobbyLabelsShowTheirDataAndTheTipsWindowStepsItsPagesAndFreesItsButtonOnClose()
	{
		var output = new StringWriter();
		HostRun.BootInProcess(HostRun.PlayerWith(("player_last_daily_credits", "s", DateTime.UtcNow.ToString())));
		try
		{
			Assert.Single(UnityEngine.Object.FindObjectsOfType<App>());
			Assert.Equal(DateTime.Today.ToString("d"), Text("Labels/Date"));
			Assert.Contains(Text("Labels/TipBar"), new[] { "Good luck!", "Have fun!" });
			Run(output, "tap TipBar");
			Assert.False(Find("Labels/TipBar").activeSelf);
			Run(output, "tap Switch");
			Assert.Equal("ON", Text("Labels/Switch"));
			Run(output, "tap Switch");
			Assert.Equal("OFF", Text("Labels/Switch"));
			Find("Labels/Title").GetComponent<UILabelWithShadow>().text = "Tips";
			Assert.Equal("Tips", Text("Labels/Title/Text"));
			Assert.Equal("Tips", Text("Labels/Title/Shadow"));
			var number = Find("Labels/Number").GetComponent<ItemNumberChoice>();
			number.SetNumber(60);
			Assert.Equal(number.color2, number.sprite.color);
			number.SetNumber(10);
			Assert.Equal(number.color2, number.sprite.color);

			// Opening the window binds the credits label again (grouped); closing it refreshes the HUD and frees the button
			// before its 1.5 s wait is over.
			App.Player.SetCredits(12345m);
			Assert.Contains("not tappable", Run(output, "tap TipsButton", "wait 0.5", "tap TipsButton"));
			Assert.True(Find("TipsWindow").activeSelf);
			Assert.Equal("12,345", Text("Labels/Credits"));

			Vector3[] dots = new[] { "Dot1", "Dot2", "Dot3" }.Select(d => Find("TipsWindow/Loading/" + d).transform.localPosition).ToArray();
			Transform lit = Find("TipsWindow/Loading/Lit").transform;
			var seen = new HashSet<Vector3>();
			for (int i = 0; i < 8; i++)
			{
				Run(output, "wait 0.25");
				Assert.Contains(lit.localPosition, dots);
				seen.Add(lit.localPosition);
			}
			Assert.Equal(3, seen.Count);

			string[] tips = { "Tip1", "Tip2", "Tip3" };
			Func<string[]> shown = () => tips.Where(t => Find("TipsWindow/Carousel/" + t).activeSelf).ToArray();
			Run(output, "tap NextTip");
			Assert.Equal(new[] { "Tip2" }, shown());
			Run(output, "tap PrevTip", "tap PrevTip");
			Assert.Equal(new[] { "Tip3" }, shown());
			Assert.True(Find("TipsWindow/Carousel/Dot3").activeSelf);
			Assert.True(Find("TipsWindow/Tabs/Pages/First").activeSelf);
			Run(output, "tap Tab2");
			Assert.False(Find("TipsWindow/Tabs/Pages/First").activeSelf);
			Assert.True(Find("TipsWindow/Tabs/Pages/Second").activeSelf);

			Heard heard = Listen("UpdateDailyGoalsButtonState", "UpdatePlayerStats");
			Assert.Contains("tapped WindowButtons/TipsButton", Run(output, "tap CloseTips", "tap TipsButton"));
			Assert.Equal(new[] { "UpdateDailyGoalsButtonState", "UpdatePlayerStats" }, heard.got.Select(n => n.name).OrderBy(n => n).Take(2));
			Run(output, "wait 2");
			Assert.Equal("12,345", Text("UI Root/HUD/Credits"));

			// Pending deductions shown on the HUD never go below zero, nor above the player's credits.
			PlayerStatsUIDeductibles.AddCreditsDeduction(50);
			PlayerStatsUIDeductibles.RemoveCreditsDeduction(80);
			Assert.Equal(0m, PlayerStatsUIDeductibles.credits);
			PlayerStatsUIDeductibles.AddCreditsDeduction(20000);
			Assert.Equal(0m, PlayerStatsUIDeductibles.credits);

			// Tasks handed to the threading handler run one a frame, in order.
			var ran = new List<int>();
			GameThreadingHandler.Instance.Execute(p => ran.Add(1));
			GameThreadingHandler.Instance.Execute(p => ran.Add(2));
			Run(output, "wait 0.5");
			Assert.Equal(new[] { 1, 2 }, ran);

			// In the club (open from level 10), the chat's send mark is grey while the message field is blank.
			App.Player.level = 10;
			NGUITools.SetActive(Find("Clubs UI/ClubButton"), true);
			Run(output, "tap ClubButton", "wait 3");
			UISprite mark = Find("ChatSendMark").GetComponent<UISprite>();
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), mark.color);
			Find("UI Root/Club/ClubInfo/Chat/MessageInput").GetComponent<UIInput>().text = "hi";
			Run(output, "wait 0.5");
			Assert.Equal(Color.white, mark.color);
		}
		finally
		{
			HostRun.ShutdownInProcess();
		}
	}

	// In a machine: its art by type and name, the theme's logos, the game's background, the letterbox by the screen's
	// shape with the scaled monolith, the orientation held to landscape, the speed-up and credits buttons and the way back by level name.
	[Fact]
	public void MachineArtAndLayoutFollowTheMachineAndTheScreenAndItsButtonsSpeedUpAndLeave()
	{
		var output = new StringWriter();
		HostRun.BootInProcess(HostRun.NewDataDir());
		try
		{
			Run(output, "tap MachineDisplayRoot_Stacked", "wait 5");
			Assert.Equal("Stacked", Find("MachineArt/Frame").GetComponent<UISprite>().spriteName);
			Assert.Equal("Stacked", Find("MachineArt/Title").GetComponent<UISprite>().spriteName);
			Assert.False(Find("MachineArt/LogoTexture").GetComponent<UITexture>().enabled);
			Assert.Same(GameColorTheme.currentGameColorTheme.gameLogos, Find("MachineArt/LogoAtlas").GetComponent<SlotsGameLogoAtlasLoader>().referenceAtlas.replacement);
			Assert.Equal(1, Find("MachineArt/Background").transform.childCount);
			Assert.Equal("Classic_Background", Find("MachineArt/Backdrop").GetComponent<UITexture>().mainTexture.name);

			UIRoot root = Find("Letterbox").GetComponent<UIRoot>();
			Transform monolith = Find("Letterbox/Monolith").transform;
			Assert.True(Find("Letterbox/Landscape").activeSelf);
			Assert.False(Find("Letterbox/Portrait").activeSelf);
			Assert.Equal(508, root.manualHeight);
			Assert.Equal(508f / 1080f, monolith.localScale.x, 3);
			Assert.False(Screen.autorotateToPortrait);
			Assert.True(Screen.autorotateToLandscapeLeft);
			Screen.orientation = ScreenOrientation.Portrait;
			Run(output, "wait 0.1");
			Assert.False(Find("Letterbox/Landscape").activeSelf);
			Assert.Equal(480, root.manualHeight);
			Assert.Equal(480f / 1080f, monolith.localScale.x, 3);
			Screen.orientation = ScreenOrientation.LandscapeLeft;

			Run(output, "tap SpeedUp", "wait 0.2");
			Assert.Equal(8f, Time.timeScale);
			Time.timeScale = 1f;
			Assert.Contains("Windows/OutOfCreditsMessage/Header", Run(output, "tap GetCredits", "wait 1", "show"));
			Heard heard = Listen("LoadLevelClicked");
			Run(output, "tap ToLobby", "wait 3");
			Assert.Equal("Classic_MainMenu", heard.got.Single().data["loadingLevelName"]);
			Assert.Equal("Classic_MainMenu", Application.loadedLevelName);
		}
		finally
		{
			Time.timeScale = 1f;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = true;
			HostRun.ShutdownInProcess();
		}
	}
}
