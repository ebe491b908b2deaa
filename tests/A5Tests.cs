using System;
using System.IO;
using System.Linq;
using P31RestKit.Purchases;
using UnityEngine;
using Xunit;

// Area A5, store and offers: each job as a player reaches it from the lobby.
public class A5Tests
{
	const string Store = "StoreRootOnDemand/Store (instanced)/StoreCamera/Windows/";

	static string[] Lines(string output, string prefix)
	{
		return output.Split('\n').Where(l => l.StartsWith(prefix)).ToArray();
	}

	// Other areas' faults may show in the log; none may come from the store or the purchase path.
	static void NoStoreFault(string errors)
	{
		Assert.DoesNotContain("   at Store", errors);
		Assert.DoesNotContain("   at Purchase", errors);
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
		Assert.Contains("label " + Store + "StorePurchaseFailedMessage/Message = \"purchase_failed\"", shows[2]);
		Assert.DoesNotContain("/Store/Tabs/", shows[2]);
		Assert.Contains("label UI Root/HUD/Credits = \"600\"", shows[2]);

		Assert.DoesNotContain("StorePurchaseFailedMessage", shows[3]);
		Assert.Contains(Store + "Store/Tabs/", shows[3]);
		Assert.DoesNotContain("StoreRootOnDemand", shows[4]);
		Assert.Contains("label UI Root/HUD/Credits = \"600\"", shows[4]);
		NoStoreFault(run.errors);
		Assert.Contains("\"player_credits\":[\"s\",\"600\"]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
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
		const string vault = "label Monolith Singleton (self-instantiated)/Windows/TheVaultWindow/";
		Assert.Contains(vault + "Prize = \"55,000\"", shows[1]);
		Assert.Contains(vault + "Open/Price = \"$4.99\"", shows[1]);
		Assert.Contains(vault + "DaysRemaining/Days = \"7 DAYS REMAINING\"", shows[1]);
		Assert.Contains("[Log] StoreKit: purchase of slots_classic_vault2 cancelled", run.errors);
		Assert.Contains("StorePurchaseFailedMessage/Message = \"purchase_failed\"", shows[2]);
		Assert.DoesNotContain("StorePurchaseFailedMessage", shows[3]);
		Assert.Contains(vault + "Prize = \"55,000\"", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"600\"", shows[3]);
		NoStoreFault(run.errors);
	}

	[Fact]
	public void OutOfCreditsInAMachineShowsTheMessageThenTheStore()
	{
		string data = HostRun.NewDataDir();
		HostRun.Run(data, "quit");
		string prefs = Path.Combine(data, "PlayerPrefs.json");
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"player_credits\":[\"s\",\"600\"]", "\"player_credits\":[\"s\",\"3\"]"));
		// A spin with too few credits for the bet starts the flow.
		var run = HostRun.Run(data, "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 1", "show", "wait 5", "show", "tap Store/Close", "wait 3", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.Contains("label Monolith Singleton (self-instantiated)/Windows/OutOfCreditsMessage/Header = \"out_of_credits\"", shows[1]);
		Assert.DoesNotContain(Store + "Store/Tabs/", shows[1]);
		Assert.DoesNotContain("OutOfCreditsMessage", shows[2]);
		Assert.Contains("windows: " + Store + "Store", shows[2]);
		Assert.Contains("priceLabel = \"$9.99\"", shows[2]);
		Assert.Contains("windows: none", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"3\"", shows[3]);
		NoStoreFault(run.errors);
	}

	// Billing pays only in a test: this one runs the game in this process, sets billing to paid, and buys from the store.
	[Fact]
	public void APaidPurchaseGrantsThePackageWithItsVipBonusAndPointsThroughTheReceipts()
	{
		string data = HostRun.NewDataDir();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
		var output = new StringWriter();
		Engine.Reset();
		GameHost.Boot();
		try
		{
			foreach (string c in new[] { "tap StoreButton", "wait 1" }) GameHost.Execute(c, output);
			StoreKitBinding.TestPaid = true;
			foreach (string c in new[] { "tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "show", "wait 8", "show" }) GameHost.Execute(c, output);
			Assert.Equal(120000m + 240000m + 600m, App.Player.credits);
			Assert.Equal(915, App.Player.VipPonts);
			Assert.Equal("slots_classic_credits3", App.Player.LastItemPurchased);
			foreach (string c in new[] { "tap StoreReceiptConsolidated/Collect", "wait 11", "show" }) GameHost.Execute(c, output);
			// Restoring finds nothing: no credits come, and the restore button is not offered again.
			App.Purchases.RestorePreviousPurchases();
			GameHost.Execute("wait 1", output);
			Assert.Equal(0, PlayerPrefs.GetInt("player_restored", 1));
			Assert.Equal(360600m, App.Player.credits);
			// A second purchase within a day of the first adds the rebuy bonus: a quarter of the package and its VIP bonus.
			foreach (string c in new[] { "tap StoreButton", "wait 1", "tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "show" }) GameHost.Execute(c, output);
			string second = output.ToString().Substring(output.ToString().LastIndexOf("scene: "));
			Assert.Contains("label " + Store + "StoreReceiptConsolidated/Values/Rebuy/Row/Bonus = \"+", second);
			// The 120,000 package again, with the VIP level 2 bonus (10%), and a quarter of both on top.
			Assert.Equal(120000m + 12000m + 33000m, App.Player.credits - 360600m);
		}
		finally
		{
			StoreKitBinding.TestPaid = false;
			GameHost.Shutdown();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		}
		string[] shows = output.ToString().Split("scene: ");
		string receipt = Store + "StoreReceiptConsolidated/";
		Assert.Contains("label " + receipt + "Receipt/Item/Amount = \"120,000\"", shows[1]);
		Assert.Contains("label " + Store.Replace("Windows/", "") + "Stats/Credits = \"360,600\"", shows[1]);
		Assert.DoesNotContain("Rebuy", shows[1]);
		Assert.Contains("label " + receipt + "VipTotal = \"915\"", shows[2]);
		Assert.Contains("label " + receipt + "VipBar/levelLabel = \"2\"", shows[2]);
		Assert.DoesNotContain(receipt, shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"360,600\"", shows[3]);
	}
}
