/*
 * Holds the shared static economy state for the slot games and the generic logic that works on it.
 * That state covers the active bet ladder (price multiples, machine-level tiers or balance
 * percentages), the experience table, the saved secret-bonus pool, the jackpot multiplier and the
 * two weighted wheels. initEcon resets everything for the running game variant, and setLevel
 * replays that variant's per-level step up to the requested level, so the public fields hold the
 * current level's values only after one of them has run. The per-variant tables and steps write
 * into these same fields. UpdateSecretGiftLevel links each level-up to the variant's secret-bonus
 * schedule.
 */
using UnityEngine;
using System.Collections.Generic;
using pririto;
using pririto.storage;

public partial class Economy
{
	/// <summary>
	/// Set by initEcon. While it is false, setLevel runs initEcon first, so the first setLevel call
	/// always starts from the variant's level-1 state.
	/// </summary>
	public static bool initialized = false;
	/// <summary>
	/// The level the static state currently describes. Every variant init sets it to 0 and then
	/// calls its level step once, so right after initEcon it reads 1.
	/// </summary>
	public static int currentLevel = 0;
	/// <summary>
	/// Experience threshold for the current level, rewritten on every level step. Many variants add
	/// to the previous value, so their init must zero it before the first step.
	/// </summary>
	public static decimal xpNeeded = 0;

	/// <summary>
	/// Bet ladder stored as multipliers of the machine price; getBet multiplies the chosen entry by
	/// SlotsEngine.Instance.machinePrice. It is filled by the variant init and level steps or by
	/// setBetArrayFromMachineLevels.
	/// </summary>
	private static List<decimal> bets = new List<decimal>();
	/// <summary>
	/// Bet amounts derived from the player's balance by recalcPercentageBets and kept in ascending
	/// order; getBet reads these instead of bets while usingPercentageBets is true.
	/// </summary>
	private static List<decimal> percentageBets = new List<decimal>();

    public static int rubyPerSpin = 0;
	/// <summary>
	/// Ruby multipliers per bet level. rubyPerSymbol reads the entry at the engine's bet index,
	/// clamped to the last entry when the ladder is longer than this list.
	/// </summary>
	private static List<decimal> rubyMults = new List<decimal>();
	/// <summary>
	/// Ruby-per-symbol ceiling taken at the start of a level step, before bets or multipliers
	/// change. maxRubyPerSymbol is the same product taken after the changes, so the pair shows what
	/// a level brought.
	/// </summary>
	public static decimal lastMaxRubyPerSymbol = 0;
	public static decimal maxRubyPerSymbol = 0;
	public static int rubySymbolsPerSpinPercent = 0;

	public static decimal levelCreditBonus = 0;
	public static int levelCoinBonus = 0;
	public static int levelKeyBonus = 0;
	public static int levelPowerupBonus = 0;

	public static int periodicCreditBonus = 0;
	/// <summary>
	/// Seconds between periodic credit bonuses, four hours unless a variant sets otherwise.
	/// getPeriodicIntervalSeconds replaces it with two hours while that special is active.
	/// </summary>
	public static int periodicIntervalSeconds = (3600 * 4);

	/// <summary>
	/// PlayerPrefs key under which the secret-bonus pool is stored as a decimal string. The pool
	/// therefore outlives restarts and is not reset by initEcon.
	/// </summary>
	private static string prefkey = "SecretBonusContrib";
	/// <summary>
	/// Floor of the secret credit bonus. The variant calculators treat zero as "no award yet" and
	/// pay their starter amount at that first award.
	/// </summary>
	private static decimal secretCreditBonusMin = 0;
	/// <summary>
	/// Level at which the next secret bonus is awarded. It starts at 0, so the first level step
	/// always awards; each award then moves it forward by the variant's step.
	/// </summary>
	public static int nextSecretCreditBonusLevel = 0;
	public static bool awardSecretCreditBonus = false;
	public static decimal secretCreditBonus = 0;
	
	public static int initialCredits = 600;
	public static int initialCoins = 0;
	public static int initialKeys = 10;
	public static int initialPowerups = 0;
	public static int keyDropRate = 2;
	public static int secretGiftCredits = 500;
	public static decimal xpThrottle = 0.117m;
	public static decimal machineXPThrottle = 0.087m;
	public static decimal level5GiftAmount = 2000;
    public static decimal independentMinigameValue = 1;

	public static int pinterestAward = 100;
	public static int clubIncentiveMultiplier = 1;
	public static int moreGamesAmountPerInstall = 20;

