using Xunit;

// The English texts: a text the game formats a value into shows that value.
public class LocalizationTests
{
	[Fact]
	public void TheFreeSpinStartBarShowsTheNumberOfSpinsEarned()
	{
		var run = HostRun.RunOnStaffDevice(HostRun.PlayerWith(HostRun.Picks("ReelsOne", "06", "06", "06", "07", "06")), HostRun.Forced("ReelsOne", "tap debugForceFreespin", "tap Spin", "wait 12", "show"));
		Assert.Contains("label Machine/FreeSpins/FreeSpinStartBar/Spins = \"You earned 10 Bonus Spins!\"", HostRun.Screens(run.output)[0]);
	}

	[Fact]
	public void TheSecretGiftWindowNamesTheGift()
	{
		string data = HostRun.PlayerWith(HostRun.SaleSeen(), ("player_last_daily_credits", "s", System.DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss")));
		var run = HostRun.Run(data, "wait 2", "tap SecretGift", "wait 1", "show", "quit");
		Assert.Contains("label Monolith Singleton (self-instantiated)/Windows/SecretGiftWindow/SecretGift = \"Secret Gift\"", HostRun.Screens(run.output)[0]);
	}
}
