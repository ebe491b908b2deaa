using System.Linq;
using System.Text.Json;
using Xunit;

// The English texts: a text the game formats a value into shows that value.
public class LocalizationTests
{
	[Fact]
	public void TheFreeSpinStartBarShowsTheNumberOfSpinsEarned()
	{
		string data = HostRun.PlayerWith(("fixedResults_ReelsOne", "s", JsonSerializer.Serialize(new[] { "06", "06", "06", "07", "06" })));
		var run = HostRun.RunOnStaffDevice(data, "tap MachineDisplayRoot_ReelsOne", "wait 8", "tap DebugTrigger", "tap FixedResults",
			"tap debugForceFreespin", "tap Spin", "wait 12", "show", "quit");
		Assert.Contains("label Machine/FreeSpins/FreeSpinStartBar/Spins = \"You earned 10 Bonus Spins!\"", run.output.Split('\n').Select(l => l.Trim()));
	}

	[Fact]
	public void TheSecretGiftWindowNamesTheGift()
	{
		string data = HostRun.PlayerWith(HostRun.SaleSeen(), ("player_last_daily_credits", "s", System.DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss")));
		var run = HostRun.Run(data, "wait 2", "tap SecretGift", "wait 1", "show", "quit");
		Assert.Contains("label Monolith Singleton (self-instantiated)/Windows/SecretGiftWindow/SecretGift = \"Secret Gift\"", HostRun.Screens(run.output)[0]);
	}
}