	public static bool incMaxBet = false;
	public static bool mustDisplayMaxBetIncrease = true;
	/// <summary>
	/// The setter clamps into 0..10, so assigning 12 stores 10 and assigning -3 stores 0.
	/// setBetArrayFromMachineLevels uses any tier above 0 as the first ladder entry.
	/// </summary>
	public static int currentBetTier
	{
		get
		{
			return _currentBetTier;
		}
		set
		{
			_currentBetTier = value;
			
			if (_currentBetTier < 0)
			{
				_currentBetTier = 0;
			}
			
			// note that BetLevelTier has 11 levels (including 0)
			if (_currentBetTier > 10)
			{					
				_currentBetTier = 10;
			}
		}
	}
	private static int _currentBetTier = 0;
	/// <summary>
	/// Computed on every read as the live machine's play price × the ruby multiplier at the
	/// engine's bet index × idolRubyMult × rubyEarnMult. The result is rounded to a whole number
	/// with decimal's default banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4. The bet index
	/// is clamped into rubyMults, so rubyMults needs at least one entry.
	/// </summary>
	public static decimal rubyPerSymbol
	{
		get
		{
			return System.Math.Round(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice * rubyMults[Mathf.Clamp(MonoSingletonSelfGenerating<SlotsEngine>.Instance.betLevelIndex, 0, rubyMults.Count - 1)] * idolRubyMult * rubyEarnMult);
		}
	}
	public static bool incRubyPerSpin = false;
	public static bool incRubyPerSymbol = false;
	public static bool incLevelCreditBonus = false;
	public static bool incLevelCreditAvalanche = false;
	public static bool incPeriodicBonus = false;
	public static bool giveSecretGift = false;
	public static bool doubleXP20Spins = false;
	public static bool doubleCredits = false;
	public static bool bonusGame = false;
	public static bool nextPurchase2X = false;
	private static decimal baseXpNeeded = 0;
	private static int baseLevelCredits = 0;
	private static int levelCreditAvalanche = 0;

	// get rich slots and clones calc multiplier differently
	private static decimal levelupBonusInitial = 25000;
	private static decimal levelupBonusIncrement = 1000;
	private static decimal levelupBonusMax = 500000;

	public static decimal gameOfTheWeekBonusMultiplier = 0.2m;

	#region percentage bets
	public static bool usingPercentageBets = false;
	/// <summary>
	/// Balance fractions used for percentage bets. recalcPercentageBets starts reading at index 1,
	/// so the leading 1.0 does not become a bet there, and the eight entries yield seven bets.
	/// </summary>
	public static decimal[] betPercentages = { 1.0m, 0.02m, 0.03m, 0.045m, 0.1m, 0.25m, 0.45m, 1 };
	/// <summary>
	/// Lower and upper balance bounds passed with every fraction to
	/// PlayerScore.GetBetFromPercentage.
	/// </summary>
	public static decimal minBetPercentageBalance = 100;
	public static decimal maxBetPercentageBalance = 100000000000000000;
	
	/// <summary>
	/// Returns the bet amount for a ladder position in whichever mode is active. In percentage mode
	/// the index goes straight to getPercentageBet, which already holds absolute amounts, so the
	/// machine price is not applied there.
	/// </summary>
	public static decimal getBet(int index)
	{
		if (usingPercentageBets == true)
		{
			return getPercentageBet(index);
		}
		
		// A negative index reads the first entry and a too-large one reads the last: index 20 on
		// an 11-entry ladder reads entry 10. On an empty ladder the second clamp turns 0 into -1,
		// which the next line catches.
		if (index < 0) { index = 0; }
		if (index >= bets.Count) { index = bets.Count - 1; }
		
		// Empty ladder: the bare machine price is returned, the same as a multiplier of 1.
		if (index < 0) { return SlotsEngine.Instance.machinePrice; }
		
		return bets[index] * SlotsEngine.Instance.machinePrice;
	}
	
	/// <summary>
	/// Reports the count of the same list getBet reads in the current mode, so a loop over
	/// 0..count-1 stays inside that list.
	/// </summary>
	public static int getBetCount()
	{
		if (usingPercentageBets == true)
		{
			return getPercentageBetCount();
		}
		return bets.Count;
	}

    /// <summary>
    /// While the two-hour special is active it overrides whatever interval the variant set,
    /// including intervals that variant steps have already shortened.
    /// </summary>
    public static int getPeriodicIntervalSeconds()
    {
        return SpecialsManager.IsActive(SpecialsManager.bonus_each_2_hours) ? 2 * 3600 : periodicIntervalSeconds;
    }
	
	/// <summary>
	/// Same clamping as getBet. An empty list yields 1.0 instead of throwing.
	/// </summary>
	public static decimal getPercentageBet(int index)
	{
		if (index < 0) { index = 0; }
		if (index >= percentageBets.Count) { index = percentageBets.Count - 1; }
		
		if (index < 0) { return 1.0m; }
		
		return percentageBets[index];
	}
	
	public static int getPercentageBetCount()
	{
		return percentageBets.Count;
	}
	
	/// <summary>
	/// Rebuilds the percentage ladder from the current balance. Without a PlayerScore instance it
	/// returns before clearing, so the old list stays in use.
	/// </summary>
	public static void recalcPercentageBets()
	{
		if (PlayerScore.Instance == null) { return; }
		
		percentageBets.Clear();
		
		// One bet per fraction from index 1 onward, so the default table gives seven bets.
		for (int i = 1; i < betPercentages.Length; ++i)
		{
			percentageBets.Add(PlayerScore.Instance.GetBetFromPercentage(betPercentages[i], minBetPercentageBalance, maxBetPercentageBalance));
		}
		
		// If the player's current selection equals one of the new amounts, the list is kept as is.
		// Otherwise the selection is appended and the list sorted, so the current bet stays
		// selectable after the balance moves and the ladder holds eight entries instead of seven.
		foreach (decimal value in percentageBets)
		{
			if (value == SlotsEngine.betLevelSelection) { return; }
		}
		
		// if we didn't find the current bet level, add it and re-sort.
		
		percentageBets.Add(SlotsEngine.betLevelSelection);
		percentageBets.Sort();
	}
	#endregion

