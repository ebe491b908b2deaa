using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

// Store, offers, ads and tournaments: each point as a player reaches it from the start.
public class StoreOffersTests
{
	// A non-buyer at level 3 is offered the non-buyers' reminder with its first-purchase bonus and time left; its buy button opens
	// the store, whose packs carry the bonus, and buying one ends unpaid.
	[Fact]
	public void ANonBuyerIsOfferedTheReminderWindowAndItsPurchaseEndsCancelled()
	{
		// The sale is saved after the player's first start, which may wait out a tournament's end.
		string data = HostRun.PlayerWith(("player_level", "i", 3));
		HostRun.Save(data, ("player_current_sale", "s", new Sale { saleType = SaleType.non_purchasers_reminder, expirationTime = DateTime.UtcNow.AddMinutes(10) }.Encode()));
		var run = HostRun.Run(data, "wait 4", "tap LoginBonusPopup/Collect", "wait 4", "show", "tap ReminderWindow_non_purchasers_reminder/Buy", "wait 1", "show",
			"tap StoreTabContentsRadio(Clone)/Buy", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string window = "SaleWindowManager/salesCamera/ReminderWindow_non_purchasers_reminder", store = "StoreRootOnDemand/Store (instanced)/StoreCamera/Windows/";
		Assert.Contains("windows: " + window, shows[1]);
		Assert.Contains("label " + window + "/FirstPurchase = \"Your First purchase is\nworth +200%\"", shows[1]);
		Assert.Contains("label " + window + "/CountDown = \"09:", shows[1]);
		Assert.Contains("windows: " + store + "Store\n", shows[2]);
		Assert.Contains("label " + store + "Store/VipBonusLabel = \"+200% ON FIRST PURCHASE\"", shows[2]);
		Assert.Contains("[Log] StoreKit: purchase of slots_classic_credits3 cancelled", run.errors);
		Assert.Contains("windows: " + store + "StorePurchaseFailedMessage", shows[3]);
		Assert.Contains("label UI Root/HUD/Credits = \"11,800\"", shows[3]);
	}

	// A reminder with more than an hour left counts the hours into its minutes: 70 minutes show as 69:xx.
	[Fact]
	public void AReminderWithMoreThanAnHourLeftCountsTheHoursIntoItsMinutes()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 3));
		HostRun.Save(data, ("player_current_sale", "s", new Sale { saleType = SaleType.non_purchasers_reminder, expirationTime = DateTime.UtcNow.AddMinutes(70) }.Encode()));
		var run = HostRun.Run(data, "wait 4", "tap LoginBonusPopup/Collect", "wait 4", "show", "quit");
		Assert.Contains("label SaleWindowManager/salesCamera/ReminderWindow_non_purchasers_reminder/CountDown = \"69:", run.output);
	}

	// While the 2x XP perk runs a spin earns twice its bet in XP (a level 3 player at 3,200 xp bets 1,000 on ReelsOne: 5,200
	// of level 3's 6,400); while the unlock-machines perk runs the machines above the player's level open.
	[Fact]
	public void RunningPerksDoubleTheSpinsXpAndUnlockTheMachines()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 3), ("player_experience", "s", "3200"));
		// The perks start after the first start, which may wait out a tournament's end.
		HostRun.Save(data, ("saved_time_sales", "s", new JsonArray(new TimedSale(SaleType.TimedSale8_2xXP) { durationInMinutes = 60 }.Encode(),
			new TimedSale(SaleType.TimedSale5_UnlockMachines) { durationInMinutes = 60 }.Encode()).ToJsonString()));
		var run = HostRun.Run(data, "show", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 12", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		Assert.Contains("label LimitedTimePerks/Perks/Timer = \"00:59:", shows[1]);
		Assert.DoesNotContain("MachineDisplayRoot_BlazingSevens/Banner/UnlockLevel", shows[1]);
		Assert.Contains("label Machine/Controls/expLabel = \"81%\"", shows[2]);
		Assert.Contains("label Machine/Controls/nextLevelLabel = \"1,200\"", shows[2]);
	}

	// On the machine of a running tournament with a streak of two wins (places 1 and 3; pool 3,000 times 2), the HUD's jackpot opens
	// the jackpot popup with its amounts; its own close button closes it.
	[Fact]
	public void TheTournamentJackpotPopupShowsItsAmountsAndClosesByItsOwnButton()
	{
		string defs = "[[\"Evening Tournament\",86400,0,[\"ReelsOne\"],10000,1,1,100000,0,100000,1,1,0,[],2500]]";
		string end = DateTime.Now.AddHours(1).ToString("o");
		string tournament = "[[{\"name\":\"Evening Tournament\",\"machines\":[\"ReelsOne\"],\"prize\":\"10000\",\"playerScore\":\"5000\",\"timeEnd\":\"" + end
			+ "\",\"lastTimestamp\":\"" + end + "\",\"bots\":[{\"score\":\"9000\",\"behavior\":0}]}],[]]";
		string jackpots = "[[\"Evening Tournament\",2,\"3000\",2,\"" + DateTime.Now.AddMinutes(-20).ToString("o") + "\",[1,3],\"False\",\"False\"]]";
		string data = HostRun.PlayerWith(("BYOCCachedDefs", "s", defs), ("BYOCTournamentData", "s", tournament), ("BYOCTourneyJackpots", "s", jackpots));
		File.WriteAllText(Path.Combine(data, "Server.json"), "{\"byoc_tournaments\":" + defs + "}");
		var run = HostRun.Run(data, "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Open", "wait 2", "show", "tap TournamentJackpotPopUp/Jackpot/Close", "wait 1", "show", "quit");
		string[] shows = run.output.Split("scene: ");
		const string popup = "Monolith Singleton (self-instantiated)/Windows/TournamentJackpotPopUp";
		Assert.Contains("windows: " + popup, shows[1]);
		Assert.Contains("label " + popup + "/Jackpot/Winnings = \"3,000+\"", shows[1]);
		Assert.Contains("label " + popup + "/Jackpot/Multiplier = \"2X\"", shows[1]);
		Assert.Contains("label " + popup + "/Jackpot/TournamentJackpot = \"6,000+\"", shows[1]);
		Assert.Contains("label " + popup + "/Jackpot/Trophy1/Ordinal/ordinalLabel = \"3rd\"", shows[1]);
		Assert.Contains("tapped " + popup + "/Jackpot/Close", run.output);
		Assert.DoesNotContain(popup, shows[2]);
		Assert.Contains("label TournamentHUD/Menu/Jackpot/Group/Amount = \"6,000\"", shows[2]);
	}

	// A winnings event of two tiers: its home on the event's machine lists both, Bronze being played and Silver after it.
	[Fact]
	public void TheEventHomeListsBothTiersOfTheEvent()
	{
		string resources = HostRun.CopyOfResources();
		Directory.CreateDirectory(Path.Combine(resources, "Data"));
		File.WriteAllText(Path.Combine(resources, "Data", "GameEvents.json"), "[{\"type\":\"WinningsTarget\",\"timeEnd\":\"" + DateTime.Now.AddDays(1).ToString("s")
			+ "\",\"tickets\":2,\"betFactor\":20,\"startingCurrencies\":{\"Play Credits\":10,\"Winnings\":0},\"hardsoftExchange\":{\"Play Credits\":5},"
			+ "\"rewards\":[{\"name\":\"Bronze\",\"amount\":5000,\"target\":500},{\"name\":\"Silver\",\"amount\":20000,\"target\":5000}]}]");
		Environment.SetEnvironmentVariable("GAME_RESOURCES", resources);
		try
		{
			var run = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Collect", "wait 5", "tap EventsPromoPopup/CasinoRoyale/Play", "wait 5", "show", "quit");
			const string home = "Monolith Singleton (self-instantiated)/Windows/EventsLobbyPopup";
			string show = run.output.Split("scene: ").Last();
			Assert.Contains("windows: " + home, show);
			Assert.Contains("label " + home + "/CasinoRoyale/Bronze/Reward = \"5,000\"", show);
			Assert.Contains("label " + home + "/CasinoRoyale/Silver/Progress = \"Beat The Silver Rank and win\"", show);
			Assert.Contains("label " + home + "/CasinoRoyale/Silver/Reward = \"20,000\"", show);
		}
		finally { Environment.SetEnvironmentVariable("GAME_RESOURCES", null); }
	}

	// With one of the maker's other games installed (GAME_INSTALLED_APPS), a level-7 player's login bonus counts it among the three
	// listed and pays its 100 once: the next start the same day offers nothing. With none installed it is 0.
	[Fact]
	public void AnInstalledGameOfTheMakerPaysTheMoreGamesBonusOnce()
	{
		const string Row = "label Monolith Singleton (self-instantiated)/Windows/LoginBonusPopup/MoreGames/", Credits = "label UI Root/HUD/Credits";
		string[] none = HostRun.Screens(HostRun.Run(HostRun.PlayerWith(("player_level", "i", 7)), "wait 3", "show", "quit").output)[0];
		Assert.Equal("0", HostRun.Value(none, Row + "MoreGamesGroup/Amount"));
		string data = HostRun.PlayerWith(("player_level", "i", 7));
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "com.example.gametwo");
		try
		{
			var screens = HostRun.Screens(HostRun.Run(data, "wait 3", "show", "tap LoginBonusPopup/Collect", "wait 5", "show", "quit").output);
			string[] again = HostRun.Screens(HostRun.Run(data, "wait 3", "show", "quit").output)[0];
			Assert.Equal("INSTALL GAMES: 1 / 3", HostRun.Value(screens[0], Row + "Installed"));
			Assert.Equal("100", HostRun.Value(screens[0], Row + "MoreGamesGroup/Amount"));
			Assert.Equal(HostRun.Number(screens[0], Credits) + HostRun.Number(screens[0], "label Monolith Singleton (self-instantiated)/Windows/LoginBonusPopup/Total"),
				HostRun.Number(screens[1], Credits));
			Assert.Equal(HostRun.Number(screens[1], Credits), HostRun.Number(again, Credits));
			Assert.DoesNotContain(again, l => l.Contains("LoginBonusPopup"));
		}
		finally { Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", null); }
	}

	// Out of credits, a level-9 non-buyer (no_ads 0) with one of the maker's other games installed: after the reminder sale and the
	// store, the more-games window lists the three games, Play on the installed one and Install on the others; Play hands its
	// package to the device, and the window's close goes on to the flow's ad.
	[Fact]
	public void TheOutOfCreditsFlowGoesOnFromTheStoreThroughTheMoreGamesWindow()
	{
		string data = HostRun.PlayerWith(("player_level", "i", 9), ("player_no_ads", "i", 0), ("player_credits", "s", "15"));
		Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", "com.example.gameone");
		try
		{
			var run = HostRun.Run(data, "wait 3", "tap MachineDisplayRoot_ReelsOne", "wait 5", "tap Spin", "wait 7", "tap ReminderWindow_non_purchasers_reminder/Close",
				"wait 6", "tap Store/Close", "wait 3", "show", "tap MoreGamesItem00/Play", "tap MoreGamesPopup/Close", "wait 3", "show", "quit");
			string[] shows = HostRun.Shows(run.output);
			const string popup = "Monolith Singleton (self-instantiated)/Windows/MoreGamesPopup", grid = "label " + popup + "/Grid/MoreGamesItem";
			Assert.Contains("windows: " + popup + "\n", shows[0]);
			Assert.Contains(grid + "00/Title = \"GAME ONE\"\n" + grid + "00/Play = \"PLAY\"", shows[0]);
			Assert.Contains(grid + "01/Title = \"GAME TWO\"\n" + grid + "01/Install = \"INSTALL\"", shows[0]);
			Assert.Contains(grid + "02/Title = \"GAME THREE\"\n" + grid + "02/Install = \"INSTALL\"", shows[0]);
			const string opened = "Device com.pririto.plugins.installedapps.InstalledAppsPlugin.openApp(com.example.gameone, utm_source=networkbonus)";
			Assert.Contains(opened, run.errors);
			Assert.True(run.errors.IndexOf("Ads: interstitial (OOCFLOW)") > run.errors.IndexOf(opened));
			Assert.Contains("windows: none", shows[1]);
			Assert.DoesNotContain("load a prefab", run.errors);
		}
		finally { Environment.SetEnvironmentVariable("GAME_INSTALLED_APPS", null); }
	}
}
