using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// Machine play (A2): a machine is opened from its lobby tile, then spun.
public class A2Tests
{
	const string Credits = "label UI Root/HUD/Credits";
	const string Win = "label Machine/Controls/WinValue/Win";
	const string TotalBet = "label Machine/Controls/TotalBet/betLabel";
	const string NextLevel = "label Machine/Controls/nextLevelLabel";

	// The screens that `show` printed, in order.
	static List<string[]> Screens(string output)
	{
		var screens = new List<string[]>();
		foreach (string part in output.Split("scene: ").Skip(1))
			screens.Add(part.Split('\n').Select(l => l.Trim()).ToArray());
		return screens;
	}

	static string Value(string[] screen, string label)
	{
		string line = screen.FirstOrDefault(l => l.StartsWith(label + " = "));
		Assert.NotNull(line);
		return line.Substring(label.Length + 3).Trim('"').Replace(",", "");
	}

	static decimal Number(string[] screen, string label)
	{
		string v = Value(screen, label);
		return v.Length == 0 ? 0 : decimal.Parse(v);
	}

	// A player who has played before, with the saved values given (PlayerPrefs key, type, value).
	static string PlayerWith(params (string key, string type, object value)[] saved)
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string path = Path.Combine(data, "PlayerPrefs.json");
		var prefs = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
		foreach (var (key, type, value) in saved)
			prefs[key] = JsonSerializer.SerializeToElement(new object[] { type, value });
		File.WriteAllText(path, JsonSerializer.Serialize(prefs));
		return data;
	}

	[Fact]
	public void SpinTakesTheBetPaysTheWinAndGivesExperience()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = Screens(run.output);
		Assert.Equal(2, screens.Count);
		Assert.StartsWith("Classic_Game", screens[0][0]);
		decimal bet = Number(screens[0], TotalBet);
		Assert.Equal(600m, Number(screens[0], Credits));
		Assert.Equal(600m - bet + Number(screens[1], Win), Number(screens[1], Credits));
		Assert.Equal(100m - bet, Number(screens[1], NextLevel));
		Assert.DoesNotContain("at SlotsEngine.", run.errors);
	}

	// What the game's own tracking reported for each finished spin, in order.
	static List<JsonElement> SpinsTracked(string errors)
	{
		const string tag = "Analytics AmplitudePlugin: Spin Complete ";
		return errors.Split('\n').Where(l => l.Contains(tag))
			.Select(l => JsonDocument.Parse(l.Substring(l.IndexOf(tag) + tag.Length)).RootElement.Clone()).ToList();
	}

	[Fact]
	public void EverySpinPaysItsWinAndShowsIt()
	{
		// Four spins stay below the first level-up, whose reward would also add credits.
		var commands = new List<string> { "tap MachineDisplayRoot_Stacked", "wait 5", "show" };
		for (int i = 0; i < 4; i++) commands.AddRange(new[] { "tap Spin", "wait 12", "show" });
		commands.Add("quit");
		var run = HostRun.Run(HostRun.NewDataDir(), commands.ToArray());
		var screens = Screens(run.output);
		var spins = SpinsTracked(run.errors);
		Assert.Equal(5, screens.Count);
		decimal bet = Number(screens[0], TotalBet);
		// A free spins trigger hands the reels to the free spins round: the check ends there.
		for (int i = 1; i < screens.Count && !screens[i - 1].Any(l => l.Contains("/FreeSpinStartBar/")); i++)
		{
			decimal won = spins[i - 1].GetProperty("amount_won").GetDecimal();
			Assert.Equal(Number(screens[i - 1], Credits), spins[i - 1].GetProperty("balance_before_spin").GetDecimal());
			Assert.Equal(Number(screens[i - 1], Credits) - bet + won, Number(screens[i], Credits));
			if (won > 0) Assert.Equal(won, Number(screens[i], Win));
		}
		Assert.DoesNotContain("at SlotsEngine.", run.errors);
	}

	[Fact]
	public void BetUpRaisesThePriceTakenBySpin()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap BetPlus", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = Screens(run.output);
		decimal before = Number(screens[0], TotalBet), after = Number(screens[1], TotalBet);
		Assert.True(after > before);
		Assert.Equal(600m - after + Number(screens[2], Win), Number(screens[2], Credits));
	}

	[Fact]
	public void SpinWithCreditsBelowTheBetLowersItOrIsRefusedAndAsksForCredits()
	{
		// Below the chosen bet but above the lowest: the spin is played at the highest bet the credits allow.
		var run = HostRun.Run(PlayerWith(("player_credits", "s", "30")), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap BetPlus", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = Screens(run.output);
		var spin = SpinsTracked(run.errors).Single();
		Assert.True(Number(screens[0], TotalBet) > 30m);
		Assert.Equal(Number(screens[1], TotalBet), spin.GetProperty("bet").GetDecimal());
		Assert.True(Number(screens[1], TotalBet) <= 30m);
		Assert.Equal(30m - Number(screens[1], TotalBet) + spin.GetProperty("amount_won").GetDecimal(), Number(screens[1], Credits));

		// Below every bet: no spin, no charge, and the out-of-credits flow is asked for.
		run = HostRun.Run(PlayerWith(("player_credits", "s", "3")), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 3", "show", "quit");
		var screen = Screens(run.output).Single();
		Assert.Empty(SpinsTracked(run.errors));
		Assert.Equal(3m, Number(screen, Credits));
		Assert.Contains("OutOfCreditsMessage", run.output + run.errors);
	}

	[Fact]
	public void SpinOnAMachineOpenedAtAHigherLevelPaysByItsOwnBet()
	{
		var run = HostRun.Run(PlayerWith(("player_level", "i", 5)), "tap MachineDisplayRoot_BlazingSevens", "wait 5", "show", "tap Spin", "wait 12", "show", "quit");
		var screens = Screens(run.output);
		var spin = SpinsTracked(run.errors).Single();
		Assert.Equal("BlazingSevens", spin.GetProperty("machine").GetString());
		decimal bet = Number(screens[0], TotalBet);
		Assert.Equal(bet, spin.GetProperty("bet").GetDecimal());
		Assert.Equal(600m - bet + spin.GetProperty("amount_won").GetDecimal(), Number(screens[1], Credits));
	}

	[Fact]
	public void ASpinPaidBeforeTheGameClosedIsPlayedOnReturnWithoutChargingAgain()
	{
		string data = PlayerWith(("Stacked_betLevel", "s", "1"), ("Stacked_lineLevel", "s", "20"));
		var run = HostRun.Run(data, "tap MachineDisplayRoot_Stacked", "wait 12", "show", "quit");
		var spin = SpinsTracked(run.errors).Single();
		Assert.Equal(600m, spin.GetProperty("balance_before_spin").GetDecimal());
		Assert.Equal(600m + spin.GetProperty("amount_won").GetDecimal(), Number(Screens(run.output).Single(), Credits));
		Assert.Contains("\"Stacked_betLevel\":[\"s\",\"\"]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}
}
