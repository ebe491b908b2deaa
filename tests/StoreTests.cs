using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using P31RestKit.Purchases;
using UnityEngine;
using Xunit;

// Store and offers: each job as a player reaches it from the lobby.
public class StoreTests
{
	const string Store = "StoreRootOnDemand/Store (instanced)/StoreCamera/Windows/", Windows = "Monolith Singleton (self-instantiated)/Windows/";

	const string Credits = "label UI Root/HUD/Credits = \"", Failed = "StorePurchaseFailedMessage/Message = \"The purchase could not be completed.\"";

	static string[] Lines(string output, string prefix)
	{
		return output.Split('\n').Where(l => l.StartsWith(prefix)).ToArray();
	}

	// The store stand-in ends every purchase cancelled. While the body runs, the test answers each purchase in the store's place
	// with the store's success event, a receipt for the product being bought; the game's own purchase path takes it from there.
	internal static void Paid(Action body)
	{
		Action<string> cancelled = StoreKitManager.purchaseCancelledEvent;
		FieldInfo pending = typeof(PurchasesHandler).GetField("pending", BindingFlags.NonPublic | BindingFlags.Instance);
		StoreKitManager.purchaseCancelledEvent = error => StoreKitManager.purchaseSuccessfulEvent(new StoreKitTransaction
			{ productIdentifier = ((PurchaseModel)pending.GetValue(App.Purchases)).Id, transactionIdentifier = Guid.NewGuid().ToString() });
		try { body(); }
		finally { StoreKitManager.purchaseCancelledEvent = cancelled; }
	}

	// Other areas' faults may show in the log; none may come from the store or the purchase path.
	static void NoStoreFault(string errors)
	{
		Assert.DoesNotContain("   at Store", errors);
		Assert.DoesNotContain("   at Purchase", errors);
	}

	/// A buyer at level 3 and VIP 2 (915 points) whose one purchase cost $9.99, with the saved values given.
	static string Buyer(params (string, string, object)[] saved)
	{
		return HostRun.PlayerWith(new (string, string, object)[] { ("player_level", "i", 3), ("player_vip_points", "i", 915), ("player_total_purchased", "f", 9.99), ("player_last_purchase_price", "f", 9.99) }.Concat(saved).ToArray());
	}

