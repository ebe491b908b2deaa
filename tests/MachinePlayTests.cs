using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// Machine play: a machine is opened from its lobby tile, then spun.
public class MachinePlayTests
{
	const string Credits = "label UI Root/HUD/Credits";
	const string Win = "label Machine/Controls/WinValue/Win";
	const string TotalBet = "label Machine/Controls/TotalBet/betLabel";
	const string NextLevel = "label Machine/Controls/nextLevelLabel";
	const string JackpotShown = "label Machine/Jackpot/Total";
	// A new player's credits, the lowest bet a line, and ReelsOne's lowest bet (20 lines), under the game's economy (Classic).
	const decimal Start = 10000m, LowestLineBet = 50m, ReelsOneBet = 20 * LowestLineBet;

	[Fact]
	public void SpinTakesTheBetPaysTheWinAndGivesExperience()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = HostRun.Screens(run.output);
		Assert.Equal(2, screens.Count);
		Assert.StartsWith("Classic_Game", screens[0][0]);
		decimal bet = HostRun.Number(screens[0], TotalBet);
		Assert.Equal(Start, HostRun.Number(screens[0], Credits));
		Assert.Equal(Start - bet + HostRun.Number(screens[1], Win), HostRun.Number(screens[1], Credits));
		// Level 1 ends at 1,600 experience; a spin gives its bet.
		Assert.Equal(1600m - bet, HostRun.Number(screens[1], NextLevel));
		// A machine without a progressive jackpot shows none.
		Assert.DoesNotContain(screens[0], l => l.StartsWith(JackpotShown));
		Assert.DoesNotContain("at SlotsEngine.", run.errors);
	}

	static decimal Won(JsonElement spin) { return spin.GetProperty("amount_won").GetDecimal(); }
	static bool Jackpot(JsonElement spin) { return spin.GetProperty("Jackpot Win").GetBoolean(); }

	[Fact]
	public void EverySpinPaysItsWinAndShowsIt()
	{
		// From level 5's start (12,800 experience; it ends at 20,800), four spins stay below the level-up, whose reward would
		// also add credits.
		var commands = new List<string> { "tap MachineDisplayRoot_Stacked", "wait 5", "show" };
		for (int i = 0; i < 4; i++) commands.AddRange(new[] { "tap Spin", "wait 12", "show" });
		commands.Add("quit");
		var run = HostRun.Run(HostRun.PlayerWith(("player_level", "i", 5), ("player_experience", "s", "12800")), commands.ToArray());
		var screens = HostRun.Screens(run.output);
		var spins = HostRun.SpinsTracked(run.errors);
		Assert.Equal(5, screens.Count);
		decimal bet = HostRun.Number(screens[0], TotalBet);
		// A free spins trigger hands the reels to the free spins round: the check ends there.
		for (int i = 1; i < screens.Count && !screens[i - 1].Any(l => l.Contains("/FreeSpinStartBar/")); i++)
		{
			decimal won = Won(spins[i - 1]);
			Assert.Equal(HostRun.Number(screens[i - 1], Credits), spins[i - 1].GetProperty("balance_before_spin").GetDecimal());
			Assert.Equal(HostRun.Number(screens[i - 1], Credits) - bet + won, HostRun.Number(screens[i], Credits));
			if (won > 0) Assert.Equal(won, HostRun.Number(screens[i], Win));
		}
		Assert.DoesNotContain("at SlotsEngine.", run.errors);
	}

	[Fact]
	public void BetUpRaisesThePriceTakenBySpin()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap BetPlus", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = HostRun.Screens(run.output);
		decimal before = HostRun.Number(screens[0], TotalBet), after = HostRun.Number(screens[1], TotalBet);
		Assert.True(after > before);
		Assert.Equal(Start - after + HostRun.Number(screens[2], Win), HostRun.Number(screens[2], Credits));
	}

	[Fact]
	public void SpinWithCreditsBelowTheBetLowersItOrIsRefusedAndAsksForCredits()
	{
		// Below the chosen bet but above the lowest: the spin is played at the highest bet the credits allow.
		var run = HostRun.Run(HostRun.PlayerWith(("player_credits", "s", "1500")), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap BetPlus", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = HostRun.Screens(run.output);
		var spin = HostRun.SpinsTracked(run.errors).Single();
		Assert.True(HostRun.Number(screens[0], TotalBet) > 1500m);
		Assert.Equal(HostRun.Number(screens[1], TotalBet), spin.GetProperty("bet").GetDecimal());
		Assert.True(HostRun.Number(screens[1], TotalBet) <= 1500m);
		Assert.Equal(1500m - HostRun.Number(screens[1], TotalBet) + Won(spin), HostRun.Number(screens[1], Credits));

		// Below every bet: no spin, no charge, and the out-of-credits flow is asked for.
		run = HostRun.Run(HostRun.PlayerWith(("player_credits", "s", "500")), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 3", "show", "quit");
		var screen = HostRun.Screens(run.output).Single();
		Assert.Empty(HostRun.SpinsTracked(run.errors));
		Assert.Equal(500m, HostRun.Number(screen, Credits));
		Assert.Contains("OutOfCreditsMessage", run.output + run.errors);
	}

	[Fact]
	public void ASpinPaidBeforeTheGameClosedIsPlayedOnReturnWithoutChargingAgain()
	{
		string data = HostRun.PlayerWith(("Stacked_betLevel", "s", LowestLineBet.ToString()), ("Stacked_lineLevel", "s", "20"));
		// The spin starts ~4.5 s after the tap; two bonus symbols slow the last reels (up to ~10 s) and a big win's credits
		// then count for ~3 s more: 16 s covers every result (it plays before the debug panel could force one).
		var run = HostRun.Run(data, "tap MachineDisplayRoot_Stacked", "wait 16", "show", "quit");
		var spin = HostRun.SpinsTracked(run.errors).Single();
		Assert.Equal(Start, spin.GetProperty("balance_before_spin").GetDecimal());
		Assert.Equal(Start + Won(spin), HostRun.Number(HostRun.Screens(run.output).Single(), Credits));
		Assert.Contains("\"Stacked_betLevel\":[\"s\",\"\"]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}

	const string Windows = "label Monolith Singleton (self-instantiated)/Windows/", FreeSpins = "label Machine/FreeSpins/";

	// The machine opened on a staff device with its reels forced to the picks given (with the saved values given); the commands given follow.
	static (string output, string errors) Forced(string machine, string[] picks, string[] then, params (string, string, object)[] saved)
	{
		return HostRun.RunOnStaffDevice(HostRun.PlayerWith(saved.Append(HostRun.Picks(machine, picks)).ToArray()), HostRun.Forced(machine, then));
	}

	[Fact]
	public void ForcedResultsPayTheirLineAndABigWinShowsItsWindow()
	{
		var run = Forced("ReelsOne", new[] { "09", "09", "09", "09", "09" }, new[] { "tap Spin", "wait 4", "show", "wait 8", "show" });
		var screens = HostRun.Screens(run.output);
		var spin = HostRun.SpinsTracked(run.errors).Single();
		decimal won = Won(spin);
		// Five 09s on the middle line pay 500 line bets.
		Assert.True(won >= 500m * LowestLineBet);
		Assert.True(spin.GetProperty("big_win").GetBoolean());
		Assert.Equal(won, HostRun.Number(screens[0], Windows + "BigWinEffect/Amount"));
		Assert.Equal(Start - ReelsOneBet + won, HostRun.Number(screens[1], Credits));
		Assert.Equal(won, HostRun.Number(screens[1], Win));
	}

	[Fact]
	public void AutoSpinRunsUntilSpinIsTappedAndStopsWhenCreditsRunOut()
	{
		// Six lowest bets and 500: from level 5's start (12,800 experience; it ends at 20,800) no level-up comes in between.
		var run = HostRun.RunOnStaffDevice(HostRun.PlayerWith(HostRun.Picks("ReelsOne", HostRun.Losing), ("player_credits", "s", (6 * ReelsOneBet + 500).ToString()),
			("player_level", "i", 5), ("player_experience", "s", "12800")),
			HostRun.Forced("ReelsOne", "hold Spin 3", "wait 4", "show", "tap Spin", "wait 6", "show", "wait 3", "show", "hold Spin 3", "wait 20", "show"));
		var screens = HostRun.Screens(run.output);
		const string on = "sprite Machine/Controls/Spin/AutoSpinOn";
		Assert.Contains(screens[0], l => l.StartsWith(on));
		// A tap stops it: the spin under way ends, no other starts.
		Assert.DoesNotContain(screens[1], l => l.StartsWith(on));
		Assert.Equal(HostRun.Number(screens[1], Credits), HostRun.Number(screens[2], Credits));
		// Held again, it spins until the credits are below every bet, then stops; no credits are asked for.
		Assert.Equal(500m, HostRun.Number(screens[3], Credits));
		Assert.DoesNotContain(screens[3], l => l.StartsWith(on));
		var spins = HostRun.SpinsTracked(run.errors);
		Assert.Equal(6, spins.Count);
		Assert.All(spins, s => Assert.True(s.GetProperty("auto_spin").GetBoolean()));
		Assert.DoesNotContain("OutOfCreditsMessage", screens[3].FirstOrDefault(l => l.StartsWith("windows:")));
	}

	[Fact]
	public void AForcedFreeSpinTriggerAwardsTenSpinsWhoseTotalIsPaidOnCollect()
	{
		// No bonus symbol shows on these picks: the round cannot add spins; each spin pays three 06s at least.
		var run = Forced("ReelsOne", new[] { "06", "06", "06", "07", "06" },
			new[] { "tap debugForceFreespin", "tap Spin", "wait 12", "show", "tap SpinEm", "wait 55", "show", "tap Continue", "wait 3", "show" });
		var screens = HostRun.Screens(run.output);
		var spins = HostRun.SpinsTracked(run.errors);
		Assert.Contains(screens[0], l => l.StartsWith(FreeSpins + "FreeSpinStartBar/Spins"));
		decimal triggered = Start - ReelsOneBet + Won(spins[0]);
		Assert.Equal(triggered, HostRun.Number(screens[0], Credits));
		Assert.Equal(11, spins.Count);
		decimal total = spins.Skip(1).Sum(Won);
		Assert.True(total >= 50m * LowestLineBet);
		Assert.Equal(total, HostRun.Number(screens[1], FreeSpins + "FreeSpinResults/Amount"));
		Assert.Equal(triggered, HostRun.Number(screens[1], Credits));
		Assert.Equal(triggered + total, HostRun.Number(screens[2], Credits));
	}

	// A second round's results panel takes Continue again and pays that round.
	[Fact]
	public void ASecondFreeSpinRoundIsPaidOnCollectToo()
	{
		string[] round = { "tap Spin", "wait 12", "tap SpinEm", "wait 55", "show", "tap Continue", "wait 3", "show" };
		var run = Forced("ReelsOne", new[] { "06", "06", "06", "07", "06" }, round.Prepend("tap debugForceFreespin").Concat(round).ToArray(), ("player_level", "i", 20));
		var screens = HostRun.Screens(run.output);
		decimal total = HostRun.Number(screens[2], FreeSpins + "FreeSpinResults/Amount");
		Assert.True(total > 0m);
		Assert.Equal(HostRun.Number(screens[2], Credits) + total, HostRun.Number(screens[3], Credits));
	}

	[Fact]
	public void ABigWinFromLevelTenWaitsOnTheMultiplierWheelAndCollectPaysIt()
	{
		var run = Forced("ReelsOne", new[] { "09", "09", "09", "09", "09" },
			new[] { "tap Spin", "wait 12", "show", "tap SpinWheel", "wait 3", "show", "tap Collect", "wait 4", "show" }, ("player_level", "i", 10));
		var screens = HostRun.Screens(run.output);
		decimal won = Won(HostRun.SpinsTracked(run.errors).Single());
		string wheel = Windows + "MultiplierWheelWindow/Amount";
		Assert.Equal(won, HostRun.Number(screens[0], wheel));
		Assert.Equal(Start - ReelsOneBet, HostRun.Number(screens[0], Credits));
		// A spin of the wheel is sold in the store: the purchase ends unpaid.
		Assert.Contains("The purchase could not be completed.", screens[1].Single(l => l.Contains("StorePurchaseFailedMessage/Message")));
		Assert.Equal(won, HostRun.Number(screens[1], wheel));
		Assert.Equal(Start - ReelsOneBet + won, HostRun.Number(screens[2], Credits));
		Assert.DoesNotContain(screens[2], l => l.StartsWith(wheel));
	}

	// A tap on Spin while the wheel holds a big win starts no spin; after Collect the next big win waits on the wheel in its turn.
	[Fact]
	public void ASpinTappedWhileTheMultiplierWheelHoldsABigWinWaitsAndEachBigWinIsPaidOnItsCollect()
	{
		var run = Forced("ReelsOne", new[] { "09", "09", "09", "09", "09" }, new[] { "tap Spin", "wait 12", "tap Spin", "wait 12", "show", "tap Collect", "wait 4",
			"tap Spin", "wait 12", "show", "tap Collect", "wait 4", "show" }, ("player_level", "i", 10));
		var screens = HostRun.Screens(run.output);
		var spins = HostRun.SpinsTracked(run.errors);
		string wheel = Windows + "MultiplierWheelWindow/Amount";
		Assert.Equal(2, spins.Count);
		Assert.Equal(Won(spins[0]), HostRun.Number(screens[0], wheel));
		Assert.Equal(Start - ReelsOneBet, HostRun.Number(screens[0], Credits));
		Assert.Equal(Won(spins[1]), HostRun.Number(screens[1], wheel));
		Assert.Equal(Start - 2 * ReelsOneBet + Won(spins[0]), HostRun.Number(screens[1], Credits));
		Assert.Equal(Start - 2 * ReelsOneBet + Won(spins[0]) + Won(spins[1]), HostRun.Number(screens[2], Credits));
		Assert.DoesNotContain(screens[2], l => l.StartsWith(wheel));
	}

	[Fact]
	public void DoubleUpStakesTheLastWinOnACardAndTakePaysWhatIsLeft()
	{
		// The credits shown tick to a change of 100 or more in 2 s: each screen comes 3 s after its tap.
		var run = Forced("ReelsOne", new[] { "06", "06", "06", "07", "06" },
			new[] { "show", "tap Spin", "wait 12", "show", "tap DoubleUp", "wait 3", "show", "tap Red", "wait 3", "show", "tap Take", "wait 3", "show" }, ("player_level", "i", 5));
		var screens = HostRun.Screens(run.output);
		const string button = "sprite Machine/Controls/DoubleUpMount/DoubleUp", window = Windows + "DoubleUpManager/";
		decimal won = Won(HostRun.SpinsTracked(run.errors).Single());
		Assert.DoesNotContain(screens[0], l => l.StartsWith(button));
		Assert.Contains(screens[1], l => l.StartsWith(button));
		Assert.Equal(Start - ReelsOneBet + won, HostRun.Number(screens[1], Credits));
		// The win is staked, out of the credits: red pays x2, a suit x4.
		Assert.Equal(won, HostRun.Number(screens[2], window + "Win"));
		Assert.Equal(2 * won, HostRun.Number(screens[2], window + "Red/Pays"));
		Assert.Equal(4 * won, HostRun.Number(screens[2], window + "Heart/Pays"));
		Assert.Equal(Start - ReelsOneBet, HostRun.Number(screens[2], Credits));
		// Red doubles or loses it, as the card says; Take pays what is left.
		decimal left = HostRun.Number(screens[3], window + "Win");
		Assert.Contains(left, new[] { 0m, 2 * won });
		Assert.Equal(Start - ReelsOneBet + left, HostRun.Number(screens[4], Credits));
		Assert.DoesNotContain(screens[4], l => l.StartsWith(window));
	}

	[Fact]
	public void AForcedJackpotNeedsTheJackpotBetThenPaysTheProgressiveAndRestarts()
	{
		// The jackpot's level rises with the balance, measured in first credit packs (20,000), up to ten packs below VIP 5
		// (Game.jackpotLevels): from 1,000,000, no bet or win here moves it between the screen and the hit.
		string data = HostRun.PlayerWith(("player_level", "i", 5), ("player_credits", "s", "1000000"));
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"knobs\":{\"progressive_jackpot\":{\"enabled\":true,\"rate\":[1,3],\"reset\":[604800,1209600]}}}");
		// Shared by every player, it grows with the clock's seconds: a start a second later shows more.
		decimal earlier = HostRun.Number(HostRun.Screens(HostRun.Run(data, "tap MachineDisplayRoot_BlazingSevens", "wait 5", "show", "quit").output).Single(), JackpotShown);
		System.Threading.Thread.Sleep(1100);
		// The first spin is at the lowest bet; three BetPlus reach the jackpot's lowest bet, the ladder's fourth.
		var run = HostRun.RunOnStaffDevice(data, "tap MachineDisplayRoot_BlazingSevens", "wait 5", "show", "tap DebugTrigger", "tap debugForceJackpot",
			"tap Spin", "wait 12", "tap BetPlus", "tap BetPlus", "tap BetPlus", "wait 1", "show", "tap Spin", "wait 12", "show", "tap Spin", "wait 12", "quit");
		var screens = HostRun.Screens(run.output).Skip(1).ToList();
		Assert.True(HostRun.Number(HostRun.Screens(run.output)[0], JackpotShown) > earlier);
		var spins = HostRun.SpinsTracked(run.errors);
		Assert.False(Jackpot(spins[0]));
		decimal before = HostRun.Number(screens[0], Credits), bet = HostRun.Number(screens[0], TotalBet);
		decimal jackpot = Won(spins[1]);
		Assert.True(Jackpot(spins[1]));
		// The machine shows the jackpot at the bet; the hit pays it, grown by the seconds since.
		decimal shown = HostRun.Number(screens[0], JackpotShown);
		Assert.True(shown > 100000m);
		Assert.InRange(jackpot, shown - 1, shown * 1.001m);
		Assert.Equal(Math.Round(before - bet + jackpot), HostRun.Number(screens[1], Credits));
		Assert.Equal(Math.Round(jackpot), HostRun.Number(screens[1], Win));
		// Claimed, it grows again from its start: the next hit pays far less.
		Assert.True(HostRun.Number(screens[1], JackpotShown) < jackpot / 100);
		Assert.True(Jackpot(spins[2]));
		Assert.True(Won(spins[2]) < jackpot / 100);
	}

	[Fact]
	public void BlazingSevensMultiplierWildStandsForTheSevensAndDoublesTheirLine()
	{
		// Each Blazing symbol stands between blanks: the middle row shows r7 2x r7, the top and bottom rows three blanks
		// (1 line bet each, not multiplied), the diagonals pay nothing. No jackpot symbol lands at the lowest bet.
		var run = Forced("BlazingSevens", new[] { "r7", "2x", "r7" }, new[] { "tap Spin", "wait 12" }, ("player_level", "i", 5));
		Assert.Equal((2 * 200m + 2) * LowestLineBet, Won(HostRun.SpinsTracked(run.errors).Single()));
	}

	// The pick bonus of Knight's colosseum: a forced trigger, then the chest shows the prize, the free spins and their multiplier. The picks show no wild or
	// bonus symbol: the round cannot add spins. At House Prize level 4 the prize's meter fills at 400,000 winnings, beyond
	// any round here: no House Prize joins the collect.
	[Fact]
	public void KnightOpensItsColosseumChestWhoseFreeSpinsItsMultiplierScales()
	{
		var run = Forced("Knight", new[] { "08", "08", "08", "04", "08" }, new[] { "tap debugForceFreespin", "tap Spin", "wait 8",
			"tap Chest", "wait 3", "show", "wait 4", "tap SpinEm", "wait 90", "show", "tap Continue", "wait 3", "show" }, ("queensFavorLevel", "i", 4));
		var screens = HostRun.Screens(run.output);
		var spins = HostRun.SpinsTracked(run.errors);
		const string chest = FreeSpins + "ChestPickerUI/Treasures/";
		decimal prize = HostRun.Number(screens[0], chest + "Prize"), count = HostRun.Number(screens[0], chest + "Spins"), mult = HostRun.Number(screens[0], chest + "Multiplier");
		Assert.True(Won(spins[0]) >= prize);
		Assert.Equal(1 + count, spins.Count);
		decimal total = spins.Skip(1).Sum(Won);
		Assert.All(spins.Skip(1), s => Assert.Equal(0m, Won(s) % mult));
		Assert.Equal(total, HostRun.Number(screens[1], FreeSpins + "FreeSpinResults/Amount"));
		Assert.Equal(Start - spins[0].GetProperty("bet").GetDecimal() + Won(spins[0]) + total, HostRun.Number(screens[2], Credits));
	}

	[Fact]
	public void FiveAlikeOnALineShowTheFiveOfAKindEffectThatClosesByItself()
	{
		// Five 01s on the middle line pay 20: wherever the reels stop on them, no big win and no feature. The reels
		// take 3 to 6 s to reach them: a screen every second.
		var then = new List<string> { "tap Spin" };
		for (int i = 0; i < 8; i++) then.AddRange(new[] { "wait 1", "show" });
		var run = Forced("ReelsOne", new[] { "01", "01", "01", "01", "01" }, then.Append("wait 5").Append("show").ToArray());
		var screens = HostRun.Screens(run.output);
		const string effect = "sprite Monolith Singleton (self-instantiated)/Windows/FiveOfAKind/";
		Assert.False(HostRun.SpinsTracked(run.errors).Single().GetProperty("big_win").GetBoolean());
		Assert.Contains(screens, screen => screen.Any(l => l.StartsWith(effect)));
		Assert.DoesNotContain(screens.Last(), l => l.StartsWith(effect));
		Assert.DoesNotContain("Five of a Kind", run.errors);
	}

	[Fact]
	public void FiveStarsWildsLockStarsWhoseCountTheChosenBonusMultipliesTheTotalBy()
	{
		// A VIP opens FiveStar; each spin shows wilds on reels 2, 3 and 4 (each strip has one): three stars lock.
		var run = Forced("FiveStar", new[] { "06", "wi", "wi", "wi", "06" },
			new[] { "tap debugForceFreespin", "tap Spin", "wait 12", "tap SpinEm", "wait 35", "show",
				"tap ChooseABonus/Pick2/Button", "tap ChooseABonus/Pick3/Button", "show", "wait 4", "show", "tap Continue", "wait 3", "show" }, ("player_vip_points", "i", 100000));
		var screens = HostRun.Screens(run.output);
		var spins = HostRun.SpinsTracked(run.errors);
		const string pick = FreeSpins + "ChooseABonus/Pick";
		Assert.Equal(6, spins.Count);
		Assert.Equal(3, screens[0].Count(l => l.StartsWith("sprite Machine/FreeSpins/FiveStarFillBar/Star")));
		decimal total = decimal.Parse(HostRun.Value(screens[0], FreeSpins + "ChooseABonus/Total").TrimEnd('x', ' '));
		// The pick shows the multiplier, the others not; a second pick is refused; the total times 3 is paid once.
		Assert.Equal("3", HostRun.Value(screens[1], pick + "2/Mult"));
		Assert.NotEqual("3", HostRun.Value(screens[1], pick + "1/Mult"));
		Assert.Contains("not tappable Machine/FreeSpins/ChooseABonus/Pick3/Button", run.output);
		Assert.Equal(3 * total, HostRun.Number(screens[2], FreeSpins + "FreeSpinResults/Amount"));
		Assert.Equal(3 * total, spins.Skip(1).Sum(Won));
		Assert.Equal(Start - spins[0].GetProperty("bet").GetDecimal() + Won(spins[0]) + 3 * total, HostRun.Number(screens[3], Credits));
		Assert.DoesNotContain("[Exception]", run.errors);
	}
}
