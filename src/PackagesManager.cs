/*
 * Keeps the store catalog as static lists of string-keyed dictionaries that hold an id, a credit
 * amount or quantity, and a price, and answers lookups against them. Most lookups go through
 * GetListToUseForGame, which sends SPECIAL to SpecialPackages and every other kind to the credits
 * ladder of the running game, chosen by SlotsApp.umbrellaGame first and SlotsApp.game second. The
 * first umbrella read rewrites that ladder's ids from the store configuration, and
 * UpdateCreditsFromStore later writes store-reported regular_price strings into the same
 * dictionaries. Several methods change the shared entries in place (id formatting, credit
 * rewriting, price updates), so every later caller sees those changes. Callers get entries wrapped
 * in JsonDictionary for typed reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.storage;

public class PackagesManager
{
    /// <summary>
    /// Serves two roles: it is the package kind that selects a credits ladder, and it is the key
    /// under which each ladder entry stores its credit amount. GetTotalAmountByPackage depends on
    /// these two roles sharing one value.
    /// </summary>
    public const string CREDITS = "credits";
    /// <summary>
    /// Package kind that GetListToUseForGame maps to SpecialPackages, and the kind InferPackageKind
    /// returns when an id contains neither "credits" nor "sale".
    /// </summary>
    public const string SPECIAL = "special";
    /// <summary>
    /// InferPackageKind returns this kind for ids that contain "sale" but not "credits".
    /// GetListToUseForGame has no case for it, so it resolves to the credits ladder.
    /// </summary>
    public const string SALE = "sale"; //Every time you add a new type you need to consider it here
    /// <summary>
    /// Key of the price actually charged. The separate "regular_price" key holds the list price
    /// that GetPriceByIndex reads and UpdateCreditsFromStore writes.
    /// </summary>
    public const string PRICE = "sale_price";

    //non-consumable products can only be purchased one time,
    //any purchase id containing one of these parts is treated as non-consumable.
    private static string[] NonConsumables = new string[] {"remove", "2nd_jackpot"};

    /// <summary>
    /// Maps a price, written as its decimal string, to a rate used by AddDynamiCreditModifier.
    /// Prices not listed here, such as 0.99 or 2.99, keep their stored credits. The values are
    /// boxed as both double and int, so they are read through Convert.ToDecimal rather than by
    /// casting.
    /// </summary>
    private static Dictionary<string, object> dynamicModifier = new Dictionary<string, object>()
    {
        { "1.99", 2.5 },
        { "4.99", 9.7 },
        { "9.99", 29.5 },
        { "19.99",  86 },
        { "49.99", 310 },
        { "99.99", 880 },
        { "199.99", 2375 },
    };

    /// <summary>
    /// Set by TransformUmbrellaIds after it renames ids. One flag covers every umbrella ladder, so
    /// only the ladder selected at the first umbrella read gets renamed.
    /// </summary>
    private static bool transformedUmbrella = false;
	
    /// <summary>
    /// Shared list of non-credit purchases. Ids containing {0} or {0}_{1} are format templates that
    /// GetTicketPackages and GetRecoupYourLossesPackages fill in and write back. Value types are
    /// mixed: PRICE is a float in some entries and a string in the ticket entries, and quantity is
    /// an int in some and a string in others. Readers therefore go through ToString or
    /// JsonDictionary instead of casting.
    /// </summary>
    private static List<Dictionary<string, object>> SpecialPackages = new List<Dictionary<string, object>>()
    {
				new Dictionary<string, object>() {{"id", "remove_ads1"}, {"quantity", 1}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "removeads2"}, {"quantity", 1}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "removeads3"}, {"quantity", 1}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_chest1"}, {"quantity", 1}, {PRICE, 0.99f}},
				new Dictionary<string, object>() {{"id", "_chest2"}, {"quantity", 3}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_chest3"}, {"quantity", 8}, {PRICE, 7.99f}},
				new Dictionary<string, object>() {{"id", "removeads"}, {CREDITS, 0}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_buyboth"}, {CREDITS, 0}, {PRICE, 1.99f}},
				new Dictionary<string, object>() {{"id", "_spin_chance1"}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_spin_chance2"}, {PRICE, 5.99f}},
				new Dictionary<string, object>() {{"id", "_spin_chance3"}, {PRICE, 9.99f}},
				new Dictionary<string, object>() {{"id", "_spin_chance4"}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_spin_chance5"}, {PRICE, 5.99f}},
				new Dictionary<string, object>() {{"id", "_2nd_jackpot1"}, {PRICE, 4.99f}},
				new Dictionary<string, object>() {{"id", "subscription"}, {CREDITS, 0}, {PRICE, 19.99f}},
				//Casino Royal Tickets
				new Dictionary<string, object>() {{"id", "{0}_events_casino_royale_ticket2"}, {"quantity", "30"}, {PRICE, "2.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_casino_royale_ticket3"}, {"quantity", "50"}, {PRICE, "4.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_casino_royale_ticket4"}, {"quantity", "110"}, {PRICE, "9.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_casino_royale_ticket5"}, {"quantity", "240"}, {PRICE, "19.99"}},
				//Ducky Dollars Tickets
				new Dictionary<string, object>() {{"id", "{0}_events_dolla_billz_ticket1"}, {"quantity", "15"}, {"regular_price", "2.99"}, {"on_sale", true}, {PRICE, "1.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_dolla_billz_ticket2"}, {"quantity", "25"}, {"regular_price", "5.99"}, {"on_sale", true}, {PRICE, "2.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_dolla_billz_ticket3"}, {"quantity", "45"}, {"regular_price", "1.99"}, {"on_sale", true}, {PRICE, "4.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_dolla_billz_ticket4"}, {"quantity", "100"}, {"regular_price", "1.99"}, {"on_sale", true}, {PRICE, "9.99"}},
				new Dictionary<string, object>() {{"id", "{0}_events_dolla_billz_ticket5"}, {"quantity", "220"}, {"regular_price", "1.99"}, {"on_sale", true}, {PRICE, "19.99"}},
				//Recoup YOur Losses Offers
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup01"}, {"price", 1.99f}, {PRICE, 1.99f}},
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup02"}, {"price", 4.99f}, {PRICE, 4.99f}},
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup03"}, {"price", 9.99f}, {PRICE, 9.99f}},
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup04"}, {"price", 19.99f}, {PRICE, 19.99f}},
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup05"}, {"price", 49.99f}, {PRICE, 49.99f}},
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup06"}, {"price", 99.99f}, {PRICE, 99.99f}},
				new Dictionary<string, object>() {{"id", "{0}_{1}recoup07"}, {"price", 199.99f}, {PRICE, 199.99f}},
    };

    /// <summary>
    /// Seven-tier ladder returned by UmbrellaCredits for FAVORITES, priced 1.99 to 199.99. The last
    /// amount is larger than int.MaxValue, so the boxed CREDITS values mix int and uint.
    /// </summary>
    private static List<Dictionary<string, object>> FavoritesCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_favorites_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_favorites_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_favorites_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_favorites_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_favorites_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_favorites_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_favorites_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}},
    };
	
	/// <summary>
	/// Credits ladder that GetCreditsForGame returns for its own game case. Its amounts and prices
	/// match FavoritesCredits.
	/// </summary>
	private static List<Dictionary<string, object>> TalvarenCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_jason_talvaren_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}},
    };
	
	/// <summary>
	/// Ten times the standard umbrella amounts. The top three literals are long, the fourth is uint
	/// and the rest are int, so amounts must be read as decimal or long.
	/// </summary>
	private static List<Dictionary<string, object>> EpicJackpotCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits1"}, {CREDITS, 200000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits2"}, {CREDITS, 550000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits3"}, {CREDITS, 1200000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits4"}, {CREDITS, 2500000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits5"}, {CREDITS, 6500000000L}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits6"}, {CREDITS, 14000000000L}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_epic_jackpot_credits7"}, {CREDITS, 30000000000L}, {PRICE, 199.99f}}
    };
	
	/// <summary>
	/// Ladder returned by UmbrellaCredits for DOUBLE_UP, using the standard umbrella amounts.
	/// </summary>
	private static List<Dictionary<string, object>> DoubleUpCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_doubleup_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_doubleup_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_doubleup_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_doubleup_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_doubleup_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_doubleup_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_doubleup_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}},
    };
	
	#region CLASSIC SLOTS
	
	/// <summary>
	/// Ladder for both Classic enum cases in GetCreditsForGame. Its amounts are a thousandth of the
	/// umbrella ladders. Only the top tier carries a regular_price string and an on_sale flag.
	/// </summary>
	private static List<Dictionary<string, object>> ClassicCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_classic_credits1"}, {CREDITS, 20000},  {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_classic_credits2"}, {CREDITS, 55000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_classic_credits3"}, {CREDITS, 120000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_classic_credits4"}, {CREDITS, 250000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_classic_credits5"}, {CREDITS, 650000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_classic_credits6"}, {CREDITS, 1400000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {
           	{"id", "slots_classic_credits7"},
        	{CREDITS, 3000000},
        	{"regular_price", "2000.00"},
        	{"on_sale", true},
        	{PRICE, 199.99f}
        },
    };
	
	#endregion
    #region PACK2 (SECOND AND FUTURE) GAMES
    /// <summary>
    /// Ladder for FIRST_WAVE. It starts with the same "slots_umbrella_creditsN" ids as the other
    /// umbrella ladders, and TransformUmbrellaIds rewrites them into game-specific ids.
    /// </summary>
    private static List<Dictionary<string, object>> FirstWaveUmbrellaCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}},
    };

    /// <summary>
    /// Default ladder for any umbrella game that UmbrellaCredits has no explicit case for. Its
    /// contents match FirstWaveUmbrellaCredits.
    /// </summary>
    private static List<Dictionary<string, object>> SecondWaveUmbrellaCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}}
    };

    /// <summary>
    /// Ladder for FORTUNE with ten times the standard amounts. The unsuffixed literals above uint
    /// range are compiled as long.
    /// </summary>
    private static List<Dictionary<string, object>> FortuneCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 200000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 550000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 1200000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 2500000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 6500000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 14000000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 30000000000}, {PRICE, 199.99f}}
    };

    /// <summary>
    /// Ladder for GET_RICH, using the standard umbrella amounts.
    /// </summary>
    private static List<Dictionary<string, object>> GetRichCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}}
    };

    /// <summary>
    /// Ladder for HOT_LAS_VEGAS, using the tenfold amounts.
    /// </summary>
    private static List<Dictionary<string, object>> HotLasVegasCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 200000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 550000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 1200000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 2500000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 6500000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 14000000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 30000000000}, {PRICE, 199.99f}}
    };

    /// <summary>
    /// Ladder for VIP_ONLY, using the tenfold amounts.
    /// </summary>
    private static List<Dictionary<string, object>> VIPOnlyCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 200000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 550000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 1200000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 2500000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 6500000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 14000000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 30000000000}, {PRICE, 199.99f}}
    };

    /// <summary>
    /// Ladder for BLAZE, using the standard umbrella amounts.
    /// </summary>
    private static List<Dictionary<string, object>> BlazeCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}}
    };
	
    /// <summary>
    /// Ladder for BILLIONAIRE, using the tenfold amounts.
    /// </summary>
    private static List<Dictionary<string, object>> BillionaireCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_umbrella_credits1"}, {CREDITS, 200000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits2"}, {CREDITS, 550000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits3"}, {CREDITS, 1200000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits4"}, {CREDITS, 2500000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits5"}, {CREDITS, 6500000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits6"}, {CREDITS, 14000000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_umbrella_credits7"}, {CREDITS, 30000000000}, {PRICE, 199.99f}}
    };
	
	/// <summary>
	/// Tenfold ladder whose entries also carry a regular_price string and an on_sale flag. The
	/// first tier has on_sale false and a regular price equal to its sale price.
	/// </summary>
	private static List<Dictionary<string, object>> PresidentObamaCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits1"},
			{CREDITS, 200000000},
			{"regular_price", "1.99"},
			{"on_sale", false},
			{PRICE, 1.99f}},
			
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits2"},
			{CREDITS, 550000000},
			{"regular_price", "8.00"},
			{"on_sale", true},
			{PRICE, 4.99f}},
			
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits3"},
			{CREDITS, 1200000000},
			{"regular_price", "30.00"},
			{"on_sale", true},
			{PRICE, 9.99f}},
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits4"},
			{CREDITS, 2500000000},
			{"regular_price", "84.00"},
			{"on_sale", true},
			{PRICE, 19.99f}},
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits5"},
			{CREDITS, 6500000000},
			{"regular_price", "330.00"},
			{"on_sale", true},
			{PRICE, 49.99f}},
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits6"},
			{CREDITS, 14000000000},
			{"regular_price", "805.00"},
			{"on_sale", true},
			{PRICE, 99.99f}},
        new Dictionary<string, object> {
        	{"id", "slots_obama_credits7"},
			{CREDITS, 30000000000},
			{"regular_price", "2000.00"},
			{"on_sale", true},
			{PRICE, 199.99f}}
    };
	
	/// <summary>
	/// Ladder for BEST, using the standard umbrella amounts. Its ids are already game-specific
	/// before any renaming.
	/// </summary>
	private static List<Dictionary<string, object>> BestCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_best_credits1"}, {CREDITS, 20000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_best_credits2"}, {CREDITS, 55000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_best_credits3"}, {CREDITS, 120000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_best_credits4"}, {CREDITS, 250000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_best_credits5"}, {CREDITS, 650000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_best_credits6"}, {CREDITS, 1400000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_best_credits7"}, {CREDITS, 3000000000}, {PRICE, 199.99f}}
    };
	
	#endregion 
    #region SHAKESPEARE
    /// <summary>
    /// Special packages that GetSpecialPackages returns for SHAKESPEARE. The chest quantities match
    /// SpecialPackages, but the chest prices are lower.
    /// </summary>
    private static List<Dictionary<string, object>> ShakespeareSpecialPackages = new List<Dictionary<string, object>>()
    {
				new Dictionary<string, object>() {{"id", "removeads"}, {"quantity", 1}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_chest1"}, {"quantity", 1}, {PRICE, 0.99f}},
				new Dictionary<string, object>() {{"id", "_chest2"}, {"quantity", 3}, {PRICE, 1.99f}},
				new Dictionary<string, object>() {{"id", "_chest3"}, {"quantity", 8}, {PRICE, 2.99f}},
	};
	
    /// <summary>
    /// Ladder that GetCreditsForGame returns for PHARAOHS, at one fifth of the standard umbrella
    /// amounts.
    /// </summary>
    private static List<Dictionary<string, object>> PharaohsCredits = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits1"}, {CREDITS, 4000000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits2"}, {CREDITS, 11000000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits3"}, {CREDITS, 24000000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits4"}, {CREDITS, 50000000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits5"}, {CREDITS, 130000000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits6"}, {CREDITS, 280000000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_pharaohs_credits7"}, {CREDITS, 600000000}, {PRICE, 199.99f}}
    };
		
	/// <summary>
	/// Ladder for DELUXE with the smallest amounts. The steps are not proportional, for example
	/// 2000 credits at 1.99 but 1000000 at 199.99.
	/// </summary>
	private static List<Dictionary<string, object>> CreditPackages = new List<Dictionary<string, object>>()
    {
        new Dictionary<string, object> {{"id", "slots_credits1"}, {CREDITS, 2000}, {PRICE, 1.99f}},
        new Dictionary<string, object> {{"id", "slots_credits2"}, {CREDITS, 5000}, {PRICE, 4.99f}},
        new Dictionary<string, object> {{"id", "slots_credits3"}, {CREDITS, 12000}, {PRICE, 9.99f}},
        new Dictionary<string, object> {{"id", "slots_credits4"}, {CREDITS, 35000}, {PRICE, 19.99f}},
        new Dictionary<string, object> {{"id", "slots_credits5"}, {CREDITS, 120000}, {PRICE, 49.99f}},
        new Dictionary<string, object> {{"id", "slots_credits6"}, {CREDITS, 300000}, {PRICE, 99.99f}},
        new Dictionary<string, object> {{"id", "slots_credits7"}, {CREDITS, 1000000}, {PRICE, 199.99f}}
    };
	
	#endregion

    /// <summary>
    /// Special packages that GetSpecialPackages returns for PHARAOHS, with larger chest quantities
    /// than the other special lists.
    /// </summary>
    private static List<Dictionary<string, object>> PharaohsSpecialPackages = new List<Dictionary<string, object>>()
    {
				new Dictionary<string, object>() {{"id", "removeads"}, {"quantity", 1}, {PRICE, 2.99f}},
				new Dictionary<string, object>() {{"id", "_chest1"}, {"quantity", 4}, {PRICE, 0.99f}},
				new Dictionary<string, object>() {{"id", "_chest2"}, {"quantity", 8}, {PRICE, 1.99f}},
				new Dictionary<string, object>() {{"id", "_chest3"}, {"quantity", 25}, {PRICE, 4.99f}},
    };

    /// <summary>
    /// Every member is static, so an instance carries no state of its own.
    /// </summary>
    public PackagesManager()
    {
    }

    /// <summary>
    /// Returns credits per unit of price for the cheapest tier of the current game, for example
    /// 4000000 / 1.99 ≈ 2010050 for Pharaohs.
    /// </summary>
    public static float GetAmountPerUnitSpent()
    {
        List<Dictionary<string, object>> creditsPackages = GetListToUseForGame(CREDITS);

        // Assumes the ladder exists and is not empty. For a game that GetCreditsForGame does not
        // list, creditsPackages is null and this throws NullReferenceException.
        JsonDictionary firstPackage = new JsonDictionary((IDictionary)creditsPackages[0]);

        float coinValue = firstPackage.getFloat(PRICE, 0);
        int coinPointsPerValue = firstPackage.getInt(CREDITS, 0);

        // An int divided by a float is float division. A missing price, which defaults to 0, gives
        // Infinity, or NaN when the credits are also 0.
        return coinPointsPerValue / coinValue;
    }

    /// <summary>
    /// Resolves a package kind to a list. Only SPECIAL has its own case, and it always yields the
    /// shared SpecialPackages rather than the per-game list from GetSpecialPackages.
    /// </summary>
    private static List<Dictionary<string, object>> GetListToUseForGame(string packageType)
    {
        switch (packageType)
        {
            case SPECIAL: return SpecialPackages;
            case CREDITS:
            default: return GetCreditsForGame();
        }
    }

    /// <summary>
    /// Picks the credits ladder for the running game. An active umbrella game takes precedence over
    /// SlotsApp.game.
    /// </summary>
    private static List<Dictionary<string, object>> GetCreditsForGame()
    {
        //Load purchase from umbrella
        if (SlotsApp.umbrellaGame != UmbrellaGames.GameNames.NONE)
        {
            // Ids are renamed lazily, before the ladder is first returned, so every caller sees
            // store ids. This relies on App.Configuration already being loaded.
            if (!transformedUmbrella)
            {
                TransformUmbrellaIds();
            }
            return UmbrellaCredits;
        }

        // Games without a case get null. GetPackagesByType and GetPackageById pass that null on,
        // while the index-based readers throw.
        switch (SlotsApp.game)
        {
            case GlobalGameNames.GameNames.DELUXE: return CreditPackages;
            case GlobalGameNames.GameNames.PHARAOHS: return PharaohsCredits;
            case GlobalGameNames.GameNames.JASON_TALVAREN: return TalvarenCredits;
            case GlobalGameNames.GameNames.CLASSIC:
            case GlobalGameNames.GameNames.Classic: return ClassicCredits;
            default: return null;
        }
    }

    private static List<Dictionary<string, object>> GetSalePackageForGame()
    {
        GlobalGameNames.GameNames currentGame = SlotsApp.game;

        return null;
    }

    /// <summary>
    /// The package type is also the key read from the entry. CREDITS returns the credit amount,
    /// while SPECIAL or SALE read keys no entry has and return 0. packageIndex is not
    /// bounds-checked, so an out-of-range index throws ArgumentOutOfRangeException.
    /// </summary>
    public static decimal GetCreditsAmountByIndex(string packageType, int packageIndex)
    {
        List<Dictionary<string, object>> creditsPackages = GetListToUseForGame(packageType);

        return GetTotalAmountByPackage((IDictionary)creditsPackages[packageIndex], packageType);
    }

	/// <summary>
	/// Walks the ladder and stops at the last tier before the first tier whose regular price
	/// exceeds price. The regular price of index 0 is never compared, so a price below every tier
	/// still yields tier 0.
	/// </summary>
	public static decimal GetCreditsAmountByPrice(string packageType, float price)
	{
		List<Dictionary<string, object>> creditsPackages = GetListToUseForGame(packageType);
		int i = 0;
		for (; i < creditsPackages.Count - 1; i++)
		{
			// Example with regular prices 1.99, 4.99, 9.99 and price 5: at i=0, 4.99 > 5 is false;
			// at i=1, 9.99 > 5 is true, so the loop breaks and tier 1 is returned. Entries without
			// regular_price read as 1, so on a ladder that has none, any price of at least 1
			// reaches the last tier.
			if (GetPriceByIndex(packageType, i + 1) > price)
			{
				break;
			}
		}
			
		// After a full loop, i equals Count - 1, the top tier. A one-entry list never enters the
		// loop and returns tier 0.
		return GetTotalAmountByPackage((IDictionary)creditsPackages[i], packageType);
	}

    /// <summary>
    /// Reads regular_price (default 1) rather than PRICE. UpdateCreditsFromStore stores that key as
    /// a string, and JsonDictionary must convert it to a float.
    /// </summary>
    public static float GetSalePriceByIndex(string packageType, int index)
    {
        List<Dictionary<string, object>> listToUse = GetListToUseForGame(packageType);
        JsonDictionary dictionary = new JsonDictionary((IDictionary)listToUse[index]);

        return dictionary.getFloat("regular_price", 1f);
    }

	/// <summary>
	/// Reads the same key and default as GetSalePriceByIndex, so the two return identical values
	/// for the same entry. GetCreditsAmountByPrice uses this one for its tier comparison.
	/// </summary>
	public static float GetPriceByIndex(string packageType, int index)
	{
		List<Dictionary<string, object>> listToUse = GetListToUseForGame(packageType);
		JsonDictionary dictionary = new JsonDictionary((IDictionary)listToUse[index]);
		
		return dictionary.getFloat("regular_price", 1f);
	}

    /// <summary>
    /// The wrapper holds the shared entry, so changes made elsewhere to that entry show through it.
    /// </summary>
    public static JsonDictionary GetPackageByIndex(string packageType, int index)
    {
        List<Dictionary<string, object>> listToUse = GetListToUseForGame(packageType);
        JsonDictionary dictionary = new JsonDictionary((IDictionary)listToUse[index]);

        return dictionary;
    }

    /// <summary>
    /// Returns 0 when the entry has no currencyType key. Because amounts are boxed as int, uint,
    /// long or decimal, they are read as decimal to cover all of them.
    /// </summary>
    public static decimal GetTotalAmountByPackage(IDictionary thePack, string currencyType)
    {
        JsonDictionary package = new JsonDictionary(thePack);
        return package.getDecimal(currencyType, 0m);
    }

    /// <summary>
    /// Same read as the IDictionary overload, for callers that already hold a wrapper.
    /// </summary>
    public static decimal GetTotalAmountByPackage(JsonDictionary pack, string currencyType)
    {
        return pack.getDecimal(currencyType, 0m);
    }

    /// <summary>
    /// Returns the id as it stands now, which may already be renamed by TransformUmbrellaIds or
    /// formatted by the template methods.
    /// </summary>
    public static string GetIdByIndex(string packageType, int packageIndex)
    {
        List<Dictionary<string, object>> creditsPackages = GetListToUseForGame(packageType);

        return creditsPackages[packageIndex]["id"].ToString();
    }

    /// <summary>
    /// Returns the same result as GetPackagesByType typed as a non-generic IList, including null
    /// when the game has no ladder.
    /// </summary>
    public static System.Collections.IList GetPackages(string packageType)
    {
        return GetPackagesByType(packageType);
    }

    /// <summary>
    /// Wraps each entry of the resolved list in a new JsonDictionary. Returns null rather than an
    /// empty list when GetCreditsForGame has no ladder for the game.
    /// </summary>
    public static List<JsonDictionary> GetPackagesByType(string packageType)
    {
        List<Dictionary<string, object>> listToUse = GetListToUseForGame(packageType);
        List<JsonDictionary> finalList = new List<JsonDictionary>();

        if (listToUse != null)
        {
            for (int i = 0; i < listToUse.Count; i++)
            {
                finalList.Add(new JsonDictionary((IDictionary)listToUse[i]));
            }

            return finalList;
        }

        return null;
    }

    /// <summary>
    /// Matches when the stored id occurs inside packageId, in list order, so an earlier shorter id
    /// can win over a later one. It always searches SpecialPackages regardless of game. PRICE may
    /// be a float or a string, so it is parsed from its text.
    /// </summary>
    public static float GetPriceForSpecialPurchase(string packageId)
    {
        foreach (Dictionary<string, object> package in SpecialPackages)
        {
            if (packageId.Contains(package["id"].ToString()))
            {
                return float.Parse(package[PRICE].ToString(), System.Globalization.NumberStyles.Any);
            }
        }
			
        // Used when no special id occurs in packageId, including unformatted template ids that
        // cannot match.
        return 0.99f;
    }

    /// <summary>
    /// Prefers the total bonus of a MachineLeveling instance when InstantiatorManager finds one.
    /// Otherwise it falls back to the player's last daily amount.
    /// </summary>
    private static int GetTotalBonusByMachineLevel()
    {
        MachineLeveling reward = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, null) as MachineLeveling;
		
        if (reward != null)
        {
            return reward.getTotalBonus();
        }
		
        return App.Player.last_daily_amount;
    }

    /// <summary>
    /// Rewrites CREDITS in place as round(rate × bonus / 100) × 100 and returns the same list.
    /// Example: bonus 5000 on the 4.99 tier gives 9.7 × 5000 / 100 = 485, which becomes 48500.
    /// Bonus 333 on the 1.99 tier gives 8.325, which rounds to 8 and becomes 800.
    /// </summary>
    public static List<Dictionary<string, object>> AddDynamiCreditModifier(List<Dictionary<string, object>> creditPackages)
    {
        int boostModifier = GetTotalBonusByMachineLevel();
        // A bonus of zero or less leaves every amount untouched.
        if (boostModifier > 0)
        {
            foreach (Dictionary<string, object> pack in creditPackages)
            {
                // A float price such as 1.99f converts to 1.99m, whose string form is what the
                // dictionary lookup compares against.
                decimal val = Convert.ToDecimal(pack[PRICE]);
                decimal rate = (decimal)1;
                if (dynamicModifier.ContainsKey(val.ToString()))
                {
                    rate = Convert.ToDecimal(dynamicModifier[val.ToString()]);
                    decimal dynamicModifierUsed = (rate * boostModifier) / 100;
                    // Replaces the boxed int, uint or long with a decimal. Later reads must
                    // therefore go through decimal-aware accessors such as getDecimal.
                    pack[PackagesManager.CREDITS] = Math.Round(dynamicModifierUsed, MidpointRounding.AwayFromZero) * 100;
                }
            }
        }
        return creditPackages;
    }

    /// <summary>
    /// Infers the kind from the id, then needs an exact id match in that list. Returns null when
    /// the game has no ladder or nothing matches.
    /// </summary>
    public static JsonDictionary GetPackageById(string packageId)
    {
        string packageType = InferPackageKind(packageId);

        List<Dictionary<string, object>> creditsPackages = GetListToUseForGame(packageType);

        if (creditsPackages == null)
        {
            return null;
        }

        // Special ids are compared exactly, so template entries match only after a format method
        // has written the filled-in id back.
        foreach (Dictionary<string, object> pack in creditsPackages)
        {
            if (pack["id"].ToString() == packageId)
            {
                return new JsonDictionary((IDictionary)pack);
            }
        }

        return null;
    }

    /// <summary>
    /// Fills in the game name on every special entry whose id contains eventID, writes the result
    /// back into the shared entry and returns the entries themselves. Once formatted, the id no
    /// longer contains {0}, so later calls with another game name leave it unchanged.
    /// </summary>
    public static List<Dictionary<string, object>> GetTicketPackages(String eventID, String gameName)
    {
        List<Dictionary<string, object>> CurrentPackages = new List<Dictionary<string, object>>();

        foreach (var package in SpecialPackages)
        {
            if (package["id"].ToString().Contains(eventID))
            {
                package["id"] = string.Format(package["id"].ToString(), gameName);
                // Ticket 1 and ticket 2 of the royale event are left out of the result. Their ids
                // are still formatted before being skipped.
                if (package["id"].ToString().Contains("royale_ticket1") || package["id"].ToString().Contains("royale_ticket2"))
                    continue;

                CurrentPackages.Add(package);
            }
        }
        return CurrentPackages;
    }
 
    /// <summary>
    /// SpecialPackages starts with no "vault" ids and can only gain them through
    /// AddRangeToSpecialPackages. Matching entries are formatted in place with gameName.
    /// </summary>
    public static List<Dictionary<string, object>> GetTheVaultPackages(string gameName)
    {
        List<Dictionary<string, object>> forVault = new List<Dictionary<string, object>>();
        foreach (var package in SpecialPackages)
        {
            if (package["id"].ToString().Contains("vault"))
            {
                package["id"] = string.Format(package["id"].ToString(), gameName);
                forVault.Add(package);
            }
        }
        return forVault;        
    }

    /// <summary>
    /// Fills recoup templates like "{0}_{1}recoup01" with the game name and the prefix from
    /// GetDeeFix, for example "g_dee_recoup01" or "g_recoup01", and writes the result back into the
    /// shared entry.
    /// </summary>
    public static List<Dictionary<string, object>> GetRecoupYourLossesPackages(string gameName)
    {
        List<Dictionary<string, object>> forRYL = new List<Dictionary<string, object>>();
		string dee = GetDeeFix();
        foreach (var package in SpecialPackages)
        {
            if (package["id"].ToString().Contains("recoup"))
            {
                package["id"] = string.Format(package["id"].ToString(), gameName, dee);
                forRYL.Add(package);
            }
        }
        return forRYL;        
    }

	/// <summary>
	/// Returns "dee_" only when the app runs an umbrella game whose variant is FAVORITES or
	/// GET_RICH. Every other case returns an empty prefix.
	/// </summary>
	public static string GetDeeFix()
	{
		if (SlotsApp.game == GlobalGameNames.GameNames.UMBRELLA)
		{
			if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.FAVORITES ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.GET_RICH)
			{
				return "dee_";
			}
		}

		return string.Empty;
	}

    //Method to check for non-consumable purchases
    public static bool IsNonConsumable(PurchaseModel purchase)
    {
        // A null purchase or null id counts as consumable.
        if (purchase == null || purchase.Id == null)
        {
            return false;
        }
        // Any substring match counts, so "remove" covers "removeads" and "remove_ads1", and
        // "2nd_jackpot" covers "_2nd_jackpot1".
        for (int i = 0; i < NonConsumables.Length; i++)
        {
            if (purchase.Id.Contains(NonConsumables[i])) 
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Checks for "credits" before "sale", so an id containing both is treated as credits.
    /// </summary>
    private static string InferPackageKind(string packageId)
    {
        // LastIndexOf > -1 is a plain containment test. The exact position is not used.
        if (packageId.LastIndexOf(CREDITS) > -1)
        {
            return CREDITS;
        }

        if (packageId.LastIndexOf(SALE) > -1)
        {
            return SALE;
        }

        return SPECIAL;
    }

    /// <summary>
    /// Derives the id prefix from the first configured purchase package. For example
    /// "slots_x_credits1" gives "slots_x", and the tiers are renamed to "slots_x_credits1" through
    /// "slots_x_credits7" in list order.
    /// </summary>
    private static void TransformUmbrellaIds()
    {
        string manifestId = App.Configuration.storeConfig.purchasePackages[0];
        // If the manifest id has no "_credits", IndexOf returns -1 and Substring throws
        // ArgumentOutOfRangeException. In that case the flag stays false.
        string firstPackId = manifestId.Substring(0, manifestId.IndexOf("_credits"));
        int index = 1;
        foreach (Dictionary<string, object> package in UmbrellaCredits)
        {
            package["id"] = firstPackId + "_credits" + index;
            index++;
        }
        transformedUmbrella = true;
    }
	
    /// <summary>
    /// The added dictionaries join the shared list by reference, so the format methods and
    /// UpdateCreditsFromStore also act on them.
    /// </summary>
    public static void AddRangeToSpecialPackages(List<Dictionary<string, object>> extra)
    {
        PackagesManager.SpecialPackages.AddRange(extra);
    }

    //This method have the only purpose to add/update the prices to the 
    //store list items according to what google and apple have set in the 
    //client production consoles.
    public static void UpdateCreditsFromStore(Dictionary<string, string> items)
    {
        // Looping under the umbrella game credits to add regular price.
        foreach (Dictionary<string, object> item in UmbrellaCredits)
        {
            // Writes the store value as the regular_price string of every umbrella ladder entry
            // whose current id equals a store key. It compares against ids already renamed by
            // TransformUmbrellaIds, so it should run after the first umbrella read.
            foreach (KeyValuePair<string, string> itemFromDb in items)
            {
                if (item["id"].ToString().Equals(itemFromDb.Key))
                {
                    if (!item.ContainsKey("regular_price"))
                    {
                        item.Add("regular_price", itemFromDb.Value);
                    }
                    else
                    {
                        item["regular_price"] = itemFromDb.Value;
                    }
                }
            }
        }

        // Looping under the special packages to add regular price for the VaultPurchase card.
        foreach (Dictionary<string, object> item in SpecialPackages)
        {
            // This id has the structure 'patchName+_events_casino_royale_ticket1', some ID also contains
            // the game name, that's why a string format is needed here.
            if (item["id"].ToString().Contains("vault") || item["id"].ToString().Contains("event"))
            {
                foreach (KeyValuePair<string, string> itemFromDb in items)
                {
                    // The template is filled with the umbrella game enum's name. Recoup templates
                    // contain neither "vault" nor "event", so they never reach this one-argument
                    // Format.
                    if (string.Format(item["id"].ToString(), SlotsApp.umbrellaGame).Equals(itemFromDb.Key))
                    {
                        if (!item.ContainsKey("regular_price"))
                        {
                            item.Add("regular_price", itemFromDb.Value);
                        }
                        else
                        {
                            item["regular_price"] = itemFromDb.Value;
                        }
                    }
                }
            }
        }

        // Applies the same add-or-update of regular_price to the string dictionaries returned by
        // SpinWheelPurchaseHandler.SpecialPurchases.
        foreach (Dictionary<string, string> item in SpinWheelPurchaseHandler.SpecialPurchases())
        {
            foreach (KeyValuePair<string, string> itemFromDb in items)
            {
                if (item["id"].ToString().Equals(itemFromDb.Key))
                {
                    if (!item.ContainsKey("regular_price"))
                    {
                        item.Add("regular_price", itemFromDb.Value);
                    }
                    else
                    {
                        item["regular_price"] = itemFromDb.Value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Routes reads and writes to the ladder field of the current umbrella game. Any variant
    /// without a case maps to SecondWaveUmbrellaCredits.
    /// </summary>
    private static List<Dictionary<string, object>> UmbrellaCredits
    {
        get
        {
            switch (SlotsApp.umbrellaGame)
            {
                case UmbrellaGames.GameNames.FAVORITES: return FavoritesCredits;
                case UmbrellaGames.GameNames.BEST: return BestCredits;
                case UmbrellaGames.GameNames.DOUBLE_UP: return DoubleUpCredits;
                case UmbrellaGames.GameNames.FIRST_WAVE: return FirstWaveUmbrellaCredits;
                case UmbrellaGames.GameNames.BLAZE: return BlazeCredits;
                case UmbrellaGames.GameNames.FORTUNE: return FortuneCredits;
                case UmbrellaGames.GameNames.GET_RICH: return GetRichCredits;
                case UmbrellaGames.GameNames.HOT_LAS_VEGAS: return HotLasVegasCredits;
                case UmbrellaGames.GameNames.VIP_ONLY: return VIPOnlyCredits;
                case UmbrellaGames.GameNames.EPIC_JACKPOT: return EpicJackpotCredits;
				case UmbrellaGames.GameNames.BILLIONAIRE: return BillionaireCredits;
                default: return SecondWaveUmbrellaCredits;
            }
        }
        // Replaces the whole field for the current umbrella game. The transformedUmbrella flag is
        // not reset, so a replacement list keeps whatever ids it arrives with.
        set
        {
            switch (SlotsApp.umbrellaGame)
            {
                case UmbrellaGames.GameNames.FAVORITES: FavoritesCredits = value; break;
                case UmbrellaGames.GameNames.BEST: BestCredits = value; break;
                case UmbrellaGames.GameNames.DOUBLE_UP: DoubleUpCredits = value; break;
                case UmbrellaGames.GameNames.FIRST_WAVE: FirstWaveUmbrellaCredits = value; break;
                case UmbrellaGames.GameNames.BLAZE: BlazeCredits = value; break;
                case UmbrellaGames.GameNames.FORTUNE: FortuneCredits = value; break;
                case UmbrellaGames.GameNames.GET_RICH: GetRichCredits = value; break;
                case UmbrellaGames.GameNames.HOT_LAS_VEGAS: HotLasVegasCredits = value; break;
                case UmbrellaGames.GameNames.VIP_ONLY: VIPOnlyCredits = value; break;
                case UmbrellaGames.GameNames.EPIC_JACKPOT: EpicJackpotCredits = value; break;
                case UmbrellaGames.GameNames.BILLIONAIRE: BillionaireCredits = value; break;
                default: SecondWaveUmbrellaCredits = value; break;
            }
        }
    }

    /// <summary>
    /// Per-game special list. Only SHAKESPEARE and PHARAOHS get their own list, and every other
    /// game shares SpecialPackages.
    /// </summary>
    public static List<Dictionary<string, object>> GetSpecialPackages()
    {
        switch (SlotsApp.game)
        {
            case GlobalGameNames.GameNames.SHAKESPEARE:
                return ShakespeareSpecialPackages;
            case GlobalGameNames.GameNames.PHARAOHS:
                return PharaohsSpecialPackages;
            default:
                return SpecialPackages;
        }
    }

    /// <summary>
    /// Returns the first entry of the game's special list whose id occurs inside packId, wrapped
    /// for reading.
    /// </summary>
    public static JsonDictionary FindSpecialPurchase(string packId)
    {
        foreach (Dictionary<string, object> package in GetSpecialPackages())
        {
            if (packId.Contains(package["id"].ToString()))
            {
                return new JsonDictionary((IDictionary)package);
            }
        }

        // The containment here runs the other way, checking whether the configured subscription id
        // contains packId. Since any string contains an empty string, an empty packId with no
        // special match reaches this branch.
        if (App.Configuration.storeConfig.subscription.Contains(packId))
        {
            // Builds a new entry on each call rather than reusing the subscription entry in
            // SpecialPackages.
            Dictionary<string, object> subscription = new Dictionary<string, object>();
            subscription.Add("id", App.Configuration.storeConfig.subscription);
            subscription.Add("quantity", 1);
            subscription.Add(PRICE, 19.99f);
            return new JsonDictionary((IDictionary)subscription);
        }
        return null;
    }
}