	#region true machine control
	/// <summary>
	/// Rebuilds the fixed ladder from machine-leveling progress. It returns true only when it
	/// actually rebuilt the ladder, and the variant step that calls it uses that result as its
	/// max-bet-increase flag. The first entry is a tier from 1 to 10, and the four entries after it
	/// come from a coarser band.
	/// </summary>
	public static bool setBetArrayFromMachineLevels()
	{
		// if the player has raised the machine level for the slots, then use this to access their bet range as well
		if (currentBetTier > 0 && AllowedDevices.CompanyDevice())
		{
			// Tier override, e.g. tier 6 gives 6, 10, 50, 100, 250. This branch rebuilds and
			// returns true on every call and leaves lastMachineLevelValue alone.
			bets.Clear();
			bets.Add(currentBetTier);
			if (currentBetTier <= 4)
			{
				bets.Add(5);
				bets.Add(10);
				bets.Add(50);
				bets.Add(100);
			}
			else if (currentBetTier <= 9)
			{
				bets.Add(10);
				bets.Add(50);
				bets.Add(100);
				bets.Add(250);
			}
			else
			{
				bets.Add(50);
				bets.Add(100);
				bets.Add(250);
				bets.Add(500);
			}
			
			return true;
		}
		
		// While an earlier request for the MachineLeveling component is still pending, nothing is
		// rebuilt and false is returned. onMachineLeveling clears the flag and retries.
		if (waitingOnMachineLeveling == true)
		{
			return false;
		}
		
		// onMachineLeveling is passed as the callback here. If no instance comes back, the total
		// stays 0 and the wait flag is set, so a ladder for a total of 0 may be built now and is
		// rebuilt when the callback's retry sees the real total.
		MachineLeveling instance = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
		int totalMachineBonus = 0;
		if (instance != null)
		{
			totalMachineBonus = instance.getTotalBonus();
		}
		else
		{				
			waitingOnMachineLeveling = true;
		}

		// Rebuilds only when the total changed since the last rebuild. lastMachineLevelValue
		// starts at -1, and some variant inits reset it to -1, so the first call after either
		// always rebuilds, even for a total of 0.
		if (lastMachineLevelValue != totalMachineBonus)
		{
			lastMachineLevelValue = totalMachineBonus;

			bets.Clear();
			
			// First entry is the 1200-point band the total falls in, capped at 10: 0 to 1200 gives
			// 1, 1201 to 2400 gives 2, and anything above 10800 gives 10.
			if (lastMachineLevelValue <= 1200)
			{						
				bets.Add(1);
			}
			else if (lastMachineLevelValue <= 2400)
			{							
				bets.Add(2);
			}
			else if (lastMachineLevelValue <= 3600)
			{								
				bets.Add(3);
			}
			else if (lastMachineLevelValue <= 4800)
			{
				bets.Add(4);
			}
			else if (lastMachineLevelValue <= 6000)
			{
				bets.Add(5);
			}
			else if (lastMachineLevelValue <= 7200)
			{
				bets.Add(6);
			}
			else if (lastMachineLevelValue <= 8400)
			{
				bets.Add(7);
			}
			else if (lastMachineLevelValue <= 9600)
			{
				bets.Add(8);
			}
			else if (lastMachineLevelValue <= 10800)
			{
				bets.Add(9);
			}
			else
			{
				bets.Add(10);
			}
			
			// The other four entries follow three wider bands: up to 4800, up to 10800, and above.
			// A total of 3000 therefore yields 3, 5, 10, 50, 100.
			if (lastMachineLevelValue <= 4800)
			{
				bets.Add(5);
				bets.Add(10);
				bets.Add(50);
				bets.Add(100);
			}
			else if (lastMachineLevelValue <= 10800)
			{
				bets.Add(10);
				bets.Add(50);
				bets.Add(100);
				bets.Add(250);
			}
			else
			{
				bets.Add(50);
				bets.Add(100);
				bets.Add(250);
				bets.Add(500);
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Callback for the deferred MachineLeveling lookup. The flag is cleared before the retry so
	/// the retry reaches the lookup instead of returning early; the component argument is not read,
	/// because the retry fetches the instance itself.
	/// </summary>
	private static void onMachineLeveling(Component comp)
	{
		waitingOnMachineLeveling = false;
		setBetArrayFromMachineLevels();
	}
	
	/// <summary>
	/// -1 is never a real bonus total, so it forces the next comparison to rebuild.
	/// </summary>
	private static int lastMachineLevelValue = -1;
	private static bool waitingOnMachineLeveling = false;
	#endregion

	/// <summary>
	/// Experience threshold per level, indexed by level. The step between rows grows in bands: +500
	/// per level from 4 to 9, +1000 up to 24, +2000 up to 49, +3000 up to 74, +4000 up to 99 and
	/// +5000 into 100.
	/// </summary>
	private static int[] levelExpNeeded = {
		0,		//0
		100,	//1
		250,	//2
		500,	//3
		750,	//4
		1250,	//5
		1750,	//6
		2250,	//7
		2750,	//8
		3250,	//9
		4250,	//10 
		5250,	//11 
		6250,	//12 
		7250,	//13 
		8250,	//14 
		9250,	//15 
		10250,	//16 
		11250,	//17 
		12250,	//18 
		13250,	//19 
		14250,	//20 
		15250,	//21 
		16250,	//22 
		17250,	//23 
		18250,	//24 
		20250,	//25 
		22250,	//26 
		24250,	//27 
		26250,	//28 
		28250,	//29 
		30250,	//30 
		32250,	//31 
		34250,	//32 
		36250,	//33 
		38250,	//34 
		40250,	//35 
		42250,	//36 
		44250,	//37 
		46250,	//38 
		48250,	//39 
		50250,	//40 
		52250,	//41 
		54250,	//42 
		56250,	//43 
		58250,	//44 
		60250,	//45 
		62250,	//46 
		64250,	//47 
		66250,	//48 
		68250,	//49 
		71250,	//50 
		74250,	//51 
		77250,	//52 
		80250,	//53 
		83250,	//54 
		86250,	//55 
		89250,	//56 
		92250,	//57 
		95250,	//58 
		98250,	//59 
		101250,	//60 
		104250,	//61 
		107250,	//62 
		110250,	//63 
		113250,	//64 
		116250,	//65 
		119250,	//66 
		122250,	//67 
		125250,	//68 
		128250,	//69 
		131250,	//70 
		134250,	//71 
		137250,	//72 
		140250,	//73 
		143250,	//74 
		147250,	//75 
		151250,	//76 
		155250,	//77 
		159250,	//78 
		163250,	//79 
		167250,	//80 
		171250,	//81 
		175250,	//82 
		179250,	//83 
		183250,	//84 
		187250,	//85 
		191250,	//86 
		195250,	//87 
		199250,	//88 
		203250,	//89 
		207250,	//90 
		211250,	//91 
		215250,	//92 
		219250,	//93 
		223250,	//94 
		227250,	//95 
		231250,	//96 
		235250,	//97 
		239250,	//98 
		243250,	//99 
		248250	//100 
	};
	
	/// <summary>
	/// Passes the level and this table to PririToUtils.ExtendIntegerTable, the same call the
	/// table-driven variant steps use to set xpNeeded, so callers get the figure those steps store.
	/// </summary>
	public static int GetNextXPNeeded(int exp)
	{
		return pririto.PririToUtils.ExtendIntegerTable(levelExpNeeded, exp);
	}

	/// <summary>
	/// The pool reads 0 until the key exists. ToString saves it with the current culture;
	/// Player.ParseSavedDecimal reads it, after a change of culture too.
	/// </summary>
	private static decimal getSecretBonusContrib()
	{
		decimal returnvalue = 0;
		if (PlayerPrefs.HasKey(prefkey))
		{
			returnvalue = Player.ParseSavedDecimal(prefkey);
		}
		return returnvalue;
	}

	/// <summary>
	/// Adds a random share of each bet to the saved pool: the draw from
	/// RandomSet.singleInRange(750, 1000) is divided by 100000, giving 0.75% to 1% of the bet. A
	/// bet of 10000 with a draw of 800 adds 80. The new total is written back to PlayerPrefs on
	/// every call.
	/// </summary>
	public static void addBetToSecretBonus(decimal betamt)
	{
		decimal currentContribution = getSecretBonusContrib();
		decimal valueToAdd = betamt * ((decimal)RandomSet.singleInRange(750, 1000) / 100000);
		currentContribution += valueToAdd;
		PlayerPrefs.SetString(prefkey, currentContribution.ToString());
	}

	/// <summary>
	/// Writes "0" rather than deleting the key, so the key still exists and parses to zero.
	/// </summary>
	public static void resetSecretBonusContrib()
	{
		PlayerPrefs.SetString(prefkey, "0");
	}

	/// <summary>
	/// Called at the end of a variant level step. It awards whenever the level has reached the
	/// scheduled one, moves the schedule forward first, then computes the amount, and both steps
	/// read currentLevel. The flag is overwritten on each step, so after setLevel jumps several
	/// levels only the last step's flag remains, while the floor has grown for every award along
	/// the way.
	/// </summary>
	private static void UpdateSecretGiftLevel()
	{
		awardSecretCreditBonus = currentLevel >= nextSecretCreditBonusLevel;
		if (awardSecretCreditBonus)
		{
			CalculateNextCreditBonusLevel();
			CalculateSecretCreditBonus();
		}
	}

	public static bool HasSecretBonusAtLevel(int playerLevel)
	{
		return false;
	}

	/// <summary>
	/// Dispatches to the variant's schedule step, first by game and then, for umbrella builds, by
	/// sub-game. Games without a case here, and unknown sub-games, use the default branch's
	/// schedule.
	/// </summary>
	public static void CalculateNextCreditBonusLevel()
	{
		switch (SlotsApp.game)
		{
			case GlobalGameNames.GameNames.JasonAldean:
				calculateSecretGiftNextLevelJasonAldean();
				break;
			case GlobalGameNames.GameNames.Bliss:
				calculateSecretGiftNextLevelRomance();
				break;
			case GlobalGameNames.GameNames.Classic:
				calculateSecretGiftNextLevelClassic();
				break;
			case GlobalGameNames.GameNames.UmbrellaGames:
				switch (SlotsApp.umbrellaGame)
				{
					case UmbrellaGames.GameNames.NoLimits:
						calculateSecretGiftNextLevelNoLimits();
						break;
					case UmbrellaGames.GameNames.DoubleUp:
						calculateSecretGiftNextLevelDoubleUp();
						break;
					case UmbrellaGames.GameNames.ObamaSlots:
						calculateSecretGiftNextLevelObamaSlots();
						break;
					case UmbrellaGames.GameNames.Billionaire:
						calculateSecretGiftNextLevelBillionaire();
						break;
					case UmbrellaGames.GameNames.SuperFree:
						calculateSecretGiftNextLevelSuperFree();
						break;
					case UmbrellaGames.GameNames.MegaDiamond:
						calculateSecretGiftNextLevelMegaDiamond();
						break;
					case UmbrellaGames.GameNames.HotLasVegas:
						calculateSecretGiftNextLevelHotLasVegas();
						break;
					case UmbrellaGames.GameNames.GetRich:
						calculateSecretGiftNextLevelGetRich();
						break;
					case UmbrellaGames.GameNames.Best:
						calculateSecretGiftNextLevelBest();
						break;
					case UmbrellaGames.GameNames.Blaze:
						calculateSecretGiftNextLevelBlaze();
						break;
					case UmbrellaGames.GameNames.EpicJackpot:
						calculateSecretGiftNextLevelEpicJackpot();
						break;
					case UmbrellaGames.GameNames.FortuneSpins:
						calculateSecretGiftNextLevelFortuneSpins();
						break;
					case UmbrellaGames.GameNames.VIPOnly:
						calculateSecretGiftNextLevelVipOnly();
						break;
					case UmbrellaGames.GameNames.Favorites:
						calculateSecretGiftNextLevelFavorites();
						break;
					default:
						calculateSecretGiftNextLevelShakespeare();
						break;
				}
				break;
			default:
				calculateSecretGiftNextLevelShakespeare();
				break;
		}
	}
	
	/// <summary>
	/// Dispatches exactly like CalculateNextCreditBonusLevel, so each variant's schedule step and
	/// amount step stay paired; a variant added to one switch has to be added to the other.
	/// </summary>
	public static void CalculateSecretCreditBonus()
	{
		switch (SlotsApp.game)
		{
			case GlobalGameNames.GameNames.JasonAldean:
				calculateSecretCreditBonusJasonAldean();
				break;
			case GlobalGameNames.GameNames.Bliss:
				calculateSecretCreditBonusRomance();
				break;
			case GlobalGameNames.GameNames.Classic:
				calculateSecretCreditBonusClassic();
				break;
			case GlobalGameNames.GameNames.UmbrellaGames:
				switch (SlotsApp.umbrellaGame)
				{
					case UmbrellaGames.GameNames.NoLimits:
						calculateSecretCreditBonusNoLimits();
						break;
					case UmbrellaGames.GameNames.DoubleUp:
						calculateSecretCreditBonusDoubleUp();
						break;
					case UmbrellaGames.GameNames.ObamaSlots:
						calculateSecretCreditBonusObamaSlots();
						break;
					case UmbrellaGames.GameNames.Billionaire:
						calculateSecretCreditBonusBillionaire();
						break;
					case UmbrellaGames.GameNames.SuperFree:
						calculateSecretCreditBonusSuperFree();
						break;
					case UmbrellaGames.GameNames.MegaDiamond:
						calculateSecretCreditBonusMegaDiamond();
						break;
					case UmbrellaGames.GameNames.HotLasVegas:
						calculateSecretCreditBonusHotLasVegas();
						break;
					case UmbrellaGames.GameNames.GetRich:
						calculateSecretCreditBonusGetRich();
						break;
					case UmbrellaGames.GameNames.Best:
						calculateSecretCreditBonusBest();
						break;
					case UmbrellaGames.GameNames.Blaze:
						calculateSecretCreditBonusBlaze();
						break;
					case UmbrellaGames.GameNames.EpicJackpot:
						calculateSecretCreditBonusEpicJackpot();
						break;
					case UmbrellaGames.GameNames.FortuneSpins:
						calculateSecretCreditBonusFortuneSpins();
						break;
					case UmbrellaGames.GameNames.VIPOnly:
						calculateSecretCreditBonusVipOnly();
						break;
					case UmbrellaGames.GameNames.Favorites:
						calculateSecretCreditBonusFavorites();
						break;
					default:
						calculateSecretCreditBonusShakespeare();
						break;
				}
				break;
			default:
				calculateSecretCreditBonusShakespeare();
				break;
		}
	}

	/// <summary>
	/// Resets the static state for the running game variant and leaves it at level 1, since every
	/// init ends with one call to its own level step. Its default branch is not the one the
	/// secret-bonus dispatch uses, and the fortune-spins sub-game maps to initEconForFastFortune.
	/// </summary>
	public static void initEcon()
	{
		initialized = true;
		switch (SlotsApp.game)
		{
			case GlobalGameNames.GameNames.BibleSlots:
				initEconForBibleSlots();
				break;
			case GlobalGameNames.GameNames.Bliss:
				initEconForSlotsRomance();
				break;
			case GlobalGameNames.GameNames.FairyTaleSlots:
				initEconForFairyTaleSlots();
				break;
			case GlobalGameNames.GameNames.LilWayne:
				initEconForLilWayneSlots();
				break;
			case GlobalGameNames.GameNames.Enchantments:
				initEconForEnchantments();
				break;
			case GlobalGameNames.GameNames.Sexy:
				initEconForSexySlots();
				break;
			case GlobalGameNames.GameNames.ShakespeareSlots:
				initEconForShakespeareSlots();
				break;
			case GlobalGameNames.GameNames.JasonAldean:
				initEconForJasonAldean();
				break;
			case GlobalGameNames.GameNames.Pharaoh:
				initEconForPharaoh();
				break;
			case GlobalGameNames.GameNames.Classic:
				initEconForClassic();
				break;
			case GlobalGameNames.GameNames.UmbrellaGames:
				switch (SlotsApp.umbrellaGame)
				{
					case UmbrellaGames.GameNames.NoLimits:
						initEconForNoLimits();
						break;
					case UmbrellaGames.GameNames.DoubleUp:
						initEconForDoubleUp();
						break;
					case UmbrellaGames.GameNames.Billionaire:
						initEconForBillionaire();
						break;
					case UmbrellaGames.GameNames.SuperFree:
						initEconForSuperFree();
						break;
					case UmbrellaGames.GameNames.MegaDiamond:
						initEconForMegaDiamond();
						break;
					case UmbrellaGames.GameNames.HotLasVegas:
						initEconForHotLasVegas();
						break;
					case UmbrellaGames.GameNames.GetRich:
						initEconForGetRich();
						break;
					case UmbrellaGames.GameNames.Best:
						initEconForBest();
						break;
					case UmbrellaGames.GameNames.Blaze:
						initEconForBlaze();
						break;
					case UmbrellaGames.GameNames.EpicJackpot:
						initEconForEpicJackpot();
						break;
					case UmbrellaGames.GameNames.FortuneSpins:
						initEconForFastFortune();
						break;
					case UmbrellaGames.GameNames.VIPOnly:
						initEconForVipOnly();
						break;
					case UmbrellaGames.GameNames.Favorites:
						initEconForFavorites();
						break;
					case UmbrellaGames.GameNames.ObamaSlots:
						initEconForObamaSlots();
						break;
					default:
						initEconForSlotsHeaven();
						break;
				}
				break;
			default:
				initEconForSlotsHeaven();
				break;
		}
	}
	
	/// <summary>
	/// Moves the state to level lev by replaying level steps. First use, or a lower target,
	/// restarts from init at level 1 and steps up again: going from level 7 to 5 runs init plus
	/// four steps. A lev of 0 or 1 right after init leaves the state at level 1.
	/// </summary>
	public static void setLevel(int lev)
	{
		if (!initialized || lev < currentLevel)
		{
			initEcon();
		}
		// Every case must increment currentLevel, or this loop never ends. The cases mirror
		// initEcon so that each step runs against the state its own init built.
		while (currentLevel < lev)
		{
			switch (SlotsApp.game)
			{
				case GlobalGameNames.GameNames.BibleSlots:
					gainLevelBibleSlots();
					break;
				case GlobalGameNames.GameNames.Bliss:
					gainLevelSlotsRomance();
					break;
				case GlobalGameNames.GameNames.FairyTaleSlots:
					gainLevelFairyTaleSlots();
					break;
				case GlobalGameNames.GameNames.LilWayne:
					gainLevelLilWayneSlots();
					break;
				case GlobalGameNames.GameNames.Enchantments:
					gainLevelEnchantments();
					break;
				case GlobalGameNames.GameNames.Sexy:
					gainLevelSexySlots();
					break;
				case GlobalGameNames.GameNames.ShakespeareSlots:
					gainLevelShakespeareSlots();
					break;
				case GlobalGameNames.GameNames.JasonAldean:
					gainLevelJasonAldean();
					break;
				case GlobalGameNames.GameNames.Pharaoh:
					gainLevelPharaoh();
					break;
				case GlobalGameNames.GameNames.Classic:
					gainLevelClassic();
					break;		
				case GlobalGameNames.GameNames.UmbrellaGames:
					switch (SlotsApp.umbrellaGame)
					{
						case UmbrellaGames.GameNames.NoLimits:
							gainLevelNoLimits();
							break;
						case UmbrellaGames.GameNames.DoubleUp:
							gainLevelDoubleUp();
							break;
						case UmbrellaGames.GameNames.Billionaire:
							gainLevelBillionaire();
							break;
						case UmbrellaGames.GameNames.SuperFree:
							gainLevelSuperFree();
							break;
						case UmbrellaGames.GameNames.MegaDiamond:
							gainLevelMegaDiamond();
							break;
						case UmbrellaGames.GameNames.HotLasVegas:
							gainLevelHotLasVegas();
							break;
						case UmbrellaGames.GameNames.GetRich:
							gainLevelGetRich();
							break;
						case UmbrellaGames.GameNames.Best:
							gainLevelBest();
							break;
						case UmbrellaGames.GameNames.Blaze:
							gainLevelBlaze();
							break;
						case UmbrellaGames.GameNames.EpicJackpot:
							gainLevelEpicJackpot();
							break;
						case UmbrellaGames.GameNames.FortuneSpins:
							gainLevelFortuneSpins();
							break;
						case UmbrellaGames.GameNames.VIPOnly:
							gainLevelVipOnly();
							break;
						case UmbrellaGames.GameNames.Favorites:
							gainLevelFavorites();
							break;
						case UmbrellaGames.GameNames.ObamaSlots:
							gainLevelObamaSlots();
							break;
						default:
							gainLevelSlotsHeaven();
							break;
					}
					break;					
				default:
					gainLevelSlotsHeaven();
					break;
			}
		}
	}

    /// <summary>
    /// Returns 0 below the minimum jackpot bet. Above it, the result is log10(10 × bet / minimum)
    /// rounded to one decimal: a bet equal to the minimum gives 1.0, twice it 1.3, five times 1.7,
    /// ten times 2.0. For high rollers the plain ratio is rounded instead, so five times the
    /// minimum gives 5.0.
    /// </summary>
    public static decimal getJackpotMultiplierForBetLevel(decimal betLevel, bool isHighRoller=false)
    {
        // Need to calc these in the BetArray state if in percentage mode
        bool prevUsePercentBets = usingPercentageBets;

        // Percentage mode is switched off only around the getBet calls, so the minimum always
        // comes from the fixed ladder times the machine price. The flag is restored before the bet
        // is compared.
        usingPercentageBets = false;
        // If the ladder has no entry at minJackpotBetIndex, the second entry is used; on a
        // one-entry ladder getBet clamps that index again.
        if (minJackpotBetIndex >= bets.Count)
        {
            minJackpotBetLevel = getBet(1);
        }
        else
        {
            minJackpotBetLevel = getBet(minJackpotBetIndex);
        }
        // revert back to original state
        usingPercentageBets = prevUsePercentBets;


        if (betLevel < minJackpotBetLevel)
        {
            return 0;
        }
        
        // The decimal ratio goes through double for Math.Log10 and comes back as a decimal rounded
        // to one place; a zero minimum would fail at the division.
        decimal returnvalue = System.Math.Round(System.Convert.ToDecimal(System.Math.Log10(System.Convert.ToDouble((betLevel / minJackpotBetLevel) * 10))), 1);

        if (isHighRoller)
        {
            returnvalue = System.Math.Round(betLevel / minJackpotBetLevel, 1);
        }

        return returnvalue;
    }

	/// <summary>
	/// Overwritten on every getJackpotMultiplierForBetLevel call before it is read.
	/// </summary>
	private static decimal minJackpotBetLevel = 10;
	/// <summary>
	/// Ladder position whose bet is the smallest one that earns a jackpot multiplier; 3 is the
	/// fourth rung.
	/// </summary>
	public static int minJackpotBetIndex = 3;

	/// <summary>
	/// Values and weights are parallel lists, with entry i of each describing the same wedge.
	/// constructMultiplierWheel loads the defaults when they are empty or their lengths differ.
	/// </summary>
	private static List<decimal> multiplierWheelValues = new List<decimal>();
	private static List<int> multiplierWheelWeights = new List<int>();
	/// <summary>
	/// Wheel layout as shown, one value per slot after shuffling. multiplierWheelResultIndex
	/// indexes this list, not the value list.
	/// </summary>
	public static List<decimal> multiplierWheel = new List<decimal>();
	private static RandomSet multiplierWheelRoller = new RandomSet();
	private static bool multiplierWheelConstructed = false;
	public static int multiplierWheelResultIndex = 0;

	/// <summary>
	/// Builds a layout. Each slot gets a value chosen by rolling vals, and the slot is registered
	/// with the roller under that value's weight, so a weight follows its value to whatever slot it
	/// lands in. The roller is cleared first, so no slot or weight carries over from the previous
	/// layout, and the result index is reset to 0.
	/// </summary>
	public static void constructMultiplierWheel()
	{
		if (multiplierWheelValues.Count == 0 || multiplierWheelValues.Count != multiplierWheelWeights.Count)
		{
			initMultiplierWheelDefaultValues();
		}
		
		multiplierWheelRoller.clear();
		multiplierWheelRoller.replacement = true;
		multiplierWheel.Clear();

		// Index range covers every value position, 0 through Count-1.
		RandomSet vals = new RandomSet();	
		vals.addIntRange(0, multiplierWheelValues.Count-1);
		
		for (int i = 0; i < multiplierWheelValues.Count; i++)
		{
			int index = vals.roll();
			multiplierWheel.Add(multiplierWheelValues[index]);
			multiplierWheelRoller.add(i, multiplierWheelWeights[index]);
		}

		multiplierWheelResultIndex = 0;

		multiplierWheelConstructed = true;
	}

	private static void initMultiplierWheelValues(decimal[] vals, int[] weights)
	{
		multiplierWheelValues.Clear();
		multiplierWheelWeights.Clear();

		for(int i = 0; i < vals.Length; i++)
		{
			multiplierWheelValues.Add(vals[i]);
			multiplierWheelWeights.Add(weights[i]);
		}
		
	}

	/// <summary>
	/// The 10x value has weight 10 against 526 for each of the nineteen others, 10004 in total. It
	/// therefore lands on about 0.1% of spins and each other slot on about 5.26%.
	/// </summary>
	private static void initMultiplierWheelDefaultValues()
	{
		decimal[] xVals = { 10, 5.0m, 5.0m, 4.5m, 4.5m, 4.0m, 4.0m, 3.5m, 3.5m, 3.0m, 3.0m, 2.5m, 2.5m, 2.0m, 2.0m, 2.0m, 1.5m, 1.5m, 1.5m, 1.5m };
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526 };
		initMultiplierWheelValues(xVals, xWeights);
	}
	
	/// <summary>
	/// Builds the wheel only on first use. Nothing here clears multiplierWheelConstructed, so later
	/// value changes show up only when constructMultiplierWheel is called again.
	/// </summary>
	public static void spinMultiplierWheel()
	{
		if (!multiplierWheelConstructed)
		{
			constructMultiplierWheel();
		}

		// Stores the slot index the weighted roller lands on; the multiplier itself is
		// multiplierWheel at that index.
		multiplierWheelResultIndex = multiplierWheelRoller.roll();
	}

	/// <summary>
	/// Parallel value and weight lists for the bonus wheel. Entry 0 is the top prize and the last
	/// entry is the value reserved for slot 4.
	/// </summary>
	private static List<decimal> bonusWheelValues = new List<decimal>();
	private static List<int> bonusWheelWeights = new List<int>();
	public static List<decimal> bonusWheel = new List<decimal>();
	private static RandomSet bonusWheelRoller = new RandomSet();
	private static bool bonusWheelConstructed = false;
	public static int bonusWheelResultIndex = 0;
	/// <summary>
	/// Value of the slot last landed on; right after construction this is slot 0. Before any
	/// construction bonusWheel is empty and this indexer throws.
	/// </summary>
	public static decimal bonusWheelResult
	{
		get
		{
			return bonusWheel[bonusWheelResultIndex];
		}
	}

	/// <summary>
	/// Two slots are fixed. Slot 0 always shows the first (top) value with its low weight. Slot 4
	/// shows the top value again when the jackpot wedge has been bought, or the last value
	/// otherwise. All other slots get values rolled from indexes 1 to Count-2, so the last value
	/// can appear only at slot 4.
	/// </summary>
	public static void constructBonusWheel()
	{
		if (bonusWheelValues.Count == 0 || bonusWheelValues.Count != bonusWheelWeights.Count)
		{
			initBonusWheelValuesDefault();
		}

		bonusWheelRoller.clear();
		bonusWheelRoller.replacement = true;
		bonusWheel.Clear();

		// first value is index 0 and goes in the first spot
		bonusWheel.Add(bonusWheelValues[0]);
		bonusWheelRoller.add(0, bonusWheelWeights[0]);

		// If BonusWheelManager has no instance, the wedge counts as not bought.
		bool bonusWheelIndex4Jackpot = (BonusWheelManager.Instance != null && BonusWheelManager.Instance.HasPurchasedJackpotWedge);

		RandomSet vals = new RandomSet();
		// This range leaves out index 0 and the last index, which only the fixed slots use.
		vals.addIntRange(1, bonusWheelValues.Count - 2);
		
		for (int i = 1; i < bonusWheelValues.Count; i++)
		{
			int index;

			// Slot 4 takes the weight of whichever value it shows. With the wedge bought on the
			// default 20-value wheel, two slots of weight 10 sit among 18 of weight 526, total
			// 9488, so a jackpot comes up on about 0.21% of spins instead of 0.1%.
			if (i == 4) 
			{
				index = bonusWheelIndex4Jackpot ? 0 : bonusWheelValues.Count - 1;
			}
			else
			{
				index = vals.roll();
			}

			bonusWheel.Add(bonusWheelValues[index]);
            // The roller registers the slot index, so a spin result identifies a wheel position
            // even where two slots show the same value.
            bonusWheelRoller.add(i, bonusWheelWeights[index]);
		}
		
		bonusWheelResultIndex = 0;

		bonusWheelConstructed = true;
	}		

	/// <summary>
	/// The order of checks matters: a pending forced jackpot wins over the returning-user boost.
	/// Each flag is cleared when used, so it affects one spin only, and the weighted roller decides
	/// only when neither flag is set.
	/// </summary>
	public static void spinBonusWheel()
	{
		if (!bonusWheelConstructed)
		{
			constructBonusWheel();
		}

		// Forced jackpot lands on slot 0, which always holds the top value.
		if (SlotsRNGGod.engagementWheelJackpot)
		{
			SlotsRNGGod.engagementWheelJackpot = false;
			bonusWheelResultIndex = 0;
		}
		else if (SlotsRNGGod.returningUserBonusWheelBoost)
		{
			SlotsRNGGod.returningUserBonusWheelBoost = false;
			// The boost picks the second or third entry of the value list and lands on the first
			// slot showing that value.
			int index = RandomSet.singleInRange(1, 2);
			bonusWheelResultIndex = bonusWheel.IndexOf(bonusWheelValues[index]);
		}
        else
        {
            bonusWheelResultIndex = bonusWheelRoller.roll();
        }
	}

	/// <summary>
	/// Copies both arrays into the parallel lists, indexed by vals, so weights must be at least as
	/// long as vals. It only loads values; the layout changes at the next constructBonusWheel.
	/// </summary>
	private static void initBonusWheelValues(decimal[] vals, int[] weights)
	{	
		bonusWheelValues.Clear();
		bonusWheelWeights.Clear();

		for (int i = 0; i < vals.Length; i++)
		{
			bonusWheelValues.Add(vals[i]);
			bonusWheelWeights.Add(weights[i]);
		}
	}

	/// <summary>
	/// Same odds as the default multiplier wheel: the top value has weight 10 out of 10004, about
	/// 0.1% of spins.
	/// </summary>
	private static void initBonusWheelValuesDefault()
	{
		decimal[] xVals = { 10000000, 750000,  500000,  250000,  250000,  200000,  200000,  200000,  150000,  150000,  150000,  150000,  100000,  100000,  100000,  75000, 75000, 75000, 50000, 50000};
		int[] xWeights = {     10,        526,     526,     526,     526,     526,     526,     526,     526,     526,     526,     526,     526,     526,     526,    526,   526,   526,   526,   526};
		initBonusWheelValues(xVals, xWeights);
	}
}
