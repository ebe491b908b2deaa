/*
 * Each test starts the host as a separate process through HostRun, types lobby commands on
 * standard input and checks the text of each `show`, split by HostRun.Shows so that every screen
 * begins with its scene name. A fresh data folder gives a new player, and HostRun.PlayerWith gives
 * saved levels or VIP points. The last test also points the host at an edited copy of the
 * resources through an environment variable, which it clears afterwards. Assertions match whole
 * printed lines built from the lobby tile path or the machine logo sprite.
 */
using System.IO;
using System.Linq;
using Xunit;

// Lobby and machine choice: each job as a player reaches it from the start command.
public class LobbyTests
{
	/// <summary>
	/// Tile is the lobby grid path that comes before a machine's name; Logo is the start of the
	/// logo line in a machine's scene, so appending a machine name gives the whole expected line.
	/// </summary>
	const string Tile = "Lobby UI/Machine Slider/Grid/MachineDisplayRoot_", Logo = "sprite UI Root/Logo/machineSprite = ";

	[Fact]
	public void NewPlayerLobbyShowsATileForEachMachineWithItsLock()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "show", "quit");
		string lobby = HostRun.Shows(run.output)[0];
		Assert.StartsWith("Classic_MainMenu", lobby);
		foreach (string machine in new[] { "ReelsOne", "Stacked", "BlazingSevens", "FiveStar", "Knight", "Pyramid" })
			Assert.Contains("sprite " + Tile + machine + "/Logo = " + machine, lobby);
		Assert.DoesNotContain(Tile + "ReelsOne/Banner", lobby);
		Assert.Contains("label " + Tile + "BlazingSevens/Banner/UnlockLevel = \"5\"", lobby);
		Assert.Contains("sprite " + Tile + "BlazingSevens/LockSquare/Locked", lobby);
		Assert.Contains("sprite " + Tile + "FiveStar/VipLockSquare", lobby);
		Assert.DoesNotContain(Tile + "Knight/Banner", lobby);
		// Standard error must hold no stack-trace frame that starts with "at Machine".
		Assert.DoesNotContain("   at Machine", run.errors);
	}

	[Fact]
	public void TappingAnOpenTileLoadsItsMachineThroughTheTransition()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "show", "tap MachineDisplayRoot_Stacked", "wait 0.5", "show", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		// The whole credits line, value included, is kept from the lobby and must reappear
		// unchanged in the machine.
		string credits = shows[0].Split('\n').First(l => l.StartsWith("label UI Root/HUD/Credits"));
		Assert.StartsWith("Classic_MainMenu", shows[1]);
		// Half a second after the tap the scene is still the lobby, but the transition overlay
		// already shows the chosen machine's logo; by the three-second mark the game scene has
		// loaded.
		Assert.Contains("sprite TransitionUI (instanced)/MenuToGame/Logo/machineSprite = Stacked", shows[1]);
		Assert.StartsWith("Classic_Game", shows[2]);
		Assert.Contains(Logo + "Stacked", shows[2]);
		Assert.Contains(credits, shows[2]);
	}

	[Fact]
	public void TappingLockedTilesShowsWhatTheLockAsksAndLoadsNothing()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap MachineDisplayRoot_BlazingSevens", "wait 2", "show", "tap MachineDisplayRoot_FiveStar", "wait 1", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		Assert.StartsWith("Classic_MainMenu", shows[0]);
		Assert.Contains("label " + Tile + "BlazingSevens/Banner/UnlockLevel = \"5\"", shows[0]);
		// A level lock only shows its banner, while the VIP lock opens the VIP window, asking for
		// VIP level 2.
		Assert.DoesNotContain("VipLockedMachine", shows[0]);
		Assert.StartsWith("Classic_MainMenu", shows[1]);
		Assert.Contains("Windows/VipLockedMachine/VipLevel = \"2\"", shows[1]);
		// No lobby-to-game scene switch may appear in standard error for either tap.
		Assert.DoesNotContain("Classic_MainMenu -> Classic_Game", run.errors);
	}

	[Fact]
	public void BackButtonInAMachineReturnsToTheLobbyWithCreditsKept()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "wait 1", "tap MachineDisplayRoot_ReelsOne", "wait 3", "show", "tap Back", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		Assert.StartsWith("Classic_Game", shows[0]);
		string credits = shows[0].Split('\n').First(l => l.StartsWith("label UI Root/HUD/Credits"));
		Assert.StartsWith("Classic_MainMenu", shows[1]);
		Assert.Contains(credits, shows[1]);
		Assert.Contains("sprite " + Tile + "ReelsOne/Logo = ReelsOne", shows[1]);
	}

	[Fact]
	public void PlayerWithHigherLevelsFindsThoseLocksOpenAndPlaysBehindThem()
	{
		// Level 10 passes BlazingSevens' level-5 lock and 100000 VIP points pass FiveStar's VIP
		// lock.
		string data = HostRun.PlayerWith(("player_level", "i", 10), ("player_vip_points", "i", 100000));
		var run = HostRun.Run(data, "wait 1", "show", "tap MachineDisplayRoot_BlazingSevens", "wait 3", "show", "tap Back", "wait 3",
			"tap MachineDisplayRoot_FiveStar", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		Assert.Contains("sprite " + Tile + "BlazingSevens/Logo = BlazingSevens", shows[0]);
		Assert.DoesNotContain(Tile + "BlazingSevens/Banner", shows[0]);
		Assert.DoesNotContain(Tile + "FiveStar/VipLockSquare", shows[0]);
		Assert.StartsWith("Classic_Game", shows[1]);
		Assert.Contains(Logo + "BlazingSevens", shows[1]);
		Assert.StartsWith("Classic_Game", shows[2]);
		Assert.Contains(Logo + "FiveStar", shows[2]);
	}

	[Fact]
	public void DownloadOnlyMachineIsFetchedFromTheConfiguredServerAndThenPlays()
	{
		string data = HostRun.NewDataDir();
		var run = HostRun.Run(data, "wait 1", "show", "tap MachineDisplayRoot_Pyramid", "wait 3", "show", "quit");
		string[] shows = HostRun.Shows(run.output);
		Assert.DoesNotContain(Tile + "Pyramid/ComingSoon", shows[0]);
		Assert.StartsWith("Classic_Game", shows[1]);
		Assert.Contains(Logo + "Pyramid", shows[1]);
		// The download must succeed without any error that names content-host, and no dlc_error
		// value may be saved in the player's data.
		Assert.DoesNotContain("content-host", run.errors);
		Assert.DoesNotContain("dlc_error", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}

	// Early access: the level data (a Resources copy, GAME_RESOURCES) gives Knight a release date five days ahead, within
	// the 14 days of early access. Below VIP level 3 the tile shows the early-access badge and a tap loads nothing;
	// at VIP level 3 or more the badge says play now and the tap launches it.
	[Fact]
	public void AMachineDueWithinTwoWeeksIsEarlyAccessOpenOnlyFromVipLevelThree()
	{
		string resources = HostRun.CopyOfResources();
		string knight = Path.Combine(resources, "config/Classic/Levels/Knight.asset");
		// This works only if the asset holds the exact text "unlockLevel": 1; otherwise nothing is
		// replaced and Knight gets no release date.
		File.WriteAllText(knight, File.ReadAllText(knight).Replace("\"unlockLevel\": 1", "\"unlockLevel\": 1, \"releaseDate\": \"" + System.DateTime.Now.AddDays(5).ToString("yyyy-MM-dd") + "\""));
		// This VIP player is saved before GAME_RESOURCES is set, so its first start runs on the
		// unchanged resources.
		string vip = HostRun.PlayerWith(("player_vip_points", "i", 100000));
		// Started hosts inherit this process's environment, so both runs below read the edited
		// copy; the finally block clears it so later tests in this process use the real resources.
		System.Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		try
		{
			var low = HostRun.Run(HostRun.NewDataDir(), "wait 1", "show", "tap MachineDisplayRoot_Knight", "wait 3", "show", "quit");
			string[] shows = HostRun.Shows(low.output);
			Assert.Contains("label " + Tile + "Knight/VipEarlyAccess", shows[0]);
			Assert.Contains("label " + Tile + "Knight/VipBadge/PlayNow", shows[0]);
			Assert.Contains("label " + Tile + "Knight/Banner/ReleaseDate", shows[0]);
			// Below VIP level 3 the tap leaves the player in the lobby.
			Assert.StartsWith("Classic_MainMenu", shows[1]);
			var high = HostRun.Run(vip, "wait 1", "show", "tap MachineDisplayRoot_Knight", "wait 3", "show", "quit");
			shows = HostRun.Shows(high.output);
			Assert.Contains("label " + Tile + "Knight/VipBadge/PlayNow", shows[0]);
			Assert.DoesNotContain(Tile + "Knight/Banner", shows[0]);
			Assert.StartsWith("Classic_Game", shows[1]);
			Assert.Contains(Logo + "Knight", shows[1]);
		}
		finally { System.Environment.SetEnvironmentVariable("GAME_RESOURCES", null); }
	}
}
