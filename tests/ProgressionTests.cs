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
}
