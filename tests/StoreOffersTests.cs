using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Issue 22, store, offers, ads and tournaments: each point as a player reaches it from the start.
public class StoreOffersTests
{
	// A player who has played before, with the saved values given (PlayerPrefs key, value as the file holds it).
	static string Player(params (string key, JsonArray value)[] saved)
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string file = Path.Combine(data, "PlayerPrefs.json");
		var prefs = JsonNode.Parse(File.ReadAllText(file)).AsObject();
		foreach (var (key, value) in saved) prefs[key] = value;
		File.WriteAllText(file, prefs.ToJsonString());
		return data;
	}

	// A non-buyer at level 3 is offered the non-buyers' reminder with its first-purchase bonus and time left; buying ends unpaid.
	[Fact]
	public void ANonBuyerIsOfferedTheReminderWindowAndItsPurchaseEndsCancelled()
	{
		string sale = new Sale { saleType = SaleType.non_purchasers_reminder, expirationTime = DateTime.UtcNow.AddMinutes(10) }.Encode();
		string data = Player(("player_level", new JsonArray("i", 3)), ("player_current_sale", new JsonArray("s", sale)));
		var run = HostRun.Run(data, "wait 4", "tap LoginBonusPopup/Collect", "wait 4", "show", "tap ReminderWindow_non_purchasers_reminder/Buy", "wait 1", "show",
			"tap StorePurchaseFailedMessage/OK", "tap ReminderWindow_non_purchasers_reminder/Close", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string window = "SaleWindowManager/salesCamera/ReminderWindow_non_purchasers_reminder";
		Assert.Contains("windows: " + window, shows[1]);
		Assert.Contains("label " + window + "/FirstPurchase = \"Your First purchase is\nworth +200%\"", shows[1]);
		Assert.Contains("label " + window + "/CountDown = \"09:", shows[1]);
		Assert.Contains("[Log] StoreKit: purchase of", run.errors);
		Assert.Contains("StorePurchaseFailedMessage/Message = \"purchase_failed\"", shows[2]);
		Assert.DoesNotContain(window, shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"1,320\"", shows[3]);
	}
}
