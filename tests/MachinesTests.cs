using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Every machine type from the lobby: each type opens from its tile and its spins take the bet and pay the win.
public class MachinesTests
{
	// Picks for the engine's fixed results (a symbol a reel, on the first line), with each reel's stop set where its pick
	// shows, whose reels show line symbols only, none of the first reel's on the second and no symbol three times: no line
	// or way pays, no feature symbol shows, no count of symbols starts a feature (as Plato's top symbol does).
	static string[] LosingPicks(SlotMachine machine)
	{
		int[] stops = (int[])typeof(SlotMachine).GetField("stops", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(machine);
		// TheFruit's nine one-symbol reels, three lines of three: nine different line symbols, none of its bonus symbols.
		if (machine.numberOfRows == 1)
		{
			var used = new List<string>();
			for (int reel = 0; reel < machine.numberOfReels; reel++)
				used.Add(machine.lineSymbols.FirstOrDefault(x => machine.reelsData[reel].Contains(x) && !used.Contains(x)));
			return used.ToArray();
		}
		var shownFor = Enumerable.Range(0, machine.numberOfReels).Select(reel =>
		{
			string[] strip = machine.reelsData[reel];
			return Enumerable.Range(0, strip.Length).Select(stop => (stop, symbol: strip[(stop + machine.lineStrings[0][reel]) % strip.Length],
				shown: Enumerable.Range(0, machine.numberOfRows).Select(row => strip[(stop + row) % strip.Length]).ToArray()))
				.Where(c => c.shown.All(machine.lineSymbols.Contains)).ToList();
		}).ToList();
		var chosen = Choose(shownFor, true) ?? Choose(shownFor, false);
		// No such stops (the Blazing machines' named symbols, Racetrack's and FortunateWheel's reels): not forced; their spins
		// start no round of more spins.
		if (chosen == null) return new string[machine.numberOfReels];
		for (int reel = 0; reel < chosen.Count; reel++) stops[reel] = chosen[reel].stop;
		return chosen.Select(c => c.symbol).ToArray();
	}

	// A clean stop for each reel, none of the first reel's symbols on the second; everywhere fewer than three of a symbol
	// when that is asked and the reels have the symbols for it (else on the first two reels only). Null if none is found.
	static List<(int stop, string symbol, string[] shown)> Choose(List<List<(int stop, string symbol, string[] shown)>> shownFor, bool everywhere)
	{
		Func<IEnumerable<string[]>, bool> fewer = columns => columns.SelectMany(c => c).GroupBy(x => x).All(g => g.Count() < 3);
		var chosen = shownFor[0].SelectMany(a => shownFor[1].Where(b => !a.shown.Intersect(b.shown).Any() && fewer(new[] { a.shown, b.shown })).Select(b => new List<(int, string, string[])> { a, b })).FirstOrDefault();
		for (int reel = 2; chosen != null && reel < shownFor.Count; reel++)
		{
			var c = shownFor[reel].FirstOrDefault(x => !everywhere || fewer(chosen.Select(y => y.Item3).Append(x.shown)));
			if (c.shown == null) return null;
			chosen.Add(c);
		}
		return chosen;
	}

	// The credits before a spin less its bet plus its win, as the spin's tracking reports them.
	static decimal Paid(decimal before, JsonElement spin) { return before - spin.GetProperty("bet").GetDecimal() + spin.GetProperty("amount_won").GetDecimal(); }

	// Runs frames, a quarter of a second at a time, until the condition holds (30 s at most). A big win from level ten
	// waits on the multiplier wheel: its Collect is tapped, as a player would.
	static void WaitUntil(Func<bool> condition, TextWriter output = null)
	{
		for (int i = 0; i < 120 && !condition(); i++)
		{
			Engine.Run(0.25f);
			if (output != null) GameHost.Execute("tap MultiplierWheelWindow/Collect", output);
		}
	}

	// In this process, from the start: a player past every lock (level, VIP) and no tournament opens each type's tile in turn and spins three times. The bets the game picks grow from
	// type to type, to some 15 million in all: the player has the credits for them, and is far from a level-up (level 500
	// needs 35 million) and from the House Prize, which pays on top of a spin once the wins reach its goal (100,000 a level:
	// its level 1,000). The reels are forced (the engine's fixed results) where line symbols allow a losing stop, so no
	// feature starts and every spin is the player's alone: the credits after it are the credits before, less the bet, plus
	// the win; no exception is logged.
	[Fact]
	public void EveryTypeOpensFromItsTileAndEachSpinTakesTheBetAndPaysTheWin()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 500), ("player_vip_points", "i", 100000), ("player_credits", "s", "100000000"),
			("queensFavorLevel", "i", 1000), ("BYOCCachedDefs", "s", "[]"), HostRun.SaleSeen());
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":[]}");
		var log = new StringWriter();
		TextWriter stderr = Console.Error;
		var output = new StringWriter();
		Console.SetError(log);
		try
		{
			HostRun.BootInProcess(data);
			foreach (string type in Enum.GetNames(typeof(SlotMachine.MachineType)).Where(t => t != "TumbleDeleted"))
			{
				WaitUntil(() => Application.loadedLevelName == "Classic_MainMenu" && MachineStateManager_03.Instance != null && MachineStateManager_03.Instance.machinesCreated
					&& GameObject.Find("MachineDisplayRoot_" + type) != null);
				GameHost.Execute("tap MachineDisplayRoot_" + type, output);
				WaitUntil(() => Application.loadedLevelName == "Classic_Game" && ReelsManager.Instance != null && ReelsManager.Instance.IsInitialized);
				SlotsEngine engine = SlotsEngine.Instance;
				SlotMachine machine = engine.machine;
				Assert.Equal(type, machine.type.ToString());
				engine.debugFixedResults = LosingPicks(machine);
				engine.debugForceFixed = true;
				for (int spin = 0; spin < 3; spin++)
				{
					decimal before = App.Player.credits;
					int done = HostRun.SpinsTracked(log.ToString()).Count;
					GameHost.Execute("tap Spin", output);
					WaitUntil(() => HostRun.SpinsTracked(log.ToString()).Count > done && engine.IsIdle() && App.Player.credits == Paid(before, HostRun.SpinsTracked(log.ToString()).Last()), output);
					JsonElement tracked = HostRun.SpinsTracked(log.ToString()).Last();
					Assert.True(HostRun.SpinsTracked(log.ToString()).Count == done + 1, type + " spin " + spin + " did not finish alone");
					Assert.True(before == tracked.GetProperty("balance_before_spin").GetDecimal(), type + " spin " + spin + ": " + before + " " + tracked);
					Assert.True(Paid(before, tracked) == App.Player.credits, type + " spin " + spin + ": " + App.Player.credits + " " + tracked);
				}
				// Leaving after the losses of many machines may offer to recoup them first: the player declines.
				foreach (string c in new[] { "tap Back", "wait 2", "tap RecoupYourLossesPopup/Close" }) GameHost.Execute(c, output);
			}
		}
		finally
		{
			HostRun.ShutdownInProcess();
			Console.SetError(stderr);
		}
		Assert.DoesNotContain("[Exception]", log.ToString());
	}

	// ReelsOne on a staff device with the reels forced (its debug panel): the picks given, then the commands given.
	static (string output, string errors) ForcedReelsOne(string[] picks, params string[] then) { return HostRun.RunOnStaffDevice(HostRun.PlayerWith(HostRun.Picks("ReelsOne", picks)), HostRun.Forced("ReelsOne", then)); }

	// After a spin with nothing to follow (no spin queued next), the store button is back: the store opens from the machine.
	[Fact]
	public void TheStoreOpensFromAMachineAfterASpin()
	{
		var run = ForcedReelsOne(HostRun.Losing, "tap Spin", "wait 12", "tap StoreButton", "wait 1", "show");
		Assert.Contains("tapped StoreButton", run.output);
		Assert.Contains("windows: StoreRootOnDemand/Store (instanced)/StoreCamera/Windows/Store", run.output);
	}

	// Auto-spin starts once Spin is held for its two seconds, not before: a shorter hold plays one spin, a two-second hold
	// turns auto-spin on.
	[Fact]
	public void HoldingSpinForTwoSecondsStartsAutoSpinAndAShorterHoldSpinsOnce()
	{
		const string on = "sprite Machine/Controls/Spin/AutoSpinOn";
		var run = ForcedReelsOne(HostRun.Losing, "hold Spin 1.9", "wait 10", "show", "hold Spin 2", "wait 1", "show");
		string[] shows = run.output.Split("scene: ");
		Assert.DoesNotContain(on, shows[1]);
		Assert.Single(HostRun.SpinsTracked(run.errors.Split("auto_spin\":true")[0]));
		Assert.Contains(on, shows[2]);
	}

	// In ReelsOne's free spins each bonus symbol flies to the next star of the bonus stars bar, which lights it, and the
	// spin it adds is shown: a bonus symbol on the first reel's middle row in every spin of a forced free spins round.
	[Fact]
	public void ReelsOneFreeSpinBonusSymbolsLightTheBonusStars()
	{
		var run = ForcedReelsOne(new[] { "bo", "05", "06", "07", "01" }, "tap debugForceFreespin", "tap Spin", "wait 12", "tap debugForceFreespin",
			"tap SpinEm", "wait 4", "show", "wait 4", "show");
		string[] shows = run.output.Split("scene: ");
		const string stars = "sprite Machine/FreeSpins/FreeSpinStatusBar/BonusStarsBar/Star";
		Assert.Contains(stars + "1", shows[1]);
		Assert.DoesNotContain(stars + "2", shows[1]);
		Assert.Contains("label Machine/FreeSpins/AdditionalSpinsMessage/Message = \"+1\"", shows[1]);
		Assert.Contains(stars + "2", shows[2]);
		Assert.DoesNotContain("[Exception]", run.errors);
	}
}