	[Fact]
	public void StoreOpensFromTheLobbyWithThePackagesAndABuyEndsUnpaidGrantingNothing()
	{
		string data = HostRun.NewDataDir();
		var run = HostRun.Run(data, "tap StoreButton", "wait 1", "show", "tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "show", "tap StorePurchaseFailedMessage/OK", "wait 1", "show", "tap Store/Close", "wait 2", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.Equal(5, shows.Length);

		string store = shows[1];
		string[] prices = Lines(store, "label " + Store + "Store/Tabs/Contents/").Where(l => l.Contains("/priceLabel")).Select(l => l.Substring(l.IndexOf('"'))).ToArray();
		Assert.Equal(new[] { "\"$99.99\"", "\"$49.99\"", "\"$19.99\"", "\"$9.99\"", "\"$4.99\"", "\"$1.99\"" }, prices);
		Assert.Contains("initialValueLabel = \"120,000\"", store);
		Assert.Contains("Most\nPopular", store);

		Assert.Contains("[Log] StoreKit: purchase of slots_classic_credits3 cancelled", run.errors);
		Assert.Contains("label " + Store + Failed, shows[2]);
		Assert.DoesNotContain("/Store/Tabs/", shows[2]);
		Assert.Contains(Credits + "10,000\"", shows[2]);

		Assert.DoesNotContain("StorePurchaseFailedMessage", shows[3]);
		Assert.Contains(Store + "Store/Tabs/", shows[3]);
		Assert.DoesNotContain("StoreRootOnDemand", shows[4]);
		Assert.Contains(Credits + "10,000\"", shows[4]);
		NoStoreFault(run.errors);
		Assert.Contains("\"player_credits\":[\"s\",\"10000\"]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}

	[Fact]
	public void StoreOpensFromAMachineButNotWhileTheReelsSpin()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap StoreButton", "wait 1", "show", "tap Store/Close", "wait 2", "tap Spin", "tap StoreButton", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.StartsWith("Classic_Game", shows[1]);
		Assert.Contains("windows: " + Store + "Store", shows[1]);
		Assert.Contains("priceLabel = \"$1.99\"", shows[1]);
		Assert.Contains("not tappable StoreButton", run.output);
		Assert.DoesNotContain("StoreRootOnDemand", shows[2]);
		NoStoreFault(run.errors);
	}

	[Fact]
	public void TheVaultShowsItsPrizeAndPriceAndOpensOnlyThroughAPurchase()
	{
		string data = HostRun.NewDataDir();
		var run = HostRun.Run(data, "tap VaultButton", "wait 1", "show", "tap TheVaultWindow/Open", "wait 1", "show", "tap StorePurchaseFailedMessage/OK", "wait 2", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string vault = "label " + Windows + "TheVaultWindow/";
		Assert.Contains(vault + "Prize = \"55,000\"", shows[1]);
		Assert.Contains(vault + "Open/Price = \"$4.99\"", shows[1]);
		Assert.Contains(vault + "DaysRemaining/Days = \"7 DAYS REMAINING\"", shows[1]);
		Assert.Contains("[Log] StoreKit: purchase of slots_classic_vault2 cancelled", run.errors);
		Assert.Contains(Failed, shows[2]);
		Assert.DoesNotContain("StorePurchaseFailedMessage", shows[3]);
		Assert.Contains(vault + "Prize = \"55,000\"", shows[3]);
		Assert.Contains(Credits + "10,000\"", shows[3]);
		NoStoreFault(run.errors);
	}

	// Each spin adds to the Vault's prize 5 to 15% of its bet: a new player's, the lowest (50) on ReelsOne's 20 lines, 1,000.
	// The spins are forced to lose (staff device), so that no win's display holds the second tap.
	[Fact]
	public void TheVaultPrizeGrowsWithEachSpin()
	{
		var run = HostRun.RunOnStaffDevice(HostRun.PlayerWith(HostRun.Picks("ReelsOne", HostRun.Losing)), "tap VaultButton", "wait 1", "show", "tap TheVaultWindow/Close",
			"tap MachineDisplayRoot_ReelsOne", "wait 4", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12", "tap Spin", "wait 12", "tap Back", "wait 3", "tap VaultButton", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string prize = "label " + Windows + "TheVaultWindow/Prize = \"";
		Assert.Contains(prize + "55,000\"", shows[1]);
		int grown = int.Parse(shows[2].Split('\n').First(l => l.StartsWith(prize)).Substring(prize.Length).TrimEnd('"').Replace(",", ""));
		const int bet = 1000;
		Assert.Equal(2, HostRun.SpinsTracked(run.errors).Count);
		Assert.InRange(grown, 55000 + 2 * bet * 5 / 100, 55000 + 2 * bet * 15 / 100);
		NoStoreFault(run.errors);
	}

	[Fact]
	public void OutOfCreditsInAMachineShowsTheMessageThenTheStore()
	{
		// A spin with too few credits for the bet starts the flow.
		var run = HostRun.Run(HostRun.PlayerWith(("player_credits", "s", "3")), "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 1", "show", "wait 5", "show", "tap Store/Close", "wait 3", "show",
			"tap Back", "wait 3", "tap VaultButton", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.Contains("label " + Windows + "OutOfCreditsMessage/Header = \"You are out of credits!\"", shows[1]);
		Assert.DoesNotContain(Store + "Store/Tabs/", shows[1]);
		Assert.DoesNotContain("OutOfCreditsMessage", shows[2]);
		Assert.Contains("windows: " + Store + "Store", shows[2]);
		Assert.Contains("priceLabel = \"$9.99\"", shows[2]);
		Assert.Contains("windows: none", shows[3]);
		Assert.Contains(Credits + "3\"", shows[3]);
		// The refused spin added nothing to the Vault.
		Assert.Contains("Windows/TheVaultWindow/Prize = \"55,000\"", shows[4]);
		NoStoreFault(run.errors);
	}

	// A whale (over $90 spent) out of credits with a consolation award pending (a quarter of a pack bought, saved) is offered it after
	// the message, instead of the sale and the store; Collect pays it. Once collected it is gone: out of credits again, the store opens.
	[Fact]
	public void AWhaleOutOfCreditsIsOfferedItsPendingConsolationOnce()
	{
		string data = HostRun.PlayerWith(("player_credits", "s", "3"), ("player_total_purchased", "f", 95), ("locred_award", "s", "30000"));
		string[] outOfCredits = { "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 7", "show" };
		var run = HostRun.Run(data, outOfCredits.Concat(new[] { "tap ConsolationAwardPopup/Collect", "wait 2", "show", "quit" }).ToArray());
		string[] shows = run.output.Split("scene: ");
		const string popup = Windows + "ConsolationAwardPopup";
		Assert.Contains("windows: " + popup, shows[1]);
		Assert.Contains("label " + popup + "/Credits = \"30,000\"", shows[1]);
		Assert.Contains(Credits + "30,003\"", shows[2]);
		HostRun.Save(data, ("player_credits", "s", "3"));
		run = HostRun.Run(data, outOfCredits.Append("quit").ToArray());
		Assert.DoesNotContain("ConsolationAwardPopup", run.output);
		Assert.Contains("windows: " + Store + "Store", run.output);
		NoStoreFault(run.errors);
	}

	// Restoring finds nothing, and the button is not offered again.
	[Fact]
	public void RestorePurchasesFindsNothingAndIsNotOfferedAgain()
	{
		string data = HostRun.NewDataDir();
		var run = HostRun.Run(data, "tap StoreButton", "wait 1", "tap Store/Restore", "wait 1", "show", "tap Store/Restore", "quit");
		Assert.Contains("[Log] StoreKit: restore found no purchases", run.errors);
		Assert.Contains("no active object Store/Restore", run.output);
		Assert.Contains("\"player_restored\":[\"i\",0]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
		NoStoreFault(run.errors);
	}

	// A buyer (level 3, VIP 2) is offered the VIP reminder at the last purchase's price, with its time left; a sale past its expiry is
	// not kept, even one already seen; buying it ends unpaid.
	[Fact]
	public void TheSaleWindowOffersABuyerTheVipReminderWithItsExpiryAndItsPurchaseEndsUnpaid()
	{
		string expired = new Sale { saleType = SaleType.vip_reminder, expirationTime = DateTime.UtcNow.AddMinutes(-1), seen = true }.Encode();
		var run = HostRun.Run(Buyer(("player_current_sale", "s", expired)), "wait 4", "tap LoginBonusPopup/Collect", "wait 4", "show", "tap ReminderWindow_vip_reminder/Buy", "wait 1", "show",
			"tap StorePurchaseFailedMessage/OK", "tap ReminderWindow_vip_reminder/Close", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string sale = "label SaleWindowManager/salesCamera/ReminderWindow_vip_reminder/";
		Assert.Contains("windows: SaleWindowManager/salesCamera/ReminderWindow_vip_reminder", shows[1]);
		Assert.Contains(sale + "Price = \"$9.99\"", shows[1]);
		Assert.Contains(sale + "Credits = \"132,000\"", shows[1]);
		Assert.Contains(sale + "CountDown = \"14:", shows[1]);
		Assert.Contains("[Log] StoreKit: purchase of slots_classic_credits3 cancelled", run.errors);
		Assert.Contains(Failed, shows[2]);
		Assert.DoesNotContain("132,", shows[2].Split('\n').First(l => l.StartsWith("label UI Root/HUD/Credits")));
		Assert.DoesNotContain("ReminderWindow_vip_reminder", shows[3]);
		NoStoreFault(run.errors);
	}

	// The VIP-locked machine's popup leads to its offer (a credit pack's price from $19.99 up: 19.99, 49.99, 99.99 or 199.99; 15 minutes); unpaid, the machine stays locked.
	[Fact]
	public void TheVipLockedMachineOfferShowsWithItsExpiryAndUnpaidLeavesTheMachineLocked()
	{
		var run = HostRun.Run(HostRun.NewDataDir(), "tap MachineDisplayRoot_FiveStar", "wait 1", "tap VipLockedMachine/Unlock", "wait 1", "show",
			"tap SaleWindow_VipUnlockMachine/Buy", "wait 1", "tap StorePurchaseFailedMessage/OK", "tap SaleWindow_VipUnlockMachine/Close", "wait 1",
			"tap MachineDisplayRoot_FiveStar", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string offer = "SaleWindowManager/salesCamera/SaleWindow_VipUnlockMachine/";
		Assert.Contains("windows: " + offer.TrimEnd('/'), shows[1]);
		Assert.Contains("sprite " + offer + "Machine = FiveStar", shows[1]);
		Assert.Contains("label " + offer + "CountDown = \"00:14:", shows[1]);
		string price = shows[1].Split('\n').First(l => l.StartsWith("label " + offer + "Price = ")).Split('$')[1].TrimEnd('"');
		Assert.Contains(price, new[] { "19.99", "49.99", "99.99", "199.99" });
		Assert.Contains("Make this $" + price + " purchase", shows[1]);
		Assert.Contains("[Log] StoreKit: purchase of slots_classic_credits", run.errors);
		Assert.DoesNotContain(offer, shows[2]);
		Assert.Contains("Windows/VipLockedMachine/VipLevel = \"2\"", shows[2]);
		NoStoreFault(run.errors);
	}

	// Billing pays only in a test: this one runs the game in this process and answers its purchases with the store's success event.
	[Fact]
	public void APaidPurchaseGrantsThePackageWithItsVipBonusAndPointsThroughTheReceipts()
	{
		string[] shows = HostRun.InProcess(HostRun.NewDataDir(), run =>
		{
			run("tap StoreButton", "wait 1");
			Paid(() => run("tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "show", "wait 8", "show"));
			Assert.Equal(120000m + 240000m + 10000m, App.Player.credits);
			Assert.Equal(915, App.Player.VipPonts);
			Assert.Equal("slots_classic_credits3", App.Player.LastItemPurchased);
			// A quarter of the pack waits as a consolation award for a later out-of-credits moment.
			Assert.Equal(30000m, decimal.Parse(PlayerPrefs.GetString("locred_award")));
			run("tap StoreReceiptConsolidated/Collect", "wait 11", "show");
			Assert.Equal(370000m, App.Player.credits);
			// A second purchase within a day of the first adds the rebuy bonus: a quarter of the package and its VIP bonus.
			Paid(() => run("tap StoreButton", "wait 1", "tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "show"));
			// The 120,000 package again, with the VIP level 2 bonus (10%), and a quarter of both on top.
			Assert.Equal(120000m + 12000m + 33000m, App.Player.credits - 370000m);
		}).Split("scene: ");
		string receipt = Store + "StoreReceiptConsolidated/";
		Assert.Contains("label " + receipt + "Values/Rebuy/Row/Bonus = \"+", shows[4]);
		Assert.Contains("label " + receipt + "Receipt/Item/Amount = \"120,000\"", shows[1]);
		Assert.Contains("label " + Store.Replace("Windows/", "") + "Stats/Credits = \"370,000\"", shows[1]);
		Assert.DoesNotContain(receipt + "Values/Rebuy", shows[1]);
		Assert.Contains("label " + receipt + "VipTotal = \"915\"", shows[2]);
		Assert.Contains("label " + receipt + "VipBar/levelLabel = \"2\"", shows[2]);
		Assert.DoesNotContain(receipt, shows[3]);
		Assert.Contains(Credits + "370,000\"", shows[3]);
	}

	// A player who spent over $90 is asked for feedback after a paid purchase, not an unpaid one, and not again once answered.
	[Fact]
	public void AWhaleIsAskedForFeedbackAfterAPaidPurchaseOnlyOnce()
	{
		string[] buy = { "tap StoreButton", "wait 1", "tap StoreTabContentsRadio(Clone)/Buy", "wait 9", "tap StoreReceiptConsolidated/Collect", "wait 11", "tap Store/Close", "wait 2", "show" };
		string[] shows = HostRun.InProcess(HostRun.PlayerWith(("player_total_purchased", "f", 95)), run =>
		{
			run("wait 1", "tap LoginBonusPopup/Collect", "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 4", "tap StoreButton", "wait 1", "tap StoreTabContentsRadio(Clone)/Buy", "wait 1",
				"tap StorePurchaseFailedMessage/OK", "tap Store/Close", "wait 2", "show");
			Paid(() => { run(buy); run("tap VipFeedbackPopup/Prompt/Yes", "wait 1", "show", "tap VipFeedbackPopup/ThankYou/Close", "wait 1"); run(buy); });
			Assert.Equal(2, App.Player.NumPurchase);
		}).Split("scene: ");
		const string popup = Windows + "VipFeedbackPopup";
		Assert.Contains("windows: none", shows[1]);
		Assert.Contains("label " + popup + "/Prompt/Question = \"Would you like to tell us what you think of the game?\"", shows[2]);
		Assert.Contains("label " + popup + "/ThankYou/Thanks = \"Thank you! We look forward to hearing from you.\"", shows[3]);
		Assert.DoesNotContain(popup, shows[4]);
	}

	// High-roller mode from the lobby: the lowest bet is 2% of the balance (40 M a spin on 100 M), tracked as a high roller's spin;
	// a new player's 10,000 gets the floor of 5 base packs (2 M a spin), cannot pay it, so the spin charges nothing and the store opens.
	[Fact]
	public void HighRollerModeBetsAPercentageOfTheBalanceAboveItsFloor()
	{
		// The spin's picks (staff device) show no wild, bonus or minigame symbol and pay no line, so the bet alone leaves the balance.
		string data = HostRun.PlayerWith(("player_credits", "s", "100000000"), HostRun.Picks("ReelsOne", HostRun.Losing));
		string[] play = { "tap HighRollerButton", "wait 1", "tap MachineDisplayRoot_ReelsOne", "wait 5", "show", "tap Spin", "wait 12", "show", "quit" };
		var run = HostRun.RunOnStaffDevice(data, play.Take(5).Concat(new[] { "tap DebugTrigger", "tap FixedResults" }).Concat(play.Skip(5)).ToArray());
		string[] shows = run.output.Split("scene: ");
		Assert.Contains("label Machine/Controls/TotalBet/betLabel = \"40 M\"", shows[1]);
		string spin = Lines(run.errors, "[Log] Analytics AmplitudePlugin: Spin Complete").Single();
		Assert.Contains("\"bet\":40000000,", spin);
		Assert.Contains("\"High Roller\":true", spin);
		Assert.Contains("\"amount_won\":0,", spin);
		Assert.Contains(Credits + "60,000,000\"", shows[2]);

		run = HostRun.Run(HostRun.NewDataDir(), play);
		shows = run.output.Split("scene: ");
		Assert.Contains("label Machine/Controls/TotalBet/betLabel = \"2 M\"", shows[1]);
		Assert.Contains("windows: " + Store + "Store", shows[2]);
		Assert.Contains(Credits + "10,000\"", shows[2]);
		Assert.DoesNotContain("Spin Complete", run.errors);
	}

	// The Friday gift reads the real clock (no input moves it): on a Friday a whale (over $90 spent) is offered half the first pack
	// with the VIP share, once a day; on other days nothing is offered, and Monday to Thursday the whale's info button shows instead.
	// A player who spent exactly $90 is no whale: nothing on any day.
	[Fact]
	public void AWhaleIsOfferedTheFridayGiftOnlyOnAFridayAndOnlyOnce()
	{
		DayOfWeek day = DateTime.Now.DayOfWeek;
		bool friday = day == DayOfWeek.Friday, weekday = day >= DayOfWeek.Monday && day <= DayOfWeek.Thursday;
		string data = HostRun.PlayerWith(("player_total_purchased", "f", 90));
		var run = HostRun.Run(data, "wait 4", "tap LoginBonusPopup/Collect", "wait 3", "show", "tap VipFridayGiftButton/Info", "quit");
		Assert.DoesNotContain("VIPGiftPopup", run.output);
		Assert.Contains("no active object VipFridayGiftButton/Info", run.output);
		HostRun.Save(data, ("player_total_purchased", "f", 95));
		run = HostRun.Run(data, "wait 4", "show", "tap VIPGiftPopup/Collect", "wait 5", "show", "tap VipFridayGiftButton/Info", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.Contains((weekday ? "tapped" : "no active object") + " VipFridayGiftButton/Info", run.output);
		const string gift = "label " + Windows + "VIPGiftPopup/Contents/";
		if (friday)
		{
			Assert.Contains("windows: " + Windows + "VIPGiftPopup", shows[1]);
			Assert.Contains(gift + "Gift = \"10,000\"", shows[1]);
			Assert.Contains(gift + "Total = \"10,000\"", shows[1]);
			Assert.Contains("\"Amount Collected\":10000,", Lines(run.errors, "[Log] Analytics AmplitudePlugin: Free Credits").Single(l => l.Contains("FridayGift")));
			Assert.DoesNotContain("VIPGiftPopup", shows[2]);
			Assert.Contains(Credits + "21,800\"", shows[2]);
		}
		else
		{
			Assert.DoesNotContain("VIPGiftPopup", run.output.Replace("no active object VIPGiftPopup", ""));
			Assert.Contains(Credits + "11,800\"", shows[2]);
		}
		// Collected today: not offered again.
		run = HostRun.Run(data, "wait 4", "show", "quit");
		Assert.DoesNotContain("VIPGiftPopup", run.output);
		NoStoreFault(run.errors);
	}

	// CLASSIC rolls no timed sale of its own (SalesHandler lists timed sales for other games only), but the player's saved sale is
	// honoured: a buyer's saved 2x XP offer shows with its time left; Up steps to the next pack; buying ends unpaid. The offer's
	// expiry is the real clock, so the game runs in this process and the test waits it out: the window closes by itself and the
	// next sale (the VIP reminder, for a VIP 2 buyer) takes its place.
	[Fact]
	public void ASavedTimedSaleShowsWithItsExpiryAndClosesWhenItExpires()
	{
		string data = Buyer();
		DateTime expiry = DateTime.UtcNow.AddSeconds(15);
		HostRun.Save(data, ("player_current_sale", "s", new Sale { saleType = SaleType.TimedSale8_2xXP, expirationTime = expiry, pricePoint = 4.99f, packageIndex = 1 }.Encode()));
		string[] shows = HostRun.InProcess(data, run =>
		{
			run("wait 4", "tap LoginBonusPopup/Collect", "wait 4", "show", "tap SaleWindow_LimitedTimeOffers/Up", "tap SaleWindow_LimitedTimeOffers/Buy", "wait 1", "show",
				"tap StorePurchaseFailedMessage/OK", "wait 1");
			Assert.True(DateTime.UtcNow < expiry, "the host started too slowly");
			System.Threading.Thread.Sleep(expiry - DateTime.UtcNow + TimeSpan.FromSeconds(1));
			run("wait 3", "show");
		}).Split("scene: ");
		const string offer = "SaleWindowManager/salesCamera/SaleWindow_LimitedTimeOffers";
		Assert.Contains("windows: " + offer, shows[1]);
		Assert.Contains("label " + offer + "/Description = \"Make any $4.99+ purchase to unlock\n2x XP for 1 hour.", shows[1]);
		Assert.Contains("label " + offer + "/Credits = \"78,650\"", shows[1]);
		Assert.Contains("label " + offer + "/CountDown = \"LIMITED TIME OFFER! 00:1", shows[1]);
		Assert.Contains("label " + offer + "/Credits = \"171,600\"", shows[2]);
		Assert.Contains(Failed, shows[2]);
		Assert.DoesNotContain(offer, shows[3]);
		Assert.Contains("windows: SaleWindowManager/salesCamera/ReminderWindow_vip_reminder", shows[3]);
	}

	// A paid timed sale (paid only in this test) starts its perk: 2x XP for an hour, shown with its time left in the lobby and in the
	// perks window. A saved perk whose hour is over is dropped: before the purchase the lobby shows no running perk.
	[Fact]
	public void APaidTimedSaleStartsItsPerkForAnHourAndAnEndedPerkIsNotShown()
	{
		var ended = new TimedSale(SaleType.TimedSale8_2xXP) { startDate = DateTime.UtcNow.AddHours(-2), durationInMinutes = 60 };
		string data = Buyer(("player_current_sale", "s", new Sale { saleType = SaleType.TimedSale8_2xXP, expirationTime = DateTime.UtcNow.AddMinutes(10), pricePoint = 4.99f, packageIndex = 1 }.Encode()),
			("saved_time_sales", "s", new JsonArray(ended.Encode()).ToJsonString()));
		string[] shows = HostRun.InProcess(data, run =>
		{
			run("wait 4", "tap LoginBonusPopup/Collect", "wait 4", "tap LimitedTimePerks/Perks");
			Paid(() => run("tap SaleWindow_LimitedTimeOffers/Buy", "wait 9", "show", "tap StoreReceiptConsolidated/Collect", "wait 11", "tap ReminderWindow_vip_reminder/Close", "wait 2", "show"));
		}).Split("scene: ");
		Assert.Contains("no active object LimitedTimePerks/Perks", shows[0]);
		// The start's 10,000 and the login bonus (1,800) with its VIP 2 share (10%); then the $4.99 pack (55,000), its VIP 2 share and the sale's 30%.
		Assert.Contains(Credits + (10000m + 1800m * 1.1m + 55000m * (1m + 0.1m + 0.3m)).ToString("#,0") + "\"", shows[2]);
		Assert.Contains("label LimitedTimePerks/Perks/Timer = \"00:59:", shows[2]);
		// Once the sale that follows is closed, the perks window lists the one running perk (the ended one is gone).
		const string row = "label " + Windows + "LimitedTimePerksWindow/Grid/LimitedTimePerksDisplay(Clone)/";
		Assert.Contains("windows: " + Windows + "LimitedTimePerksWindow", shows[2]);
		Assert.Single(Lines(shows[2], row + "Title = "));
		Assert.Contains(row + "Title = \"2X XP\"", shows[2]);
		Assert.Contains(row + "Time/Left = \"00:59:", shows[2]);
	}

	// A buyer below VIP 2 in CLASSIC (no timed sales, no subscriptions) has no sale to be offered once a paid timed sale resets the
	// sales: none is kept and nothing throws.
	[Fact]
	public void APaidTimedSaleOfABuyerBelowVip2LeavesNoSaleAndNoFault()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 3), ("player_total_purchased", "f", 9.99), ("player_last_purchase_price", "f", 9.99),
			("player_current_sale", "s", new Sale { saleType = SaleType.TimedSale8_2xXP, expirationTime = DateTime.UtcNow.AddMinutes(10), pricePoint = 4.99f, packageIndex = 1 }.Encode()));
		var log = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(log);
		try
		{
			HostRun.InProcess(data, run =>
			{
				run("wait 4", "tap LoginBonusPopup/Collect", "wait 4");
				Paid(() => run("tap SaleWindow_LimitedTimeOffers/Buy", "wait 9", "tap StoreReceiptConsolidated/Collect", "wait 5"));
				Assert.True(DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale8_2xXP));
				Assert.Null(SalesHandler.Instance.GetCurrentSale());
			});
		}
		finally { Console.SetError(stderr); }
		Assert.DoesNotContain("at SalesHandler", log.ToString());
	}

	// The store's VIP button opens the VIP card: each level's points and bonuses, the player's level (VIP 2 at 915 points) marked;
	// closing it returns to the store front.
	[Fact]
	public void TheStoresVipButtonShowsTheVipCardWithThePlayersLevelMarked()
	{
		var run = HostRun.Run(HostRun.PlayerWith(("player_vip_points", "i", 915)), "tap StoreButton", "wait 1", "tap Store/Vip", "wait 1", "show", "tap VipHelpWindow/Close", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string card = Store + "VipHelpWindow/Levels/";
		Assert.Contains(Store + "VipHelpWindow", shows[1].Split('\n').First(l => l.StartsWith("windows: ")));
		Assert.Contains("label " + card + "2/Points = \"750\"", shows[1]);
		Assert.Contains("label " + card + "2/Purchase = \"+10%\"", shows[1]);
		Assert.Contains("label " + card + "3/Login = \"+15%\"", shows[1]);
		Assert.Equal(new[] { "sprite " + card + "2/Current = " }, Lines(shows[1], "sprite " + card).Where(l => l.Contains("/Current")).ToArray());
		Assert.DoesNotContain("VipHelpWindow", shows[2]);
		Assert.Contains("priceLabel = \"$1.99\"", shows[2]);
		NoStoreFault(run.errors);
	}

	// With subscriptions on (a Resources copy; Classic's config has them off), the store's button opens the offer; subscribing unpaid grants nothing.
	// The collect rule: a week's amount (75,000, and the first-purchase 200% VIP share) for each 7 days since the last collect, one for less.
	// Paid (only in this test), the server validates the store's
	// receipt, the signup pays three weeks (225,000) and the first week's collect (with the new VIP 2 share, 82,500), its receipt and
	// banner showing 300,000 (both without the VIP share). At each start the game collects with the server: within the week nothing
	// is due; once 15 days have passed (the server's and the saved dates moved back) two weeks are paid by the collect rule, with the banner.
	[Fact]
	public void TheSubscriptionOfferShowsItsStatusAndAnUnpaidSubscriptionGrantsNothingAndAPaidSubscriptionIsValidatedAndCollectedAtStartOnlyWhenAWeekHasPassed()
	{
		var server = HostRun.StartServer();
		string resources = HostRun.CopyOfResources(), data = HostRun.NewDataDir(), output = null, player = null;
		string config = Path.Combine(resources, "config", "Classic", "StoreConfig.asset");
		File.WriteAllText(config, File.ReadAllText(config).Replace("\"SubscriptionsEnabled\": false", "\"SubscriptionsEnabled\": true"));
		Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		decimal before = 0;
		// The store tells the server of the receipt it issued.
		Action<StoreKitTransaction> issued = t => server.ValidStoreTokens.Add(t.transactionIdentifier);
		// The server's reply comes on its own thread: frames run until it has been handled.
		Action<HostRun.Commands, Func<bool>> until = (run, done) => { for (int i = 0; i < 100 && !done(); i++) { System.Threading.Thread.Sleep(100); run("wait 0.1"); } };
		try
		{
			output = HostRun.InProcess(data, run =>
			{
				StoreKitManager.purchaseSuccessfulEvent = issued + StoreKitManager.purchaseSuccessfulEvent;
				run("wait 4", "tap LoginBonusPopup/Collect", "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 4", "tap StoreButton", "wait 1", "show",
					"tap Store/Subscription", "wait 1", "show", "tap SubscriptionWindow/Subscribe", "wait 1", "show", "tap StorePurchaseFailedMessage/OK", "wait 1");
				Assert.Null(SubscriptionHandler.Instance.CurrentSubscription);
				DateTime last = DateTime.UtcNow;
				Assert.Equal(225000m, SubscriptionHandler.Instance.AmountToCollect(last.AddDays(3), last));
				Assert.Equal(450000m, SubscriptionHandler.Instance.AmountToCollect(last.AddDays(20), last));
				before = App.Player.credits;
				Paid(() => run("tap SubscriptionWindow/Subscribe", "wait 2", "tap SubscriptionWindow/Close", "wait 1", "show", "tap SubscriptionReceipt/Continue", "wait 1", "show", "wait 3", "show"));
				player = App.Player.id;
			});

			// Within the week: the game asks (its second collect request, after the signup's) and nothing is paid.
			HostRun.InProcess(data, run =>
			{
				DateTime started = DateTime.UtcNow;
				until(run, () => DateTime.UtcNow - started > TimeSpan.FromSeconds(1));
				Assert.Equal(before + 307500m, App.Player.credits);
			});
			Assert.Equal(2, server.Requests.ToArray().Count(r => r == "PUT /api/subscriptions/" + player));

			long aged = DateTimeOffset.UtcNow.AddDays(-15).ToUnixTimeSeconds();
			server.LoadContent("{\"subscriptions\":{\"" + player + "\":{\"start\":" + aged + ",\"last_collected\":" + aged + "}}}");
			var saved = new SubscriptionModel();
			saved.Decode(JsonNode.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")))["player_subscribed_gift"][1].ToString());
			saved.FirstSubscribed = saved.FirstSubscribed.AddDays(-15);
			saved.LastCollected = saved.LastCollected.AddDays(-15);
			HostRun.Save(data, ("player_subscribed_gift", "s", saved.Encode()));
			HostRun.InProcess(data, run =>
			{
				until(run, () => App.Player.credits > before + 307500m);
				Assert.Equal(before + 307500m + 2 * 82500m, App.Player.credits);
				var banner = UnityEngine.Object.FindObjectOfType<SubscriptionsManager>().GetComponentsInChildren<UILabel>(true).Single();
				Assert.Equal("SUBSCRIPTION!\n+165,000 Credits", banner.text);
			});
		}
		finally
		{
			StoreKitManager.purchaseSuccessfulEvent -= issued;
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			Environment.SetEnvironmentVariable("GAME_RESOURCES", null);
			server.Stop();
		}
		string[] shows = output.Split("scene: ");
		const string offer = "label " + Windows + "SubscriptionWindow/", receipt = "label " + Windows + "SubscriptionReceipt/";
		Assert.Contains("Store/Subscription/Label = \"SUBSCRIBE\nAND SAVE!\"", shows[1]);
		Assert.Contains(offer + "Price = \"$19.99\"", shows[2]);
		Assert.Contains(offer + "EachWeek = \"225,000\"", shows[2]);
		Assert.Contains(offer + "Subscribe/Label = \"START FREE TRIAL\"", shows[2]);
		Assert.Contains(Failed, shows[3]);
		Assert.Contains(Credits + "11,800\"", shows[3]);
		Assert.Contains(receipt + "Quantity = \"300,000\"", shows[4]);
		Assert.Contains(receipt + "Description = \"Your Credits will be available\nnext " + DateTime.Now.AddDays(7).DayOfWeek, shows[4]);
		Assert.Contains("label Monolith Singleton (self-instantiated)/Subscriptions/Banner/Quantity = \"SUBSCRIPTION!\n+300,000 Credits\"", shows[5]);
		Assert.DoesNotContain("SubscriptionReceipt", shows[5]);
		Assert.DoesNotContain("Subscriptions/Banner", shows[6]);
		Assert.Contains(Credits + (before + 307500m).ToString("#,0") + "\"", shows[6]);
	}

	// A paid opening of the Vault (paid only in this test) pays the prize shown and no more: no VIP share on top for this VIP 2 player,
	// and none of it feeds the next Vault, which starts again one pack up ($9.99) at its own prize (120,000 and the VIP 2 share).
	[Fact]
	public void APaidVaultOpeningPaysThePrizeShownAndTheVaultStartsAgainOnePackUp()
	{
		string[] shows = HostRun.InProcess(HostRun.PlayerWith(("player_vip_points", "i", 915)), run =>
		{
			run("tap VaultButton", "wait 1", "show");
			Paid(() => run("tap TheVaultWindow/Open", "wait 9", "show", "tap StoreReceiptConsolidated/Collect", "wait 11", "tap TheVaultWindow/Close", "tap VaultButton", "wait 1", "show"));
		}).Split("scene: ");
		const string vault = "label " + Windows + "TheVaultWindow/";
		Assert.Contains(vault + "Prize = \"55,000\"", shows[1]);
		Assert.Contains("label " + Store + "StoreReceiptConsolidated/Receipt/Item/Amount = \"55,000\"", shows[2]);
		Assert.Contains(Credits + "65,000\"", shows[3]);
		Assert.Contains(vault + "Prize = \"132,000\"", shows[3]);
		Assert.Contains(vault + "Open/Price = \"$9.99\"", shows[3]);
	}

	// Leaving a machine after a loss above the credits of the pack nearest $1.99 and below twice those of the pack nearest $199.99 offers
	// to recoup it: a VIP 2 high roller (3 M, a 2 M bet) loses one spin (forced picks clear of any line, staff device); Back offers
	// the 2 M lost for $99.99.
	// Unpaid, nothing comes back; paid (only in this test), the loss alone is returned, with no VIP share on top.
	[Fact]
	public void LeavingAMachineAfterABigLossOffersToRecoupItAndAPaidRecoupReturnsTheLossAlone()
	{
		string data = HostRun.PlayerWith(("player_credits", "s", "3000000"), ("player_vip_points", "i", 915), HostRun.Picks("ReelsOne", "08", "07", "06", "07", "05"));
		string[] shows;
		Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "an-0000000000000005");
		try
		{
			shows = HostRun.InProcess(data, run =>
			{
				run("tap HighRollerButton", "wait 1", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap DebugTrigger", "tap FixedResults", "tap Spin", "wait 12",
					"tap Back", "wait 2", "show", "tap RecoupYourLossesPopup/Buy", "wait 1", "show", "tap StorePurchaseFailedMessage/OK", "wait 1");
				Paid(() => run("tap RecoupYourLossesPopup/Buy", "wait 9", "show", "tap StoreReceiptConsolidated/Collect", "wait 11", "show"));
				Assert.Equal(3000000m, App.Player.credits);
			}).Split("scene: ");
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_DEVICE_ID", null);
			HighRollerManager.isEnabled = Economy.usingPercentageBets = false;
		}
		const string popup = Windows + "RecoupYourLossesPopup";
		Assert.Contains(popup, shows[1].Split('\n').First(l => l.StartsWith("windows: ")));
		Assert.Contains("label " + popup + "/Losses = \"2,000,000\"", shows[1]);
		Assert.Contains("label " + popup + "/Buy/Price = \"for $99.99\"", shows[1]);
		Assert.Contains(Credits + "1,000,000\"", shows[1]);
		Assert.Contains(Failed, shows[2]);
		Assert.Contains(Credits + "1,000,000\"", shows[2]);
		Assert.Contains("label " + Store + "StoreReceiptConsolidated/Receipt/Item/Amount = \"2,000,000\"", shows[3]);
		Assert.DoesNotContain(popup, shows[3]);
		Assert.Contains(Credits + "3,000,000\"", shows[4]);
	}

	// The settings window's Remove Ads opens the offer: the pack nearest $4.99 with the first purchase's VIP share (55,000 and 200%).
	// Unpaid, nothing is granted and the offer stays; paid (only in this test), the pack is granted through the receipts, the
	// remove-ads thanks follows, and the offer closes without reopening the settings window. (Every player starts with
	// no_ads 2, Player.cs:919, so the ads code already counts them as no-ads buyers: no flag changes.)
	[Fact]
	public void RemoveAdsFromTheSettingsWindowEndsUnpaidAndPaidGrantsItsPackWithTheThanks()
	{
		string[] shows = HostRun.InProcess(HostRun.NewDataDir(), run =>
		{
			run("wait 4", "tap LoginBonusPopup/Collect", "wait 2", "tap SettingsButton", "wait 1", "tap SettingsWindow/NoAds", "wait 1", "show",
				"tap NoAdsPopup/Buy", "wait 1", "show", "tap StorePurchaseFailedMessage/OK", "wait 2");
			Assert.Equal(11800m, App.Player.credits);
			Paid(() => run("tap NoAdsPopup/Buy", "wait 1", "show", "tap StoreReceiptConsolidated/Collect", "wait 11", "show", "tap GeneralStoreMessagePopup/OK", "wait 2", "show"));
			Assert.Equal(11800m + 165000m, App.Player.credits);
			Assert.Equal(4.99f, App.Player.TotalPurchase, 0.001f);
		}).Split("scene: ");
		const string offer = Windows + "NoAdsPopup";
		Assert.Contains("windows: " + offer + "\n", shows[1]);
		Assert.Contains("label " + offer + "/Description = \"Remove all ads for $4.99\nand get 165,000 FREE CHIPS\"", shows[1]);
		Assert.Contains("label " + offer + "/Buy/Label = \"REMOVE ADS\n$4.99\"", shows[1]);
		Assert.Contains(Failed, shows[2]);
		Assert.Contains("label " + Store + "StoreReceiptConsolidated/Receipt/Item/Amount = \"55,000\"", shows[3]);
		Assert.DoesNotContain(offer, shows[3]);
		Assert.Contains("windows: " + Store + "GeneralStoreMessagePopup", shows[4]);
		Assert.Contains("label " + Store + "GeneralStoreMessagePopup/Message = \"Thank you! Ads are now removed.\"", shows[4]);
		Assert.Contains("tapped " + Store + "GeneralStoreMessagePopup/OK", shows[4]);
		Assert.Contains("windows: none", shows[5]);
		Assert.Contains(Credits + "176,800\"", shows[5]);
	}

	// With the scratch card on (set by the test; Classic's store config has it off), a paid credit pack (paid only in this test)
	// brings a scratch card after its receipt: its reward, drawn at random, is one of the card types' shares of the pack and its
	// VIP share (120,000 and 200%); it shows once scratched, and Collect pays it and closes the card.
	[Fact]
	public void WithTheScratchCardOnAPaidPackBringsACardWhoseCollectPaysItsReward()
	{
		decimal before = 0;
		string[] shows = HostRun.InProcess(HostRun.NewDataDir(), run =>
		{
			App.Configuration.storeConfig.scratchCardEnabled = true;
			try
			{
				run("tap StoreButton", "wait 1");
				Paid(() => run("tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "tap StoreReceiptConsolidated/Collect", "wait 11", "show", "tap SimpleScratchCard/Scratch", "wait 1", "show"));
				before = App.Player.credits;
				run("tap SimpleScratchCard/Collect", "wait 11", "show");
			}
			finally { App.Configuration.storeConfig.scratchCardEnabled = false; }
		}).Split("scene: ");
		const string card = Store + "SimpleScratchCard";
		Assert.Contains(card, shows[1].Split('\n').First(l => l.StartsWith("windows: ")));
		Assert.DoesNotContain(card + "/Scratched/Reward", shows[1]);
		string reward = Lines(shows[2], "label " + card + "/Scratched/Reward = ").Single().Split('"')[1];
		Assert.Contains(decimal.Parse(reward.Replace(",", "")) / 360000m, new[] { 0.025m, 0.05m, 0.075m, 0.1m, 0.125m, 0.15m, 0.25m, 0.5m });
		Assert.Contains(Credits + (before + decimal.Parse(reward.Replace(",", ""))).ToString("#,0") + "\"", shows[3]);
		Assert.DoesNotContain(card, shows[3]);
	}
}
