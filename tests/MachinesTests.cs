using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Every machine type from the lobby (issue 18): each type opens from its tile and its spins take the bet and pay the win.
public class MachinesTests
{
	// What the game's own tracking reported for each finished spin, in order.
	static List<JsonElement> SpinsTracked(string log)
	{
		const string tag = "Analytics AmplitudePlugin: Spin Complete ";
		return log.Split('\n').Where(l => l.Contains(tag)).Select(l => JsonDocument.Parse(l.Substring(l.IndexOf(tag) + tag.Length)).RootElement.Clone()).ToList();
	}

	// In this process, from the start: a player past every lock (level, VIP; Knight's release date is cleared in a copy of
	// the data) and no tournament opens each type's tile in turn and spins three times. The reels are forced on line
	// symbols that differ from reel to reel (the engine's fixed results), so no feature starts and every spin is the
	// player's: the credits after it are the credits before, less the bet, plus the win.
	[Fact]
	public void EveryTypeOpensFromItsTileAndEachSpinTakesTheBetAndPaysTheWin()
	{
		string resources = HostRun.CopyOfResources();
		string knight = Path.Combine(resources, "config/Classic/Levels/Knight.asset");
		File.WriteAllText(knight, File.ReadAllText(knight).Replace("2099-01-01", ""));
		string data = HostRun.PlayerWith(("player_level", "i", 100), ("player_vip_points", "i", 100000), ("player_credits", "s", "1000000"), ("BYOCCachedDefs", "s", "[]"));
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[]}");
		var log = new StringWriter();
		TextWriter stderr = Console.Error;
		var output = new StringWriter();
		Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		Console.SetError(log);
		try
		{
			HostRun.BootInProcess(data);
			GameHost.Execute("wait 1", output);
			foreach (string type in Enum.GetNames(typeof(SlotMachine.MachineType)).Where(t => t != "TumbleDeleted"))
			{
				GameHost.Execute("tap MachineDisplayRoot_" + type, output);
				GameHost.Execute("wait 4", output);
				Assert.Equal("Classic_Game", Application.loadedLevelName);
				SlotsEngine engine = SlotsEngine.Instance;
				SlotMachine machine = engine.machine;
				Assert.Equal(type, machine.type.ToString());
				engine.debugFixedResults = Enumerable.Range(0, machine.numberOfReels).Select(reel => machine.lineSymbols[reel % 2]).ToArray();
				engine.debugForceFixed = true;
				for (int spin = 0; spin < 3; spin++)
				{
					decimal before = App.Player.credits;
					int done = SpinsTracked(log.ToString()).Count;
					GameHost.Execute("tap Spin", output);
					for (int wait = 0; wait < 60 && (SpinsTracked(log.ToString()).Count == done || !engine.IsIdle()); wait++) Engine.Run(0.5f);
					JsonElement tracked = SpinsTracked(log.ToString()).Last();
					Assert.True(SpinsTracked(log.ToString()).Count == done + 1, type + " spin " + spin + " did not finish " + engine.IsIdle() + " " + string.Join(" | ", output.ToString().Split('\n').TakeLast(4)) + string.Join("\n", log.ToString().Split('\n').Where(l => l.Contains("Exception") || l.Contains("[Error]") || l.StartsWith("   at")).TakeLast(12)));
					Assert.Equal(before, tracked.GetProperty("balance_before_spin").GetDecimal());
					Assert.Equal(before - tracked.GetProperty("bet").GetDecimal() + tracked.GetProperty("amount_won").GetDecimal(), App.Player.credits);
				}
				GameHost.Execute("tap Back", output);
				GameHost.Execute("wait 3", output);
			}
		}
		finally
		{
			HostRun.ShutdownInProcess();
			Console.SetError(stderr);
			Environment.SetEnvironmentVariable("GAME_RESOURCES", null);
		}
		Assert.DoesNotContain("[Exception]", log.ToString());
	}
}
