/*
 * Maps purchase ids for bonus-wheel offers to their price, spin count and credit reward, and
 * applies a completed purchase. SpecialPurchases picks one offer table from the current game, and
 * umbrella games get a second lookup by umbrella game name. CanHandlePurchase and HandlePurchase
 * both match incoming ids against that same table by substring, so they agree on which ids belong
 * here. A matched purchase adds wheel spins, unlocks the jackpot wedge, grants credits, or does
 * several of these, depending on which keys the offer carries.
 */
using System.Collections.Generic;
using System.Globalization;

public class SpinWheelPurchaseHandler : SpecialPurchaseHandler
{
	/// <summary>
	/// Float form of the same price that SecondJackpotPriceStr writes into every second-jackpot
	/// offer.
	/// </summary>
	public const float SecondJackpotPrice = 4.99f;
	public const string SecondJackpotPriceStr = "4.99";

	/// <summary>
	/// Every offer table has the same shape: three spin tiers priced 2.99, 5.99 and 9.99 giving 5,
	/// 10 and 20 spins, then one second-jackpot row. Tables differ in their id prefix and credit
	/// amounts. These lists are shared static instances returned by reference from
	/// SpecialPurchases, so changing one changes it for every caller.
	/// </summary>
	private static List<Dictionary<string, string>> FavoritesSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_favorites_spin_chance4", "2.99", "5", "20000000"),
		SpinChance("slots_favorites_spin_chance5", "5.99", "10", "55000000"),
		SpinChance("slots_favorites_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_favorites_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> BestSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_best_spin_chance4", "2.99", "5", "20000000"),
		SpinChance("slots_best_spin_chance5", "5.99", "10", "55000000"),
		SpinChance("slots_best_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_best_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> NoLimitSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_no_limit_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_no_limit_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_no_limit_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_no_limit_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> DoubleUpSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_doubleup_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_doubleup_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_doubleup_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_doubleup_2nd_jackpot1")
	};

	/// <summary>
	/// Credit rewards in this table are ten times those of the standard tables, for example
	/// 200000000 instead of 20000000 for the first tier.
	/// </summary>
	private static List<Dictionary<string, string>> ObamaSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_obama_spin_chance1", "2.99", "5", "200000000"),
		SpinChance("slots_obama_spin_chance2", "5.99", "10", "550000000"),
		SpinChance("slots_obama_spin_chance3", "9.99", "20", "1200000000"),
		SecondJackpot("slots_obama_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> EpicJackpotSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_epic_jackpot_spin_chance1", "2.99", "5", "200000000"),
		SpinChance("slots_epic_jackpot_spin_chance2", "5.99", "10", "550000000"),
		SpinChance("slots_epic_jackpot_spin_chance3", "9.99", "20", "1200000000"),
		SecondJackpot("slots_epic_jackpot_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> VipOnlySpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_vip_only_spin_chance1", "2.99", "5", "200000000"),
		SpinChance("slots_vip_only_spin_chance2", "5.99", "10", "550000000"),
		SpinChance("slots_vip_only_spin_chance3", "9.99", "20", "1200000000"),
		SecondJackpot("slots_vip_only_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> BillionaireSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_billionaire_spin_chance1", "2.99", "5", "200000000"),
		SpinChance("slots_billionaire_spin_chance2", "5.99", "10", "550000000"),
		SpinChance("slots_billionaire_spin_chance3", "9.99", "20", "1200000000"),
		SecondJackpot("slots_billionaire_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> SuperFreeSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_super_free_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_super_free_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_super_free_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_super_free_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> MegaDiamondSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_mega_diamond_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_mega_diamond_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_mega_diamond_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_mega_diamond_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> GetRichSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_get_rich_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_get_rich_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_get_rich_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_get_rich_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> HotLasVegasSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_hot_vegas_spin_chance1", "2.99", "5", "200000000"),
		SpinChance("slots_hot_vegas_spin_chance2", "5.99", "10", "550000000"),
		SpinChance("slots_hot_vegas_spin_chance3", "9.99", "20", "1200000000"),
		SecondJackpot("slots_hot_vegas_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> SlotsBlazeSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_blaze_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_blaze_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_blaze_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_blaze_2nd_jackpot1")
	};

	/// <summary>
	/// Credits here are a thousandth of the standard tables, for example 20000 instead of 20000000
	/// for the first tier.
	/// </summary>
	private static List<Dictionary<string, string>> ClassicSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_classic_spin_chance1", "2.99", "5", "20000"),
		SpinChance("slots_classic_spin_chance2", "5.99", "10", "55000"),
		SpinChance("slots_classic_spin_chance3", "9.99", "20", "120000"),
		SecondJackpot("slots_classic_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> PharaohSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_pharaohs_spin_chance1", "2.99", "5", "4000000"),
		SpinChance("slots_pharaohs_spin_chance2", "5.99", "10", "11000000"),
		SpinChance("slots_pharaohs_spin_chance3", "9.99", "20", "18000000"),
		SecondJackpot("slots_pharaohs_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> FortuneSpinsSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_fortune_spin_spin_chance1", "2.99", "5", "200000000"),
		SpinChance("slots_fortune_spin_spin_chance2", "5.99", "10", "550000000"),
		SpinChance("slots_fortune_spin_spin_chance3", "9.99", "20", "1200000000"),
		SecondJackpot("slots_fortune_spin_2nd_jackpot1")
	};

	private static List<Dictionary<string, string>> TalvarenSpinChances = new List<Dictionary<string, string>>
	{
		SpinChance("slots_jason_talvaren_spin_chance1", "2.99", "5", "20000000"),
		SpinChance("slots_jason_talvaren_spin_chance2", "5.99", "10", "55000000"),
		SpinChance("slots_jason_talvaren_spin_chance3", "9.99", "20", "120000000"),
		SecondJackpot("slots_jason_talvaren_2nd_jackpot1")
	};

	/// <summary>
	/// Builds one spin-tier offer record. All values stay strings and are parsed only when a
	/// purchase is handled.
	/// </summary>
	private static Dictionary<string, string> SpinChance(string id, string price, string chances, string credits)
	{
		Dictionary<string, string> offer = new Dictionary<string, string>();
		offer.Add("id", id);
		offer.Add("price", price);
		offer.Add("chances", chances);
		offer.Add("credits", credits);
		return offer;
	}

	/// <summary>
	/// The record has no "credits" key and sets chances to "0", so HandlePurchase grants neither
	/// spins nor credits for it. Only the id's "jackpot1" suffix triggers its effect.
	/// </summary>
	private static Dictionary<string, string> SecondJackpot(string id)
	{
		Dictionary<string, string> offer = new Dictionary<string, string>();
		offer.Add("id", id);
		offer.Add("price", SecondJackpotPriceStr);
		offer.Add("chances", "0");
		return offer;
	}

	/// <summary>
	/// Chooses the offer table for the running game. Pharaohs, the talvaren game and classic have
	/// their own tables, umbrella games are resolved further below, and any other game gets
	/// BestSpinChances.
	/// </summary>
	public static List<Dictionary<string, string>> SpecialPurchases()
	{
		switch (SlotsApp.game)
		{
			// The break leaves the first switch so the umbrella game name decides the table. Every
			// other case returns directly.
			case GlobalGameNames.GameNames.Slots_umbrella:
				break;
			case GlobalGameNames.GameNames.Slots_pharaohs:
				return PharaohSpinChances;
			case GlobalGameNames.GameNames.Slots_talvaren:
				return TalvarenSpinChances;
			case GlobalGameNames.GameNames.Slots_classic:
				return ClassicSpinChances;
			default:
				return BestSpinChances;
		}

		switch (SlotsApp.umbrellaGame)
		{
			case UmbrellaGames.GameNames.UmbrellaNoLimitSlots:
				return NoLimitSpinChances;
			case UmbrellaGames.GameNames.UmbrellaDoubleUpSlots:
				return DoubleUpSpinChances;
			case UmbrellaGames.GameNames.UmbrellaObamaSlots:
				return ObamaSpinChances;
			case UmbrellaGames.GameNames.UmbrellaBillionaireSlots:
				return BillionaireSpinChances;
			case UmbrellaGames.GameNames.UmbrellaSuperFreeSpinSlots:
				return SuperFreeSpinChances;
			case UmbrellaGames.GameNames.UmbrellaMegaDiamondSlots:
				return MegaDiamondSpinChances;
			case UmbrellaGames.GameNames.UmbrellaGetRichSlots:
				return GetRichSpinChances;
			case UmbrellaGames.GameNames.UmbrellaHotLasVegasSlots:
				return HotLasVegasSpinChances;
			case UmbrellaGames.GameNames.UmbrellaSlotsBlaze:
				return SlotsBlazeSpinChances;
			case UmbrellaGames.GameNames.UmbrellaBestSlots:
				return BestSpinChances;
			case UmbrellaGames.GameNames.UmbrellaEpicJackpotSlots:
				return EpicJackpotSpinChances;
			case UmbrellaGames.GameNames.UmbrellaFortuneSpins:
				return FortuneSpinsSpinChances;
			case UmbrellaGames.GameNames.UmbrellaFavoritesSlots:
				return FavoritesSpinChances;
			case UmbrellaGames.GameNames.UmbrellaVipOnlySlots:
				return VipOnlySpinChances;
			// Umbrella games without a table of their own fall back to BestSpinChances.
			default:
				return BestSpinChances;
		}
	}

	/// <summary>
	/// Finds the offer whose id appears inside the purchased id, fills in a missing price, and then
	/// applies spins, the jackpot wedge and credits. For example, an id containing
	/// "slots_best_spin_chance5" adds 10 spins and 55000000 credits, and sets SalePrice to 5.99 if
	/// it was not positive.
	/// </summary>
	public override void HandlePurchase(ref PurchaseModel purchased)
	{
		int chances = 0;
		Dictionary<string, string> offer = null;
		// Matching uses Contains, not equality, and the loop does not stop at the first hit, so if
		// several offer ids occur in the purchased id, the last one in the table wins.
		foreach (Dictionary<string, string> candidate in SpecialPurchases())
		{
			if (purchased.Id.Contains(candidate["id"]))
			{
				chances = int.Parse(candidate["chances"]);
				offer = candidate;
			}
		}

		// A non-positive sale price is replaced with the offer's listed price. Invariant culture
		// makes "4.99" parse as 4.99 whatever the device locale.
		if (purchased.SalePrice <= 0f)
		{
			purchased.SalePrice = float.Parse(offer["price"], CultureInfo.InvariantCulture);
		}

		// Second-jackpot offers carry zero chances, so they skip this branch.
		if (chances > 0)
		{
			BonusWheelManager.Instance.AddSpins(chances);
			BonusWheelManager.Instance.SpinsPurchased();
		}

		// This tests the purchased id itself, not the matched offer, so any id ending in a
		// "…_2nd_jackpot1" form unlocks the wedge.
		if (purchased.Id.Contains("jackpot1"))
		{
			BonusWheelManager.Instance.JackpotWedgePurchased();
		}

		// Only spin-tier offers have a "credits" key. The amount goes to the player and is also
		// recorded as a reward on the purchase model.
		if (offer.ContainsKey("credits"))
		{
			decimal credits = decimal.Parse(offer["credits"], NumberStyles.Any);
			App.Player.AddCredits(credits);
			purchased.AddReward("credits", credits);
		}
	}

	/// <summary>
	/// Runs the base failure handling first, then notifies the buy window through its static
	/// failure callback.
	/// </summary>
	public override void HandlePurchaseFailed()
	{
		base.HandlePurchaseFailed();
		BonusWheelBuyWindow.onPurchaseFail.Invoke();
	}

	/// <summary>
	/// Passes the id straight to the purchase proxy. The result is handled later through
	/// HandlePurchase or HandlePurchaseFailed.
	/// </summary>
	public static void Purchase(string id)
	{
		PurchaseProxy.Purchase(id);
	}

	/// <summary>
	/// Uses the same substring test and the same table as HandlePurchase, so an id is accepted here
	/// exactly when HandlePurchase would find an offer for it.
	/// </summary>
	public override bool CanHandlePurchase(string id)
	{
		foreach (Dictionary<string, string> offer in SpecialPurchases())
		{
			if (id.Contains(offer["id"]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns a fixed id suffix that matches the first spin tier of most tables.
	/// </summary>
	public override string PackageId
	{
		get
		{
			return "_spin_chance1";
		}
	}
}
