/*
 * Supplies the per-variant tuning that the shared economy state runs on. Each variant has an init
 * that resets the level to 0, builds its bet ladder, sets starting grants, loads wheel values and
 * calls its level step once. The level step raises currentLevel by one and rewrites the experience
 * threshold, the level-up credit bonus and any variant perks; most steps end with
 * UpdateSecretGiftLevel, which calls the variant's secret-bonus schedule and amount steps listed
 * after it. Many steps add to the previous threshold, so their numbers hold only when replayed in
 * order from their init, as setLevel does. ReadKnobs pulls level-up bonus parameters from stored
 * JSON.
 */
using UnityEngine;
using System.Collections.Generic;
using pririto;
using pririto.storage;

public partial class Economy {
	/// <summary>
	/// Weight of the ruby ceiling inside the experience threshold for the ruby-based steps; one
	/// init lowers it to 0.05.
	/// </summary>
	private static decimal rubyCurveMult = 6.5m;
	/// <summary>
	/// Multiplies rubyPerSymbol and the ruby ceilings; inits that use rubies set it.
	/// </summary>
	public static decimal rubyEarnMult = 1;
	/// <summary>
	/// Counts secret bonus awards after the starter one. Its parity switches the floor increment
	/// between the smaller and larger amount, and each init that uses it resets it to 0.
	/// </summary>
	private static int bonusOddEven = 0;

	/// <summary>
	/// The levelCreditBonus of 50 set here is overwritten by the level step called at the end.
	/// </summary>
	private static void initEconForSlotsHeaven() {
		currentLevel = 0;
		bets.Clear();
		levelCreditBonus = 50;
		periodicCreditBonus = 400;
		periodicIntervalSeconds = (3600 * 4);
		keyDropRate = 1;
		gainLevelSlotsHeaven();
	}

	/// <summary>
	/// Parallel arrays: entry i of the list is appended when the level reaches entry i of the
	/// unlocks. Two entries unlock at level 1, so the ladder starts as 1, 2, and the last entry,
	/// 100, arrives at level 19.
	/// </summary>
	private static decimal[] betListSlotsHeaven = {1, 2, 3, 5, 10, 15, 20, 30, 50, 75, 100 };
	private static int[] betUnlocksSlotsHeaven = {1, 1, 3, 5, 7, 9, 11, 13, 15, 17, 19};
	
	/// <summary>
	/// Every matching unlock appends, so several entries with the same level all arrive in one
	/// step; incMaxBet reports whether any did. The credit bonus is (level + 2) × 25 capped at 500:
	/// 75 at level 1, and the cap from level 18.
	/// </summary>
	private static void gainLevelSlotsHeaven() {
		currentLevel ++;
		incMaxBet = false;
		for (int i = 0; i < betUnlocksSlotsHeaven.Length; i++) {
			if (currentLevel == betUnlocksSlotsHeaven[i]) {
				bets.Add(betListSlotsHeaven[i]);
				incMaxBet = true;
			}
		}
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift) {
			secretGiftCredits = System.Math.Min((secretGiftCredits + 500), 10000);
		}
		// Threshold taken from the shared table, so it does not depend on the previous step's
		// value.
		xpNeeded = pririto.PririToUtils.ExtendIntegerTable(levelExpNeeded, currentLevel);
		
		levelCreditBonus = System.Math.Min((currentLevel + 2) * 25, 500);
	}

	/// <summary>
	/// No ladder is built here; the level step's unlock table supplies every bet on the first step.
	/// </summary>
	private static void initEconForBibleSlots() {
		currentLevel = 0;
		bets.Clear();
		
		levelCreditBonus = 50;
		periodicCreditBonus = 200;
		periodicIntervalSeconds = (3600 * 4);
		
		gainLevelBibleSlots();
	}

	/// <summary>
	/// Every unlock level is 1, so the ladder is 1, 5, 10, 50, 100 from the first step and never
	/// grows afterwards.
	/// </summary>
	public static decimal[] betListBibleSlots = {1, 5, 10, 50, 100 };
	public static int[] betUnlocksBibleSlots = {1, 1, 1, 1, 1 };
	
	/// <summary>
	/// Same shape as the unlock step above, but the credit bonus cap is 1000, reached at level 38.
	/// </summary>
	private static void gainLevelBibleSlots() {
		currentLevel ++;
		incMaxBet = false;
		for (int i = 0; i < betUnlocksBibleSlots.Length; i++) {
			if (currentLevel == betUnlocksBibleSlots[i]) {
				bets.Add(betListBibleSlots[i]);
				incMaxBet = true;
			}
		}
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift) {
			secretGiftCredits = System.Math.Min((secretGiftCredits + 500), 10000);
		}
		xpNeeded = pririto.PririToUtils.ExtendIntegerTable(levelExpNeeded, currentLevel);

		levelCreditBonus = System.Math.Min((currentLevel + 2) * 25, 1000);
	}

	//Romance, Bliss
	private static void initEconForSlotsRomance() {
		// Level 0 with a fixed ladder; the level step for this variant never touches bets.
		currentLevel = 0;
		bets.Clear();
		
		// 31 fixed entries: the eleven listed, then each new entry is ten times the one four
		// places back, giving 1000, 2000, 3000, 4000, 10000 and onward.
		bets.Add(1.0m);
		bets.Add(2.0m);
		bets.Add(4.0m);
		bets.Add(10.0m);
		bets.Add(20.0m);
		bets.Add(40.0m);
		bets.Add(60.0m);
		bets.Add(100.0m);
		bets.Add(200.0m);
		bets.Add(300.0m);
		bets.Add(400.0m);
		while (bets.Count < 31) {
			bets.Add(bets[bets.Count - 4]  *10);
		}	
		// Forces the next setBetArrayFromMachineLevels call to rebuild.
		lastMachineLevelValue = -1;
		
		initialCredits = 500;
		levelCreditBonus = 50;
		periodicCreditBonus = 0;
		periodicIntervalSeconds = (3600 * 4);
		machineXPThrottle = 0.043m;
		clubIncentiveMultiplier = 2;
		moreGamesAmountPerInstall = 25;
		mustDisplayMaxBetIncrease = false;
		
		// Secret bonus state starts over: no award yet, starter amount due, schedule at 0, so the
		// level-1 step below awards.
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		gainLevelSlotsRomance();
	}

	/// <summary>
	/// Threshold from the shared table and credit bonus (level + 2) × 25 capped at 1000. The
	/// secret-bonus check runs last so it sees the new level.
	/// </summary>
	private static void gainLevelSlotsRomance() {
		currentLevel ++;
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift) {
			secretGiftCredits = System.Math.Min((secretGiftCredits + 500), 10000);
		}

		xpNeeded = pririto.PririToUtils.ExtendIntegerTable(levelExpNeeded, currentLevel);

		levelCreditBonus = System.Math.Min((currentLevel + 2) * 25, 1000);

		UpdateSecretGiftLevel();
	}

	/// <summary>
	/// Every 5 levels below level 10, then every 10. The step is chosen from the level that just
	/// awarded, so awards land on 1, 5, 10, 20, 30 and so on.
	/// </summary>
	private static void calculateSecretGiftNextLevelRomance()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 10;
		}
	}

    /// <summary>
    /// Starter floor 1000, then +500 per award.
    /// </summary>
    private static void calculateSecretCreditBonusRomance()
    {
        if (secretCreditBonusMin == 0)
        {
            // starter bonus
            secretCreditBonusMin = 1000;
        }
        else
        {
            int awardAmount = 500;
            secretCreditBonusMin += awardAmount;
        }
        // Pays the larger of the floor and the saved pool, truncated and capped at 10000: a floor
        // of 1500 with a pool of 2345.6 pays 2345.
        secretCreditBonus = System.Math.Min(System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib())), 10000);
    }

	/// <summary>
	/// The starting minigame value is 1000; the level step rewrites it only on levels divisible by
	/// 10.
	/// </summary>
	private static void initEconForFairyTaleSlots() {
		currentLevel = 0;
		bets.Clear();
		
		
		initialCredits = 1000;
		levelCreditBonus = 75;
		periodicCreditBonus = 200;
		periodicIntervalSeconds = (3600 * 4);
		independentMinigameValue = 1000;
		
		gainLevelFairyTaleSlots();
	}

	/// <summary>
	/// All eleven entries unlock at level 1, so the full ladder exists from the first step.
	/// </summary>
	public static decimal[] betListFairyTaleSlots = {1, 2, 3, 5, 10, 15, 20, 30, 50, 75, 100 };
	public static int[] betUnlocksFairyTaleSlots = {1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	
	private static void gainLevelFairyTaleSlots() {
		currentLevel ++;
		incMaxBet = false;
		for (int i = 0; i < betUnlocksFairyTaleSlots.Length; i++) {
			if (currentLevel == betUnlocksFairyTaleSlots[i]) {
				bets.Add(betListFairyTaleSlots[i]);
				incMaxBet = true;
			}
		}
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift) {
			secretGiftCredits = System.Math.Min((secretGiftCredits + 500), 10000);
		}
		xpNeeded = pririto.PririToUtils.ExtendIntegerTable(levelExpNeeded, currentLevel);

		// Every tenth level sets the minigame value to level × 100, capped at 10000: 1000 at level
		// 10, and the cap from level 100.
		if ((currentLevel % 10) == 0)
		{
			independentMinigameValue = System.Math.Min(currentLevel * 100, 10000);
		}

		// All perk flags are cleared first so that each flag describes only this step.
		incLevelCreditBonus = false;
		incPeriodicBonus = false;
		doubleXP20Spins = false;
		doubleCredits = false;
		bonusGame = false;
		nextPurchase2X = false;
		// Perks repeat on a 30-level cycle starting at level 2. C# keeps the sign in %, so level 1
		// gives -1, which matches no case, and level 1 gets no perk. Each cycle holds 17 credit
		// raises, 3 periodic raises of 15, 3 double-XP grants, 2 double-credit grants, 3 bonus
		// games and 2 special positions.
		switch ((currentLevel - 2) % 30) {
			case 0:
			case 1:
			case 3:
			case 5:
			case 6:
			case 9:
			case 11:
			case 12:
			case 15:
			case 16:
			case 17:
			case 19:
			case 21:
			case 23:
			case 26:
			case 27:
			case 29:
				incLevelCreditBonusFairyTale();
				break;
			case 2:
			case 13:
			case 22:
				incPeriodicBonus = true;
				periodicCreditBonus += 15;
				break;
			case 4:
			case 14:
			case 24:
				initDoubleXP20Spins();
				break;
			case 7:
			case 20:
				initDoubleCredits();
				break;
			case 8:
			case 18:
			case 28:
				bonusGame = true;
				break;
			// Positions 10 and 25 are levels 12 and 27 in the first cycle, which get double XP and
			// a credit raise. The same positions in later cycles (42, 57, 72, ...) set
			// nextPurchase2X instead.
			case 10:
			case 25:
				if (currentLevel == 12) {
					initDoubleXP20Spins();
				} else if (currentLevel == 27) {
					incLevelCreditBonusFairyTale();
				} else {
					nextPurchase2X = true;
				}
				break;
		}

	}

	/// <summary>
	/// Each raise adds 25, capped at 500; from the init's 75, seventeen raises reach the cap.
	/// </summary>
	private static void incLevelCreditBonusFairyTale() {
		incLevelCreditBonus = true;
		levelCreditBonus = System.Math.Min((levelCreditBonus + 25), 500);
	}

	/// <summary>
	/// Sets Game.double_xp_spins to 20 directly, replacing any count still pending.
	/// </summary>
	private static void initDoubleXP20Spins() {
		doubleXP20Spins = true;
		Game.double_xp_spins = 20;
	}

	/// <summary>
	/// Once data is loaded and the balance is above 10000, only the credit-bonus flag is set and
	/// the bonus amount is not raised. Otherwise, including when no data is loaded, double credits
	/// are granted.
	/// </summary>
	private static void initDoubleCredits() {
		if ((SlotsApp.Data != null) && (App.Player.credits > 10000))
		{
			incLevelCreditBonus = true;
		}
		else
		{
			doubleCredits = true;
		}
	}
	

	/// <summary>
	/// Starts with a single 0.25 bet and a ruby multiplier of 2 at rubyMults[0]. baseLevelCredits
	/// and levelCreditAvalanche are running values that the level step adds to.
	/// </summary>
	private static void initEconForSexySlots() {
		currentLevel = 0;
		bets.Clear();
		bets.Add(0.25m);
		rubyMults.Clear();
		rubyMults.Add(2);
		rubySymbolsPerSpinPercent = 30;
		
		initialCredits = 500;
		baseLevelCredits = 75;
		levelCreditAvalanche = 200;
		periodicCreditBonus = 200;
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.999m;
		
		gainLevelSexySlots();
	}
	
	private static void gainLevelSexySlots() {
		currentLevel ++;
		lastMaxRubyPerSymbol = bets[bets.Count - 1] * rubyMults[0] * 30;
		// Even levels raise the top bet. Each later if overrides the earlier one for lower levels:
		// level 2 adds 0.25, level 4 adds 0.5, level 12 adds 2.5, and level 60 or above adds 500.
		incMaxBet = (currentLevel % 2 == 0);
		if (incMaxBet) {
			decimal incBetAmount = 500;
			if (currentLevel < 60) { incBetAmount = 50; }
			if (currentLevel < 24) { incBetAmount = 25; }
			if (currentLevel < 18) { incBetAmount = 15; }
			if (currentLevel < 16) { incBetAmount = 5; }
			if (currentLevel < 14) { incBetAmount = 2.5m; }
			if (currentLevel < 12) { incBetAmount = 0.5m; }
			if (currentLevel < 4) { incBetAmount = 0.25m; }
			bets.Add(bets[bets.Count - 1] + incBetAmount);
		}
		
		// Base experience is level × 10 up to level 10. After that it grows by 100 for each
		// completed ten in (level - 1), capped at 1000 per level: +100 at levels 11 to 20, +200 at
		// 21 to 30.
		if (currentLevel <= 10) {
			baseXpNeeded = currentLevel * 10;
		} else {
			baseXpNeeded += System.Math.Min(100 * ((currentLevel - 1) / 10), 1000);
		}
		// The threshold adds the top bet's ruby ceiling × rubyCurveMult, so raises to the bet or
		// multiplier make the next level costlier. At level 2 with rubyMults[0] at 2: 20 + 0.5 × 2
		// × 30 × 6.5 = 215. Level 1 is fixed at 100.
		xpNeeded = baseXpNeeded + bets[bets.Count - 1] * rubyMults[0] * 30 * rubyCurveMult ;
		if (currentLevel == 1 ) {
			xpNeeded = 100;
		}
		
		// Levels ending in 3 or 7 raise rubyMults[0]; later ifs win for lower levels. That gives
		// +2 at level 3, +4 through 18, +14 through 24, +20 through 28, and up to +300 through 64,
		// then +500.
		incRubyPerSymbol = ((currentLevel % 10 == 3) || (currentLevel % 10 == 7));
		if (incRubyPerSymbol) {
			decimal incMultAmount = 500;
			if (currentLevel <= 64) { incMultAmount = 300; }
			if (currentLevel <= 58) { incMultAmount = 250; }
			if (currentLevel <= 54) { incMultAmount = 150; }
			if (currentLevel <= 48) { incMultAmount = 120; }
			if (currentLevel <= 44) { incMultAmount = 60; }
			if (currentLevel <= 38) { incMultAmount = 40; }
			if (currentLevel <= 34) { incMultAmount = 30; }
			if (currentLevel <= 28) { incMultAmount = 20; }
			if (currentLevel <= 24) { incMultAmount = 14; }
			if (currentLevel <= 18) { incMultAmount = 4; }
			if (currentLevel <= 4) { incMultAmount = 2; }
			rubyMults[0] += incMultAmount;
		}
		
		// Ceiling after this step's bet and multiplier changes; compare with lastMaxRubyPerSymbol.
		maxRubyPerSymbol = bets[bets.Count - 1] * rubyMults[0] * 30;

		// Periodic bonus grows by 25 on levels ending in 5 or 9.
		incPeriodicBonus = ((currentLevel % 10 == 5) || (currentLevel % 10 == 9));
		if (incPeriodicBonus) {
			periodicCreditBonus += 25;
		}
		// Base level credits grow by 25 on levels ending in 2 or 7, capped at 5000. On levels
		// ending in 1 the avalanche grows by 150 and replaces the bonus for that step: 350 at
		// level 1, 500 at level 11.
		incLevelCreditBonus = ((currentLevel % 10 == 2) || (currentLevel % 10 == 7));
		if (incLevelCreditBonus) {
			baseLevelCredits = System.Math.Min(baseLevelCredits + 25, 5000);
		}
		levelCreditBonus = baseLevelCredits;
		incLevelCreditAvalanche = (currentLevel % 10 == 1);
		if (incLevelCreditAvalanche) {
			levelCreditAvalanche += 150;
			levelCreditBonus = levelCreditAvalanche;
		}
	}

	/// <summary>
	/// The ladder starts empty. The level step fills it from machine leveling, and resetting the
	/// last total to -1 makes sure that first step rebuilds.
	/// </summary>
	private static void initEconForLilWayneSlots() {
		currentLevel = 0;
		bets.Clear();
		lastMachineLevelValue = -1;
		
		initialCredits = 500;
		levelCreditBonus = 50;
		periodicCreditBonus = 0;
		periodicIntervalSeconds = (3600 * 4);
		machineXPThrottle = 0.043m;
		moreGamesAmountPerInstall = 25;
		mustDisplayMaxBetIncrease = false;
		
		gainLevelLilWayneSlots();
	}

	/// <summary>
	/// incMaxBet reports whether the machine-level ladder was rebuilt on this step, not whether its
	/// top entry grew.
	/// </summary>
	private static void gainLevelLilWayneSlots() {
		currentLevel ++;
		incMaxBet = setBetArrayFromMachineLevels();
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift) {
			secretGiftCredits = System.Math.Min((secretGiftCredits + 500), 10000);
		}
		xpNeeded = pririto.PririToUtils.ExtendIntegerTable(levelExpNeeded, currentLevel);

		levelCreditBonus = System.Math.Min((currentLevel + 2) * 25, 1000);
	}

	public static bool giveSuperSpin = false;
	public static int superSpinMult = 1;
	/// <summary>
	/// One entry per ten-level machine band; the level step rewrites every entry on each level.
	/// </summary>
	public static int[] enchantmentsReelsModel = {1, 1, 1, 1, 1, 1, 1, 1};
	/// <summary>
	/// Levels at which the step raises the unlock flag, one at the start of each band.
	/// </summary>
	public static int[] enchantmentsUnlockLevels = {1, 11, 21, 31, 41, 51, 61, 71};
	public static bool enchantmentsUnlockMachine = false;

	/// <summary>
	/// Starts with a single bet of 1 and one ruby per spin; the level step grows both only at the
	/// levels it lists.
	/// </summary>
	private static void initEconForEnchantments() {
		currentLevel = 0;
		bets.Clear();
		bets.Add(1);
		rubyPerSpin = 1;
		xpNeeded = 0;
		
		initialCredits = 5000;
		levelCreditBonus = 0;
		periodicCreditBonus = 100;
		periodicIntervalSeconds = (3600 * 4);
		
		gainLevelEnchantments();
	}

	private static void gainLevelEnchantments() {
		currentLevel ++;

		decimal betIncrease = 0;
		// Bet raises happen only at the listed levels and add to the current top. Levels 2 to 5
		// take it from 1 to 5, the five raises of 5 take it to 30, the tens to 100, and levels 57,
		// 62 and 68 bring it to 200.
		switch (currentLevel) {
			case 2: case 3: case 4: case 5:
				betIncrease = 1;
				break;
			case 12: case 17: case 19: case 22: case 23:
				betIncrease = 5;
				break;
			case 27: case 30: case 32: case 37: case 40: case 43: case 47:
				betIncrease = 10;
				break;
			case 57:
				betIncrease = 20;
				break;
			case 62:
				betIncrease = 30;
				break;
			case 68:
				betIncrease = 50;
				break;
		}
		incMaxBet = betIncrease > 0;
		if (incMaxBet) {
			bets.Add(bets[bets.Count - 1] + betIncrease);
		}

		int rubyIncrease = 0;
		// Rubies per spin: +1 at nine listed levels, then +2, +3, three raises of +5 and +20 at
		// level 80, so 1 becomes 50 by level 80.
		switch (currentLevel) {
			case 13: case 25: case 34: case 44: case 50: case 54: case 64: case 69: case 70:
				rubyIncrease = 1;
				break;
			case 72:
				rubyIncrease = 2;
				break;
			case 74:
				rubyIncrease = 3;
				break;
			case 75: case 77: case 79:
				rubyIncrease = 5;
				break;
			case 80:
				rubyIncrease = 20;
				break;
		}
		incRubyPerSpin = rubyIncrease > 0;
		if (incRubyPerSpin) {
			rubyPerSpin += rubyIncrease;
		}

		// The credit bonus is zero except on levels ending in 5. (level / 10 + 1) × 1000 gives
		// 1000 at level 5 up to 5000 at 45, then 7500, 10000 and 15000 at 55, 65 and 75; levels
		// ending in 5 from 85 on match no case and pay 0.
		levelCreditBonus = 0;
		incLevelCreditBonus = (currentLevel % 10 == 5);
		if (incLevelCreditBonus) {
			switch (currentLevel) {
				case 5: case 15: case 25: case 35: case 45:
					levelCreditBonus = (currentLevel / 10 + 1) * 1000;
					break;
				case 55:
					levelCreditBonus = 7500;
					break;
				case 65:
					levelCreditBonus = 10000;
					break;
				case 75:
					levelCreditBonus = 15000;
					break;
			}
		}

		// Super spin on every tenth level with multiplier level / 10, except that level 80 gets 10
		// instead of 8. On other levels the multiplier keeps its last value.
		giveSuperSpin = (currentLevel % 10 == 0);
		if (giveSuperSpin) {
			superSpinMult = currentLevel / 10;
		}
		if (currentLevel == 80) {
			superSpinMult = 10;
		}

		// The threshold grows by the listed increment; unlisted levels add nothing and keep the
		// previous threshold. Levels 1 to 5 each add 50, so starting from 0 it reads 250 at level
		// 5.
		decimal xpIncrease = 0;
		switch (currentLevel) {
			case 1: case 2: case 3: case 4: case 5: case 7:
				xpIncrease = 50;
				break;
			case 6: case 10: case 11:
				xpIncrease = 100;
				break;
			case 9: case 12:
				xpIncrease = 200;
				break;
			case 13: case 15:
				xpIncrease = 500;
				break;
			case 17: case 19: case 20: case 22: case 23: case 24:
				xpIncrease = 1000;
				break;
			case 25: case 26:
				xpIncrease = 2000;
				break;
			case 27:
				xpIncrease = 3000;
				break;
			case 29: case 30: case 33: case 40: case 42: case 48: case 52:
				xpIncrease = 5000;
				break;
			case 32: case 34: case 37: case 38: case 41: case 43: case 47: case 49: case 53: case 54: case 57: case 58:
				xpIncrease = 10000;
				break;
			case 64: case 67: case 68: case 69:
				xpIncrease = 25000;
				break;
			case 59:
				xpIncrease = 30000;
				break;
			case 62: case 70: case 72: case 73: case 75:
				xpIncrease = 50000;
				break;
			case 74:
				xpIncrease = 100000;
				break;
			case 76:
				xpIncrease = 150000;
				break;
			case 77: case 78:
				xpIncrease = 300000;
				break;
			case 79:
				xpIncrease = 1000000;
				break;
			case 80:
				xpIncrease = 2500000;
				break;
		}
		xpNeeded += xpIncrease;

		// Within its own band, each machine's mode falls from 2 on levels ending in 1 to 3, to 1
		// on 4 to 6, to 0 on 7 to 9. Outside its band, and on levels ending in 0, it is 1. At
		// level 17 the second entry is 2 - 6 / 3 = 0.
		for (int i = 0; i < enchantmentsReelsModel.Length; i++) {
			if (currentLevel - 1 < i * 10 || currentLevel >= (i + 1) * 10) {
				enchantmentsReelsModel[i] = 1;
			} else {
				enchantmentsReelsModel[i] = 2 - (currentLevel % 10 - 1) / 3;
			}
		}

		// Cleared first, so the flag is true only on the exact unlock level.
		enchantmentsUnlockMachine = false;
		foreach (int unlockLevel in enchantmentsUnlockLevels) {
			if (currentLevel == unlockLevel) {
				enchantmentsUnlockMachine = true;
			}
		}
	}

	public static int obamaEcon200MScaleVersion = 101;
	private static void initEconForObamaSlots()
	{
		currentLevel = 0;
		bets.Clear();
		
		// Eleven listed entries, then each new entry is ten times the one four places back (25 M,
		// 50 M, 75 M, 100 M, 250 M, ...) until the top reaches 100 000 000 000, which gives 27
		// entries.
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(1000000);
		bets.Add(1500000);
		bets.Add(2500000);
		bets.Add(5000000);
		bets.Add(7500000);
		bets.Add(10000000);
		
		while (bets[bets.Count - 1] < 100000000000)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 100000000;
		initialKeys = obamaEcon200MScaleVersion;
		levelCreditBonus = 0;
		initBonusWheelValuesObamaSlots();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		// The threshold starts at 0 because the level step adds to it. The secret-bonus state also
		// restarts, so the level-1 step awards.
		xpNeeded = 0;
		secretGiftCredits = 5000000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 100000;
		moreGamesAmountPerInstall = 1000000;
		level5GiftAmount = 10000000;
		gainLevelObamaSlots();
	}

	/// <summary>
	/// Throttle by level: 0.117 below 5, 0.087 below 10, 0.0378 after. The later ifs override the
	/// earlier ones for low levels.
	/// </summary>
	private static void gainLevelObamaSlots()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		// Adds per level: 20 M at levels 1 and 2, 40 M at 3, 80 M at 4, then 100 M through 22, so
		// 160 M at level 4 and 260 M at level 5.
		if (currentLevel <= 2)
		{
			xpNeeded = xpNeeded + 20000000;
		}
		else if (currentLevel <= 3)
		{
			xpNeeded = xpNeeded + 40000000;
		}
		else if (currentLevel <= 4)
		{
			xpNeeded = xpNeeded + 80000000;
		}
		else if (currentLevel <= 22)
		{
			xpNeeded = xpNeeded + 100000000;
		}
		else if (currentLevel <= 33)
		{
			xpNeeded = xpNeeded + 200000000;
		}
		else if (currentLevel <= 49)
		{
			xpNeeded = xpNeeded + 350000000;
		}
		else if (currentLevel <= 74)
		{
			xpNeeded = xpNeeded + 500000000;
		}
		else if (currentLevel <= 99)
		{
			xpNeeded = xpNeeded + 750000000;
		}
		else
		{
			xpNeeded = xpNeeded + 1000000000;
		}

		// (level + 3) million, capped at 100 million from level 97; 4 million at level 1.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 1000000m, 100000000m);

		UpdateSecretGiftLevel();
	}

	private static void initBonusWheelValuesObamaSlots()
	{
		// Top value 1 000 000 000 with weight 10, about 0.1% of spins; the last value, 5 000 000,
		// is the one reserved for slot 4.
		decimal[] xVals = { 1000000000, 75000000,  50000000,  25000000,  25000000,  20000000,  20000000,  20000000,  15000000,  15000000,  15000000,  15000000,  10000000,  10000000,  10000000,  7500000, 7500000, 7500000, 5000000, 5000000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	/// <summary>
	/// The step grows with the level that just awarded: 5 below 10, then 7, 8, 9, 16, 36 and 67.
	/// Awards land on 1, 5, 10, 17, 24, 31, 38, 45, 53 and onward.
	/// </summary>
	private static void calculateSecretGiftNextLevelObamaSlots()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	/// <summary>
	/// Starter floor 100 M, then increments alternate 25 M and 50 M, starting with 25 M: floors of
	/// 125 M, 175 M, 200 M, 250 M. A larger saved pool raises the payout above the floor, and there
	/// is no cap.
	/// </summary>
	private static void calculateSecretCreditBonusObamaSlots()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 100000000;
		}
		else
		{
			int awardAmount = 50000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 25000000;
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	/// <summary>
	/// All 32 entries unlock at level 1, so the whole ladder exists from the first step. The two
	/// arrays must stay the same length.
	/// </summary>
	public static decimal[] betListShakespeareSlots = {150, 250, 500, 1000, 2500, 5000, 10000, 15000, 25000, 50000, 75000, 100000, 250000, 500000, 750000, 1000000, 2500000, 5000000, 7500000, 10000000, 25000000, 50000000, 75000000, 100000000, 250000000, 500000000, 750000000, 1000000000, 2500000000, 5000000000, 7500000000, 10000000000 };
	public static int[] betUnlocksShakespeareSlots = {1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1};	
	
	/// <summary>
	/// level5GiftAmount is set after the first level step runs; that step does not read it.
	/// </summary>
	private static void initEconForShakespeareSlots() {
		currentLevel = 0;
		bets.Clear();
		
		initialCredits = 1000000;
		levelCreditBonus = 50000;
		periodicCreditBonus = 200000;
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.117m;
		xpNeeded = 0;

		pinterestAward = 200000;
		clubIncentiveMultiplier = 1000;
		moreGamesAmountPerInstall = 9950;
		secretCreditBonusMin = 0;
		bonusOddEven = 0;
		
		nextSecretCreditBonusLevel = 0;
		
		gainLevelShakespeareSlots();
		level5GiftAmount = 1000000;
	}
	
	/// <summary>
	/// Each level adds to the threshold: 200 k at levels 1 and 2, 400 k at 3, 800 k at 4, then 1 M
	/// per level up to 22. That gives 1.6 M at level 4 and 2.6 M at level 5.
	/// </summary>
	private static void gainLevelShakespeareSlots() {
		currentLevel ++;
		incMaxBet = false;
		for (int i = 0; i < betUnlocksShakespeareSlots.Length; i++) {
			if (currentLevel == betUnlocksShakespeareSlots[i]) {
				bets.Add(betListShakespeareSlots[i]);
				incMaxBet = true;
			}
		}
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift) {
			secretGiftCredits = System.Math.Min((currentLevel + 15) * 50000, 5000000);
		}
		if (currentLevel < 3) {
			xpNeeded = xpNeeded + 200000;	
		} else if (currentLevel < 4) {
			xpNeeded = xpNeeded + 400000;	
		} else if (currentLevel < 5) {
			xpNeeded = xpNeeded + 800000;	
		} else if (currentLevel < 23) {
			xpNeeded = xpNeeded + 1000000;	
		} else if (currentLevel < 34) {
			xpNeeded = xpNeeded + 2000000;	
		} else if (currentLevel < 50) {
			xpNeeded = xpNeeded + 3500000;	
		} else if (currentLevel < 75) {
			xpNeeded = xpNeeded + 5000000;	
		} else if (currentLevel < 100) {
			xpNeeded = xpNeeded + 7500000;	
		} else {
			xpNeeded = xpNeeded + 10000000;	
		}

		// Same throttle bands as the other steps, written as <= ranges.
		if (currentLevel <= 4)
		{
			xpThrottle = 0.117m;
		}
		else if (currentLevel <= 9)
		{
			xpThrottle = 0.087m;
		}
		else
		{
			xpThrottle = 0.0378m;
		}

		// (level + 3) × 10000, capped at 1 000 000: 40000 at level 1, and the cap from level 97.
		// This replaces the init's 50000.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 10000, 1000000);
		
		UpdateSecretGiftLevel();
	}

	/// <summary>
	/// Same shape as the other schedules, but steps of 9 and 10 apply between levels 5 and 24.
	/// Awards land on 1, 5, 14, 24, 31, 38, 45, 53 and onward.
	/// </summary>
	private static void calculateSecretGiftNextLevelShakespeare()
	{
		if (currentLevel < 5)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 14)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 24)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 10;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}
	
	/// <summary>
	/// Increments are 250 k, except at even award counts from 2 on, which give 500 k. Floors run 1
	/// M, 1.25 M, 1.5 M, 2 M, 2.25 M, 2.75 M.
	/// </summary>
	private static void calculateSecretCreditBonusShakespeare()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 1000000;
		}
		else
		{
			int awardAmount = 250000;
			if (bonusOddEven % 2 == 0 && bonusOddEven >= 2)
			{
				// add bonus every even step PAST the minimum step of 2
				awardAmount = 500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	public static int favoritesEcon150ScaleVersion = 101;
	public static int favoritesEcon10ScaleVersion = 102;
	private static void initEconForFavorites()
	{
		currentLevel = 0;
		bets.Clear();
		
		// Eleven listed entries extended to 31 by the ten-times-four-back rule: 2.5 M, 5 M, 7.5 M,
		// 10 M, 25 M follow 1 M.
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 50000;
		initBonusWheelValuesFavorites();
		periodicCreditBonus = 0;
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 1000000;
		initialKeys = favoritesEcon10ScaleVersion;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		// The grant values assigned after this call are set once the first step has run; the step
		// reads none of them.
		gainLevelFavorites();
		pinterestAward = 200000;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 1000000;
		gameOfTheWeekBonusMultiplier = 0.2m;
		SlotsRNGGod.maxFTUXDropoffLevel = 0;
	}
	
	/// <summary>
	/// Threshold 2 M at level 1, doubled through level 4 to 16 M, then +10 M per level through 22
	/// (26 M at level 5); later bands add more per level.
	/// </summary>
	private static void gainLevelFavorites()
	{
		currentLevel ++;

		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel == 1)
		{
			xpNeeded = 2000000;
		} 
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded * 2;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		// (level + 3) × 100000, capped at 10 M, which is reached at level 97.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);

		UpdateSecretGiftLevel();
	}

	/// <summary>
	/// Runs one step of a curve a tenth the size of the level step's (200 k at level 1, doubling to
	/// 1.6 M at level 4, then +1 M per level through 22) on the shared xpNeeded field and returns
	/// it. It reads and overwrites xpNeeded, so calls for levels 1, 2, 3 in order return 200 k, 400
	/// k, 800 k, and each call also changes the threshold everything else reads.
	/// </summary>
	public static decimal CalculateExtendedXPNeededFavorites(int level)
	{
		if (level == 1)
		{
			xpNeeded = 200000;
		} 
		else if (level < 5)
		{
			xpNeeded = xpNeeded * 2;	
		}
		else if (level < 23)
		{
			xpNeeded = xpNeeded + 1000000;	
		}
		else if (level < 34)
		{
			xpNeeded = xpNeeded + 2000000;	
		}
		else if (level < 50)
		{
			xpNeeded = xpNeeded + 3500000;	
		}
		else if (level < 75)
		{
			xpNeeded = xpNeeded + 5000000;	
		}
		else if (level < 100)
		{
			xpNeeded = xpNeeded + 7500000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 10000000;	
		}

		return xpNeeded;
	}

	/// <summary>
	/// Same step table as the other schedules: awards on 1, 5, 10, 17, 24 and onward.
	/// </summary>
	private static void calculateSecretGiftNextLevelFavorites()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	
	/// <summary>
	/// Starter floor 10 M, then increments alternate 2.5 M and 5 M: 12.5 M, 17.5 M, 20 M, 25 M.
	/// </summary>
	private static void calculateSecretCreditBonusFavorites()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if ((bonusOddEven % 2) == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}

        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	private static void initBonusWheelValuesFavorites()
	{
		// Top value 100 M at weight 10 of 10004; the last value, 500 000, is reserved for slot 4.
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	public static int bestEcon20ScaleVersion = 101;
	private static void initEconForBest()
	{
		currentLevel = 0;
		bets.Clear();
		
		// Eleven listed entries extended to 35: 250 000, 500 000, 750 000, 1 M, 2.5 M follow 100
		// 000.
		bets.Add(250);
		bets.Add(500);
		bets.Add(1000);		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);
		bets.Add(15000);
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(75000);
		bets.Add(100000);
		
		while (bets.Count < 35)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 25000;
		initBonusWheelValuesBest();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		initialKeys = bestEcon20ScaleVersion;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		gainLevelBest();
	}
	
	/// <summary>
	/// Threshold step with one-off increments at levels 5, 10, 25, 50 and 75, then per-band
	/// increments; the credit bonus and the secret bonus follow the same pattern as the other
	/// steps.
	/// </summary>
	private static void gainLevelBest()
	{
		currentLevel ++;
		giveSecretGift = HasSecretBonusAtLevel(currentLevel);
		if (giveSecretGift)
		{
			secretGiftCredits = System.Math.Min((currentLevel + 15) * 25000, 3500000);
		}

		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		// The equality checks come before the range checks, so levels 5, 10, 25, 50 and 75 take
		// their one-off increment instead of their band's. From 200 k doubling to 1.6 M at level
		// 4, level 5 reaches 3.12 M, levels 6 to 9 add 1.2 M each to reach 7.92 M, and level 10
		// reaches 10.64 M.
		if (currentLevel == 1)
		{
			xpNeeded = 200000;
		} 
		else if (currentLevel == 5)
		{
			xpNeeded = xpNeeded + 1520000;	
		}
		else if (currentLevel == 10)
		{
			xpNeeded = xpNeeded + 2720000;	
		}
		else if (currentLevel == 25)
		{
			xpNeeded = xpNeeded + 7920000;	
		}
		else if (currentLevel == 50)
		{
			xpNeeded = xpNeeded + 28520000;	
		}
		else if (currentLevel == 75)
		{
			xpNeeded = xpNeeded + 59520000;	
		}		
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded * 2;	
		}
		else if (currentLevel < 10)
		{
			xpNeeded = xpNeeded + 1200000;	
		} 
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 1400000;	
		}
		else if (currentLevel < 25)
		{
			xpNeeded = xpNeeded + 2800000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 3200000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 5600000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 9000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 15000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		
		// (level + 3) × 100000, capped at 10 M from level 97.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);
		
		UpdateSecretGiftLevel();
	}
	
	private static void calculateSecretGiftNextLevelBest()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}
	
	/// <summary>
	/// Starter floor 10 M, then alternating 2.5 M and 5 M increments; the saved pool can raise the
	/// payout.
	/// </summary>
	private static void calculateSecretCreditBonusBest()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	private static void initBonusWheelValuesBest()
	{
		// Same wheel values as the other 100 M-top wheels: top value at weight 10, and 500 000
		// reserved for slot 4.
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	/// <summary>
	/// Starts a ladder of one 500 bet with ruby multiplier 1 and resets the idol counters the level
	/// step builds on. This init builds the bonus wheel immediately, while most others only load
	/// values.
	/// </summary>
	private static void initEconForPharaoh() {
		currentLevel = 0;
		bets.Clear();
		bets.Add(500);
		rubyMults.Clear();
		rubyMults.Add(1);
		
		rubySymbolsPerSpinPercent = 30;
		// These replace the class values of 6.5 and 1 for the ruby terms of the threshold and the
		// ceilings. Being static, they stay set until another init assigns them.
		rubyCurveMult = 0.05m;
		rubyEarnMult = 0.01m;
		
		xpThrottle = 0.9999m;
		
		initialCredits = 2000000;
		baseLevelCredits = 600000;
		
		periodicCreditBonus = 0;
		periodicIntervalSeconds = (3600 * 4);
		
		// The ruby multiplier and its lagged copy both start at 1, and the countdown at 0.
		idolRubyMult = idolRubyMult5LevsAgo = 1;
		idolBonusMult = 1;
		idolPurchaseBonus = 0;
		idolLevsToIncOldRubyMult = 0;
		
		gainLevelPharaoh();
		
		clubIncentiveMultiplier = 2000;
		moreGamesAmountPerInstall = 20000;
		initBonusWheelValuesPharaoh();
		SlotsRNGGod.maxFTUXLevel = 0;
		SlotsRNGGod.maxFTUXDropoffLevel = 0;
	}

	public static bool idolIncRubyMult = false;
	public static bool idolDecBonusTimer = false;
	public static bool idolIncBonusMult = false;
	public static bool idolIncPurchaseBonus = false;
	/// <summary>
	/// Copy of idolRubyMult that trails it by five levels. The threshold uses this copy, so a ruby
	/// multiplier raise makes levels costlier only five levels later.
	/// </summary>
	private static int idolRubyMult5LevsAgo = 1;
	/// <summary>
	/// Countdown to the lagged copy's catch-up; it is set to 5 on each raise.
	/// </summary>
	private static int idolLevsToIncOldRubyMult = 0;
	public static int idolRubyMult = 1;
	public static decimal idolBonusMult = 1;
	public static decimal idolPurchaseBonus = 0;
	/// <summary>
	/// Rubies granted on every tenth level, half the threshold; zero on other levels.
	/// </summary>
	public static decimal levelRubyBonus = 0;
	
	/// <summary>
	/// Per level, this step counts down the idol lag and applies any idol perk on levels divisible
	/// by 10. It then grows the ladder and ruby multipliers on most levels, grants credits on the
	/// rest, and derives the threshold from the new top bet.
	/// </summary>
	private static void gainLevelPharaoh() {
		currentLevel ++;
		decimal rubyMultStep = 1;
		
		lastMaxRubyPerSymbol = bets[bets.Count - 1] * rubyMults[rubyMults.Count - 1] * idolRubyMult * 25 * rubyEarnMult;
		
		// The countdown runs every level, and only a value of exactly 0 bumps the lagged
		// multiplier. After a raise at level 10 sets it to 5, levels 11 to 15 count 4, 3, 2, 1, 0,
		// so the bump lands at level 15. From the init's 0 the first decrement gives -1, so
		// nothing is bumped before the first raise.
		if ((idolLevsToIncOldRubyMult = --idolLevsToIncOldRubyMult) == 0) {
			idolRubyMult5LevsAgo ++;
		}
		// All four idol flags are cleared each level, so only this step's perk is reported.
		bool isIdolLev = false;
		idolIncPurchaseBonus = isIdolLev;
		idolIncBonusMult = isIdolLev;
		idolDecBonusTimer = isIdolLev;
		idolIncRubyMult = isIdolLev;
		// Every tenth level is an idol level. The listed levels give the timer, bonus-multiplier
		// or purchase perk, and every other tenth level raises the ruby multiplier instead.
		if (currentLevel % 10 == 0) {
			switch (currentLevel) {
				case 30: case 150: case 300: case 450: case 600: case 750: case 900:
					idolDecBonusTimer = true;
					break;
				case 70: case 200: case 350: case 500: case 650: case 800: case 950:
					idolIncBonusMult = true;
					break;
				case 100: case 250: case 400: case 550: case 700: case 850: case 1000:
					idolIncPurchaseBonus = true;
					break;
			}
			idolIncRubyMult = !(idolDecBonusTimer || idolIncBonusMult || idolIncPurchaseBonus);
		}
		if (idolIncRubyMult) {
			idolRubyMult ++;
			idolLevsToIncOldRubyMult = 5;
		}
		// The interval shrinks in uneven steps from the init's 14400: 12600 at level 30, then
		// 12000, 11400, 10200, 9600, 9300 and 9000 at levels 150, 300, 450, 600, 750 and 900.
		if (idolDecBonusTimer) {
			if (periodicIntervalSeconds > 12600) {
				periodicIntervalSeconds -= 1800;
			} else if (periodicIntervalSeconds > 11400) {
				periodicIntervalSeconds -= 600;
			} else if (periodicIntervalSeconds > 10200) {
				periodicIntervalSeconds -= 1200;
			} else if (periodicIntervalSeconds > 9600) {
				periodicIntervalSeconds -= 600;
			} else {
				periodicIntervalSeconds -= 300;
			}
		}
		// +0.5 while below 4, then +1: 1.5 at level 70 rising to 4 at level 800, and 5 at level
		// 950.
		if (idolIncBonusMult) {
			if (idolBonusMult < 4) {
				idolBonusMult += 0.5m;
			} else {
				idolBonusMult ++;
			}
		}
		// The first raise sets 0.1 and later ones add 0.05: 0.1 at level 100, 0.15 at level 250.
		if (idolIncPurchaseBonus) {
			if (idolPurchaseBonus < 0.1m) {
				idolPurchaseBonus = 0.1m;
			} else {
				idolPurchaseBonus += 0.05m;
			}
		}
		
		// Twelve-level cycle starting at level 2. Eight positions raise the max bet; the other
		// four (levels 5, 8, 10, 12, then 17, 20, 22, 24, ...) give credits instead.
		switch ((currentLevel - 2) % 12) {
			case 0: case 1: case 2: case 4: case 5: case 7: case 9: case 11:
				incMaxBet = true;
				break;
			case 3: case 6: case 8: case 10:
				incMaxBet = false;
				break;
		}
		// The ruby multiplier rises on the same levels as the bet: by 0.5 while the ladder has
		// fewer than 18 entries (1 when it has exactly 3), and by 1 after that. It is appended
		// before the bet, so the length tested is the length before this raise.
		incRubyPerSymbol = incMaxBet;
		if (incRubyPerSymbol) {
			rubyMultStep = 1;
			if (bets.Count < 18) {
				rubyMultStep = 0.5m;
			}
			if (bets.Count == 3) {
				rubyMultStep = 1;
			}
			rubyMults.Add(rubyMults[rubyMults.Count - 1] + rubyMultStep);
			// The next bet depends on the ladder length: fixed 600, 750, 1000, 1500, 2500 and
			// 5000, then +5000 up to 25000, then 35000, +15000 up to 80000, +20000 up to 200000,
			// and +50000, +100000, +250000, +500000 and +1000000 in later length bands.
			if (bets.Count == 1) {
				bets.Add(600);
			}
			else if (bets.Count == 2) {
				bets.Add(750);
			}
			else if (bets.Count == 3) {
				bets.Add(1000);
			}
			else if (bets.Count == 4) {
				bets.Add(1500);
			}
			else if (bets.Count == 5) {
				bets.Add(2500);
			}
			else if (bets.Count == 6) {
				bets.Add(5000);
			}
			else if (bets.Count < 11) {
				bets.Add(bets[bets.Count - 1] + 5000);
			}
			else if (bets.Count == 11) {
				bets.Add(35000);
			}
			else if (bets.Count < 15) {
				bets.Add(bets[bets.Count - 1] + 15000);
			}
			else if (bets.Count < 21)
			{
				bets.Add(bets[bets.Count-1] + 20000);
			}
			else if (bets.Count < 37)
			{
				bets.Add(bets[bets.Count-1] + 50000);
			}
			else if (bets.Count < 52)
			{
				bets.Add(bets[bets.Count-1] + 100000);
			}
			else if (bets.Count < 242) 
			{
				bets.Add(bets[bets.Count -1 ] + 250000);
			}
			else if (bets.Count < 292)
			{
				bets.Add(bets[bets.Count - 1] + 500000);
			}
			else
			{
				bets.Add(bets[bets.Count - 1] + 1000000);
			}
		}
		// Ceiling after this step, using the current idol multiplier and 25 symbols. The threshold
		// below uses the lagged copy instead.
		maxRubyPerSymbol = bets[bets.Count - 1] * rubyMults[rubyMults.Count-1] * idolRubyMult * 25 * rubyEarnMult;
		
		// Credits are paid only on levels without a bet raise. The base grows by 200 000 from the
		// init's 600 000, capped at 20 M, so the first grant pays 800 000.
		levelCreditBonus = 0;
		incLevelCreditBonus = !incMaxBet;
		if (incLevelCreditBonus) {
			baseLevelCredits = System.Math.Min(baseLevelCredits + 200000, 20000000);
			levelCreditBonus = baseLevelCredits;
		}
		
		// Base of 1000 per level beyond the second, plus the top bet's ruby ceiling computed with
		// the lagged idol multiplier and the curve multiplier. Levels 1 and 2 are fixed at 1500
		// and 2500.
		baseXpNeeded = System.Math.Max(currentLevel - 2, 0) * 1000;
		
		xpNeeded = baseXpNeeded + bets[bets.Count - 1] * rubyMults[rubyMults.Count - 1]  * idolRubyMult5LevsAgo * 25 * rubyCurveMult ;
		if (currentLevel == 1 ) {
			xpNeeded = 1500;
		}
		if (currentLevel == 2 ) {
			xpNeeded = 2500;
		}

		// Every tenth level also grants half the threshold in rubies, truncated to a whole number.
		if ((currentLevel % 10) == 0)
		{
			levelRubyBonus = System.Math.Truncate((0.5m * xpNeeded));
		}
		else
		{
			levelRubyBonus = 0;
		}
	}
	
	/// <summary>
	/// Fills the wheel lists directly and builds the layout at once, so this wheel exists before
	/// its first spin. The top value, 10 M, has weight 10 of 10004.
	/// </summary>
	private static void initBonusWheelValuesPharaoh()
	{
		bonusWheelValues.Clear();
		bonusWheelWeights.Clear();
		
		decimal[] xVals = { 10000000, 1500000,  1000000,  500000,  500000,  400000,  400000,  400000,  300000,  300000,  300000,  300000,  200000,  200000,  200000,  150000, 150000, 150000, 100000, 100000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		
		for(int i = 0; i < xVals.Length; i++)
		{
			bonusWheelValues.Add(xVals[i]);
			bonusWheelWeights.Add(xWeights[i]);
		}
		
		constructBonusWheel();
	}

	public static int noLimitsEcon5ScaleVersion = 101;
	private static void initEconForNoLimits() {
		currentLevel = 0;
		bets.Clear();
		
		// Eleven listed entries extended to 31 by the ten-times-four-back rule.
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		periodicCreditBonus = 0;
		initialCredits = 10000000;
		levelCreditBonus = 80000;
		initBonusWheelValuesNoLimits();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		initialKeys = noLimitsEcon5ScaleVersion;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		gainLevelNoLimits();
	}

	/// <summary>
	/// Threshold 2 M at level 1, doubled to 16 M by level 4, then +10 M per level through 22 (26 M
	/// at level 5). The &lt;= bands make level 22 still add 10 M.
	/// </summary>
	private static void gainLevelNoLimits()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel == 1)
		{
			xpNeeded = 2000000;
		}
		else if (currentLevel <= 4)
		{
			xpNeeded = xpNeeded * 2;	
		}
		else if (currentLevel <= 22)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel <= 33)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel <= 49)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel <= 74)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel <= 99)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		// (level + 3) × 100000, capped at 10 M from level 97; 400 000 at level 1, which replaces
		// the init's 80000.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);

		UpdateSecretGiftLevel();
	}

	private static void initBonusWheelValuesNoLimits()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	/// <summary>
	/// Awards land on 1, 5, 10, 17, 24 and onward; the step is chosen from the level that just
	/// awarded.
	/// </summary>
	private static void calculateSecretGiftNextLevelNoLimits()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	/// <summary>
	/// Starter floor 10 M, then 2.5 M and 5 M alternately, starting with 2.5 M.
	/// </summary>
	private static void calculateSecretCreditBonusNoLimits()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	/// <summary>
	/// Eleven listed entries extended to 31; the threshold starts at 0 for the adding level step.
	/// </summary>
	private static void initEconForDoubleUp()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 80000;
		initBonusWheelValuesDoubleUp();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 10000000;
		gainLevelDoubleUp();
	}
	
	/// <summary>
	/// Adds onto the init's 0: 2 M at level 1, 4 M at 2, 8 M at 3, 16 M at 4 and 26 M at 5. This
	/// reaches the same curve as a step that doubles from 2 M.
	/// </summary>
	private static void gainLevelDoubleUp()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel <= 2)
		{
			xpNeeded = xpNeeded + 2000000;	
		}
		else if (currentLevel <= 3)
		{
			xpNeeded = xpNeeded + 4000000;	
		}
		else if (currentLevel <= 4)
		{
			xpNeeded = xpNeeded + 8000000;	
		}
		else if (currentLevel <= 22)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel <= 33)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel <= 49)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel <= 74)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel <= 99)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		// (level + 3) × 100000, capped at 10 M from level 97.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);

		UpdateSecretGiftLevel();
	}

	private static void initBonusWheelValuesDoubleUp()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelDoubleUp()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusDoubleUp()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	/// <summary>
	/// Eleven listed entries from 250 extended to 33, with 250 000, 500 000, 750 000 and 1 M
	/// following 100 000.
	/// </summary>
	private static void initEconForGeneric4M99()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(250);
		bets.Add(500);
		bets.Add(1000);		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);
		bets.Add(15000);
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(75000);
		bets.Add(100000);
		
		// Each new entry is ten times the one four places back, until there are 33 entries.
		while (bets.Count < 33)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 2400000;
		levelCreditBonus = 80000;
		initBonusWheelValuesGeneric4M99();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 2000;
		moreGamesAmountPerInstall = 5000;
		level5GiftAmount = 2750000;
		gainLevelGeneric4M99();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 400 k outright; level 3 adds 800 k (1.2 M), level 4 adds 1.6 M (2.8 M),
	/// and level 5 adds 2 M (4.8 M).
	/// </summary>
	private static void gainLevelGeneric4M99()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 400000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 800000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 1600000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 2000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 4000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 7000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 15000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		
		// (level + 3) × 20000, capped at 2.5 M, which is reached at level 122.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 20000, 2500000);

		UpdateSecretGiftLevel();
	}	

	private static void initBonusWheelValuesGeneric4M99()
	{
		// Top value 10 M at weight 10 of 10004; the last value, 200 000, is reserved for slot 4.
		decimal[] xVals = { 10000000, 1500000, 1250000, 1000000, 750000, 500000, 450000, 400000, 350000, 300000, 300000, 250000, 250000, 250000, 250000, 250000, 200000, 200000, 200000, 200000 };
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526 };
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelGeneric4M99()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	/// <summary>
	/// Starter floor 1.5 M, then 500 k and 1 M alternately: 2 M, 3 M, 3.5 M, 4.5 M.
	/// </summary>
	private static void calculateSecretCreditBonusGeneric4M99()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 1500000;
		}
		else
		{
			int awardAmount = 1000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	/// <summary>
	/// Eleven listed entries from 25 000 extended to 31, with 25 M, 50 M, 75 M and 100 M following
	/// 10 M.
	/// </summary>
	private static void initEconForBillionaire()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);		
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(1000000);
		bets.Add(1500000);
		bets.Add(2500000);
		bets.Add(5000000);
		bets.Add(7500000);
		bets.Add(10000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 100000000;
		levelCreditBonus = 400000;
		initBonusWheelValuesBillionaire();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		initialKeys = billionaireEcon100ScaleVersion;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 100000;
		moreGamesAmountPerInstall = 1000000;
		level5GiftAmount = 2750000;
		gainLevelBillionaire();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 20 M outright rather than adding, so levels 1 to 5 give 20 M, 20 M, 60 M,
	/// 140 M and 240 M. A step that adds 20 M on both levels gives 40 M at level 2.
	/// </summary>
	private static void gainLevelBillionaire()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 20000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 40000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 80000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 200000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 350000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 500000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 750000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 1000000000;	
		}
		
		// (level + 3) million, capped at 100 M from level 97; 4 M at level 1 replaces the init's
		// 400 000.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 1000000, 100000000);

		UpdateSecretGiftLevel();
	}

	private static void initBonusWheelValuesBillionaire()
	{
		// Top value 1 B at weight 10 of 10004; 5 M is reserved for slot 4.
		decimal[] xVals = { 1000000000, 75000000,  50000000,  25000000,  25000000,  20000000,  20000000,  20000000,  15000000,  15000000,  15000000,  15000000,  10000000,  10000000,  10000000,  7500000, 7500000, 7500000, 5000000, 5000000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelBillionaire()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusBillionaire()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 100000000;
		}
		else
		{
			int awardAmount = 50000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 25000000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	public static int billionaireEcon100ScaleVersion = 102;
	/// <summary>
	/// Eleven listed entries from 2500 extended to 31.
	/// </summary>
	private static void initEconForSuperFree()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 40000;
		initBonusWheelValuesSuperFree();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;	
		initialKeys = superFreeEcon10ScaleVersion;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		gainLevelSuperFree();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 2 M; then +4 M, +8 M and +10 M give 6 M, 14 M and 24 M at levels 3 to 5.
	/// </summary>
	private static void gainLevelSuperFree()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 2000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 4000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 8000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		// (level + 3) × 100000, capped at 10 M from level 97.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);
		
		UpdateSecretGiftLevel();
	}	

	private static void initBonusWheelValuesSuperFree()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelSuperFree()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	
	private static void calculateSecretCreditBonusSuperFree()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}
	
	
	public static int superFreeEcon10ScaleVersion = 101;	
	/// <summary>
	/// Eleven listed entries from 2500 extended to 31 by the same rule.
	/// </summary>
	private static void initEconForMegaDiamond()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 40000;
		initBonusWheelValuesMegaDiamond();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		initialKeys = megaDiamondEcon10ScaleVersion;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		gainLevelMegaDiamond();
	}
	
	/// <summary>
	/// Same threshold curve as the step above: 2 M at levels 1 and 2, 6 M at 3, 14 M at 4, 24 M at
	/// 5.
	/// </summary>
	private static void gainLevelMegaDiamond()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 2000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 4000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 8000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);
		
		UpdateSecretGiftLevel();
	}	
	
	private static void initBonusWheelValuesMegaDiamond()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelMegaDiamond()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	
	private static void calculateSecretCreditBonusMegaDiamond()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}
	
	public static int megaDiamondEcon10ScaleVersion = 101;
	/// <summary>
	/// Eleven listed entries from 25 000 extended to 31.
	/// </summary>
	private static void initEconForHotLasVegas()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);		
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(1000000);
		bets.Add(1500000);
		bets.Add(2500000);
		bets.Add(5000000);
		bets.Add(7500000);
		bets.Add(10000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 100000000;
		initialKeys = hotLasVegasEcon10ScaleVersion;
		// The 5 M set here is replaced at the first step by (level + 3) million, which is 4 M at
		// level 1.
		levelCreditBonus = 5000000;
		initBonusWheelValuesHotLasVegas();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 5000000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 100000;
		moreGamesAmountPerInstall = 1000000;
		level5GiftAmount = 27500000;
		gainLevelHotLasVegas();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 20 M outright; then 60 M, 140 M and 240 M at levels 3 to 5, then +100 M
	/// per level through 22.
	/// </summary>
	private static void gainLevelHotLasVegas()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 20000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 40000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 80000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 200000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 350000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 500000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 750000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 1000000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 1000000, 100000000);

		UpdateSecretGiftLevel();
	}
	
	private static void initBonusWheelValuesHotLasVegas()
	{
		// Differs from the other 1 B-top wheels in its second to fifth values (50 M, 30 M, 25 M,
		// 20 M). It keeps the top weight of 10 and 5 M as the slot-4 value.
		decimal[] xVals = { 1000000000, 50000000, 30000000, 25000000, 20000000,  20000000,  20000000,  15000000,  15000000,  15000000,  15000000,  15000000,  10000000,  10000000,  10000000,  7500000, 7500000, 7500000, 5000000, 5000000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelHotLasVegas()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusHotLasVegas()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 100000000;
		}
		else
		{
			int awardAmount = 50000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 25000000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}


    public static int hotLasVegasEcon10ScaleVersion = 101;   
	/// <summary>
	/// Eleven listed entries from 2500 extended to 31.
	/// </summary>
	private static void initEconForGetRich()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 400000;
		initBonusWheelValuesGetRich();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 1000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		gainLevelGetRich();
		gameOfTheWeekBonusMultiplier = 0.2m;
	}
	
	/// <summary>
	/// Threshold 200 k at level 1, then +200 k, +400 k, +800 k and +1 M to reach 2.6 M at level 5.
	/// After that it grows only on every fourth level (9, 13, 17, ...), by an amount set by the
	/// level band, so levels 6 to 8 keep 2.6 M and level 9 moves to 3.6 M. From level 999 no band
	/// matches and the threshold stays where it is.
	/// </summary>
	private static void gainLevelGetRich()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 2)
		{
			xpNeeded = 200000;	
		}
		else if (currentLevel < 3)
		{
			xpNeeded = xpNeeded + 200000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 400000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 800000;	
		}
		else if (currentLevel < 6)
		{
			xpNeeded = xpNeeded + 1000000;	
		}
		else if ((currentLevel - 5) % 4 ==  0)
		{
			if (currentLevel < 26)
			{
				xpNeeded = xpNeeded + 1000000;	
			}
			else if (currentLevel < 46)
			{
				xpNeeded = xpNeeded + 1125000;	
			}
			else if (currentLevel < 66)
			{
				xpNeeded = xpNeeded + 1250000;	
			}
			else if (currentLevel < 86)
			{
				xpNeeded = xpNeeded + 1375000;	
			}
			else if (currentLevel < 106)
			{
				xpNeeded = xpNeeded + 1500000;	
			}
			else if (currentLevel < 126)
			{
				xpNeeded = xpNeeded + 1750000;	
			}
			else if (currentLevel < 146)
			{
				xpNeeded = xpNeeded + 2000000;	
			}
			else if (currentLevel < 999)
			{
				xpNeeded = xpNeeded + 2500000;	
			}
		}
		
		// The credit bonus comes from the knob fields: the initial value at level 1, then initial
		// + (level - 1) × increment, capped at the maximum. With 25000, 1000 and 500000 that gives
		// 26000 at level 2 and the cap from level 476. ReadKnobs can replace all three values.
		if (currentLevel < 2)
		{
			levelCreditBonus = levelupBonusInitial;
		}
		else
		{
			levelCreditBonus = System.Math.Min(((currentLevel - 1) * levelupBonusIncrement) + levelupBonusInitial, levelupBonusMax);
		}

		UpdateSecretGiftLevel();
	}
	
	private static void initBonusWheelValuesGetRich()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelGetRich()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusGetRich()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 1000000;
		}
		else
		{
			int awardAmount = 500000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 250000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}	

	/// <summary>
	/// Ladder of eleven listed entries from 50 extended to 29 (75 000, 100 000, 250 000 and 500 000
	/// follow 50 000).
	/// </summary>
	private static void initEconForClassic()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(50);
		bets.Add(100);
		bets.Add(250);
		bets.Add(500);
		bets.Add(1000);
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(7500);
		bets.Add(10000);
		bets.Add(25000);
		bets.Add(50000);
		
		// Each new entry is ten times the one four places back, until there are 29 entries.
		while (bets.Count < 29)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000;
		levelCreditBonus = 500;
		initBonusWheelValuesClassic();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 5000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 1;
		moreGamesAmountPerInstall = 100;
		level5GiftAmount = 27500;
		gainLevelClassic();
	}
	
	/// <summary>
	/// Adds from the init's 0: 1600, 3200, 6400, 12800 and 20800 for levels 1 to 5, then +8000 per
	/// level through 22.
	/// </summary>
	private static void gainLevelClassic()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}
		if (currentLevel < 3)
		{
			xpNeeded = xpNeeded + 1600;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 3200;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 6400;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 8000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 16000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 28000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 40000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 60000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 80000;	
		}
		
		// (level + 3) × 100, capped at 10000 from level 97; 400 at level 1.
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100, 10000);

		UpdateSecretGiftLevel();
	}
	
	private static void initBonusWheelValuesClassic()
	{
		// Top value 100 000 at weight 10 of 10004; 500 is reserved for slot 4.
		decimal[] xVals = { 100000, 5000, 2500, 2500, 2000, 2000, 2000, 1500, 1500, 1500, 1500, 1000, 1000, 1000, 750, 750, 750, 500, 500, 500};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelClassic()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusClassic()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000;
		}
		else
		{
			int awardAmount = 5000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}	

	/// <summary>
	/// Eleven listed entries from 2500 extended to 31.
	/// </summary>
	private static void initEconForBlaze()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 400000;
		initBonusWheelValuesBlaze();
		// The periodic bonus comes every hour here instead of every four hours.
		periodicIntervalSeconds = (3600 * 1);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 500000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		gainLevelBlaze();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 2 M; then 6 M, 14 M and 24 M, then +10 M per level through 22.
	/// </summary>
	private static void gainLevelBlaze()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 2000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 4000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 8000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);

		UpdateSecretGiftLevel();
	}
	
	private static void initBonusWheelValuesBlaze()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelBlaze()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusBlaze()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	
	/// <summary>
	/// Eleven listed entries from 25 000 extended to 31.
	/// </summary>
	private static void initEconForEpicJackpot()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);		
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(1000000);
		bets.Add(1500000);
		bets.Add(2500000);
		bets.Add(5000000);
		bets.Add(7500000);
		bets.Add(10000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 100000000;
		levelCreditBonus = 4000000;
		initBonusWheelValuesEpicJackpot();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 5000000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 100000;
		moreGamesAmountPerInstall = 1000000;
		level5GiftAmount = 2750000;
		gainLevelEpicJackpot();
	}
	
	/// <summary>
	/// Same 20 M-scale curve as the other outright-start steps: 20 M, 20 M, 60 M, 140 M, 240 M for
	/// levels 1 to 5.
	/// </summary>
	private static void gainLevelEpicJackpot()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 20000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 40000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 80000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 200000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 350000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 500000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 750000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 1000000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 1000000, 100000000);
		
		UpdateSecretGiftLevel();
	}
	
	private static void initBonusWheelValuesEpicJackpot()
	{
		decimal[] xVals = { 1000000000, 75000000,  50000000,  25000000,  25000000,  20000000,  20000000,  20000000,  15000000,  15000000,  15000000,  15000000,  10000000,  10000000,  10000000,  7500000, 7500000, 7500000, 5000000, 5000000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelEpicJackpot()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusEpicJackpot()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 100000000;
		}
		else
		{
			int awardAmount = 50000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 25000000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	
	/// <summary>
	/// Eleven listed entries from 25 000 extended to 31. The dispatch reaches this init through the
	/// fortune-spins sub-game.
	/// </summary>
	private static void initEconForFastFortune()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);		
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(1000000);
		bets.Add(1500000);
		bets.Add(2500000);
		bets.Add(5000000);
		bets.Add(7500000);
		bets.Add(10000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 100000000;
		levelCreditBonus = 400000;
		initBonusWheelValuesFortuneSpins();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 5000000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 100000;
		moreGamesAmountPerInstall = 1000000;
		level5GiftAmount = 2750000;
		gainLevelFortuneSpins();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 20 M outright; 240 M by level 5, then bands of 100 M, 200 M, 350 M, 500
	/// M, 750 M and 1 B per level.
	/// </summary>
	private static void gainLevelFortuneSpins()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 20000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 40000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 80000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 200000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 350000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 500000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 750000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 1000000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 1000000, 100000000);
		
		UpdateSecretGiftLevel();
	}
	
	private static void initBonusWheelValuesFortuneSpins()
	{
		decimal[] xVals = { 1000000000, 75000000,  50000000,  25000000,  25000000,  20000000,  20000000,  20000000,  15000000,  15000000,  15000000,  15000000,  10000000,  10000000,  10000000,  7500000, 7500000, 7500000, 5000000, 5000000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526 };
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelFortuneSpins()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusFortuneSpins()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 100000000;
		}
		else
		{
			int awardAmount = 50000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 25000000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}
	
	
	/// <summary>
	/// Twelve listed entries, with 75 000 inserted, extended to 32; 25 M, 50 M, 75 M and 100 M
	/// follow 10 M.
	/// </summary>
	private static void initEconForVipOnly()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(75000);		
		bets.Add(100000);
		bets.Add(250000);
		bets.Add(500000);	
		bets.Add(1000000);
		bets.Add(1500000);
		bets.Add(2500000);
		bets.Add(5000000);
		bets.Add(7500000);
		bets.Add(10000000);
		
		// Each new entry is ten times the one four places back, until there are 32 entries.
		while (bets.Count < 32)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 100000000;
		levelCreditBonus = 400000;
		initBonusWheelValuesVipOnly();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 5000000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 100000;
		moreGamesAmountPerInstall = 1000000;
		level5GiftAmount = 2750000;
		gainLevelVipOnly();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 20 M outright, then the same bands as the other 20 M-scale steps.
	/// </summary>
	private static void gainLevelVipOnly()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 20000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 40000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 80000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 200000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 350000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 500000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 750000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 1000000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 1000000, 100000000);
		
		UpdateSecretGiftLevel();
	}	

	private static void initBonusWheelValuesVipOnly()
	{
		decimal[] xVals = { 1000000000, 75000000,  50000000,  25000000,  25000000,  20000000,  20000000,  20000000,  15000000,  15000000,  15000000,  15000000,  10000000,  10000000,  10000000,  7500000, 7500000, 7500000, 5000000, 5000000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526 };
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelVipOnly()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusVipOnly()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 100000000;
		}
		else
		{
			int awardAmount = 50000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 25000000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}

	
	/// <summary>
	/// Eleven listed entries from 2500 extended to 31.
	/// </summary>
	private static void initEconForJasonAldean()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(2500);
		bets.Add(5000);
		bets.Add(10000);		
		bets.Add(25000);
		bets.Add(50000);
		bets.Add(100000);
		bets.Add(150000);
		bets.Add(250000);
		bets.Add(500000);
		bets.Add(750000);
		bets.Add(1000000);
		
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		initialCredits = 10000000;
		levelCreditBonus = 400000;
		initBonusWheelValuesJasonAldean();
		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 0.0378m;
		xpNeeded = 0;
		secretGiftCredits = 5000000;
		
		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		clubIncentiveMultiplier = 10000;
		moreGamesAmountPerInstall = 100000;
		level5GiftAmount = 2750000;
		gainLevelJasonAldean();
	}
	
	/// <summary>
	/// Levels 1 and 2 set 2 M; 6 M, 14 M and 24 M at levels 3 to 5; the credit bonus is (level + 3)
	/// × 100000, capped at 10 M.
	/// </summary>
	private static void gainLevelJasonAldean()
	{
		currentLevel ++;
		xpThrottle = 0.0378m;
		if (currentLevel < 10)
		{
			xpThrottle = 0.087m;
		}
		if (currentLevel < 5)
		{
			xpThrottle = 0.117m;
		}

		if (currentLevel < 3)
		{
			xpNeeded = 2000000;	
		}
		else if (currentLevel < 4)
		{
			xpNeeded = xpNeeded + 4000000;	
		}
		else if (currentLevel < 5)
		{
			xpNeeded = xpNeeded + 8000000;	
		}
		else if (currentLevel < 23)
		{
			xpNeeded = xpNeeded + 10000000;	
		}
		else if (currentLevel < 34)
		{
			xpNeeded = xpNeeded + 20000000;	
		}
		else if (currentLevel < 50)
		{
			xpNeeded = xpNeeded + 35000000;	
		}
		else if (currentLevel < 75)
		{
			xpNeeded = xpNeeded + 50000000;	
		}
		else if (currentLevel < 100)
		{
			xpNeeded = xpNeeded + 75000000;	
		}
		else 
		{
			xpNeeded = xpNeeded + 100000000;	
		}
		
		levelCreditBonus = System.Math.Min((currentLevel + 3) * 100000, 10000000);

		UpdateSecretGiftLevel();
	}

	private static void initBonusWheelValuesJasonAldean()
	{
		decimal[] xVals = { 100000000, 7500000, 5000000, 2500000, 2500000, 2000000, 2000000, 2000000, 1500000, 1500000, 1500000, 1500000, 1000000, 1000000, 1000000, 750000, 750000, 750000, 500000, 500000};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelJasonAldean()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	private static void calculateSecretCreditBonusJasonAldean()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = 10000000;
		}
		else
		{
			int awardAmount = 5000000;
			if (bonusOddEven % 2 == 0)
			{
				awardAmount = 2500000; 
			}
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}	
	
	
	
	/// <summary>
	/// Scales a fraction of Game.base199CreditPackSize into a whole amount, truncated toward zero.
	/// Every amount in the variant below is written this way, so changing the pack size rescales
	/// them together: with a pack size of 1 000 000, 0.000125 gives 125.
	/// </summary>
	private static decimal RoRValue(decimal factor)
	{
		return System.Math.Truncate(Game.base199CreditPackSize * factor);
	}
	
	
	/// <summary>
	/// Every bet, grant and wheel value of this variant is a fraction of the credit pack size taken
	/// through RoRValue.
	/// </summary>
	private static void initEconForRubyOnReels()
	{
		currentLevel = 0;
		bets.Clear();
		
		bets.Add(RoRValue(0.000125m));
		bets.Add(RoRValue(0.00025m));
		bets.Add(RoRValue(0.0005m));
		
		bets.Add(RoRValue(0.00125m));
		bets.Add(RoRValue(0.0025m));
		bets.Add(RoRValue(0.005m));

		bets.Add(RoRValue(0.0075m));
		
		bets.Add(RoRValue(0.0125m));
		bets.Add(RoRValue(0.025m));	
		
		bets.Add(RoRValue(0.0375m));
		bets.Add(RoRValue(0.05m));		
		
		
		// Each new entry is ten times the one four places back, until there are 31 entries.
		while (bets.Count < 31)
		{
			bets.Add(bets[bets.Count - 4] * 10);
		}
		
		// 31 multipliers, one per ladder entry; rubyPerSymbol reads the one at the engine's bet
		// index.
		rubyMults.Clear();
		rubyMults.Add(50);
		rubyMults.Add(110);
		rubyMults.Add(230);
		rubyMults.Add(580);
		rubyMults.Add(1200);
		rubyMults.Add(2500);
		rubyMults.Add(3800);
		rubyMults.Add(6400);
		rubyMults.Add(13000);
		rubyMults.Add(20000);
		rubyMults.Add(27000);
		rubyMults.Add(68000);
		rubyMults.Add(140000);
		rubyMults.Add(220000);
		rubyMults.Add(300000);
		rubyMults.Add(760000);
		rubyMults.Add(1600000);
		rubyMults.Add(2500000);
		rubyMults.Add(3400000);
		rubyMults.Add(8600000);
		rubyMults.Add(18000000);
		rubyMults.Add(28000000);
		rubyMults.Add(38000000);
		rubyMults.Add(96000000);
		rubyMults.Add(193000000);
		rubyMults.Add(290000000);
		rubyMults.Add(387000000);
		rubyMults.Add(968000000);
		rubyMults.Add(2000000000);
		rubyMults.Add(2100000000);
		rubyMults.Add(4200000000);
		
		rubySymbolsPerSpinPercent = 30;

		// Convert.ToInt32 on the truncated amount; an amount beyond the int range throws an
		// OverflowException.
		initialCredits = System.Convert.ToInt32(RoRValue(0.5m));
		levelCreditBonus = System.Convert.ToInt32(RoRValue(0.025m));
		
		initBonusWheelValuesRubyOnReels();

		periodicIntervalSeconds = (3600 * 4);
		xpThrottle = 1000;
		xpNeeded = 0;
		secretGiftCredits = System.Convert.ToInt32(RoRValue(0.5m));
		
		idolRubyMult = 1;
		rubyEarnMult = 1.0m;

		awardSecretCreditBonus = false;
		secretCreditBonusMin = 0;
		clubIncentiveMultiplier = System.Convert.ToInt32(RoRValue(0.0005m));
		moreGamesAmountPerInstall = System.Convert.ToInt32(RoRValue(0.005m));
		level5GiftAmount = RoRValue(0.5m);
		
		bonusOddEven = 0;
		nextSecretCreditBonusLevel = 0;
		gainLevelRubyOnReels();
	}

	/// <summary>
	/// Threshold 500 at level 1, doubled to 1000 and 2000 at levels 2 and 3, then added in bands,
	/// with larger one-off steps at levels 74, 149, 274 and 324.
	/// </summary>
	private static void gainLevelRubyOnReels()
	{
		currentLevel ++;
		if (currentLevel == 1)
		{
			xpNeeded = 500;
		}
		else if (currentLevel <= 3)
		{
			xpNeeded = xpNeeded * 2;
		}
		else if (currentLevel <= 14)
		{
			xpNeeded = xpNeeded + 4000;
		}
		else if (currentLevel <= 19)
		{
			xpNeeded = xpNeeded + 5000;
		}
		else if (currentLevel <= 24)
		{
			xpNeeded = xpNeeded + 6000;
		}
		else if (currentLevel <= 29)
		{
			xpNeeded = xpNeeded + 7000;
		}
		else if (currentLevel <= 34)
		{
			xpNeeded = xpNeeded + 8000;
		}
		else if (currentLevel <= 39)
		{
			xpNeeded = xpNeeded + 9000;
		}
		else if (currentLevel <= 49)
		{
			xpNeeded = xpNeeded + 10000;
		}
		else if (currentLevel <= 73)
		{
			xpNeeded = xpNeeded + 25000;
		}
		else if (currentLevel == 74)
		{
			xpNeeded = xpNeeded + 29000;
		}
		else if (currentLevel <= 89)
		{
			xpNeeded = xpNeeded + 50000;
		}
		else if (currentLevel <= 99)
		{
			xpNeeded = xpNeeded + 100000;
		}
		else if (currentLevel <= 119)
		{
			xpNeeded = xpNeeded + 250000;
		}
		else if (currentLevel <= 148)
		{
			xpNeeded = xpNeeded + 500000;
		}
		else if (currentLevel == 149)
		{
			xpNeeded = xpNeeded + 800000;
		}
		else if (currentLevel <= 174)
		{
			xpNeeded = xpNeeded + 1000000;
		}
		else if (currentLevel <= 197)
		{
			xpNeeded = xpNeeded + 2000000;
		}
		else if (currentLevel <= 229)
		{
			xpNeeded = xpNeeded + 6000000;
		}
		else if (currentLevel <= 249)
		{
			xpNeeded = xpNeeded + 15000000;
		}
		else if (currentLevel <= 273)
		{
			xpNeeded = xpNeeded + 25000000;
		}
		else if (currentLevel == 274)
		{
			xpNeeded = xpNeeded + 64000000;
		}
		else if (currentLevel <= 299)
		{
			xpNeeded = xpNeeded + 50000000;
		}
		else if (currentLevel <= 323)
		{
			xpNeeded = xpNeeded + 150000000;
		}
		else if (currentLevel == 324)
		{
			xpNeeded = xpNeeded + 400000000;	
		}
		else if (currentLevel <= 351)
		{
			xpNeeded = xpNeeded + 500000000;
		}
		else
		{
			xpNeeded = xpNeeded + 1000000000;	
		}
		
		// (level + 3) × one 0.005 share, capped at a 0.5 share. With a pack size of 1 000 000 that
		// is 20000 at level 1, and the cap from level 97.
		levelCreditBonus = System.Convert.ToInt32(System.Math.Min((currentLevel + 3) * RoRValue(0.005m), RoRValue(0.5m)));

		UpdateSecretGiftLevel();
	}

	private static void initBonusWheelValuesRubyOnReels()
	{
		// Same weighting as the other wheels: the 5× pack-size top value has weight 10 of 10004,
		// and the 0.025 share is reserved for slot 4.
		decimal[] xVals = { 
			RoRValue(5m),
			RoRValue(0.375m),
			RoRValue(0.25m),
			RoRValue(0.125m),
			RoRValue(0.125m),
			RoRValue(0.1m),
			RoRValue(0.1m),
			RoRValue(0.1m),
			RoRValue(0.075m),
			RoRValue(0.075m),
			RoRValue(0.075m),
			RoRValue(0.075m),
			RoRValue(0.05m),
			RoRValue(0.05m),
			RoRValue(0.05m),
			RoRValue(0.038m),
			RoRValue(0.038m),
			RoRValue(0.038m),
			RoRValue(0.025m),
			RoRValue(0.025m)};
		int[] xWeights = { 10, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526, 526};
		initBonusWheelValues(xVals, xWeights);
	}

	private static void calculateSecretGiftNextLevelRubyOnReels()
	{
		if (currentLevel < 10)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 5;
		}
		else if (currentLevel < 45)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 7;
		}
		else if (currentLevel < 101)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 8;
		}
		else if (currentLevel < 119)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 9;
		}
		else if (currentLevel < 183)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 16;
		}
		else if (currentLevel < 543)
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 36;
		}
		else
		{
			nextSecretCreditBonusLevel = nextSecretCreditBonusLevel + 67;
		}
	}

	/// <summary>
	/// Starter floor is half the pack size; after that the floor rises by alternating shares of the
	/// pack, and the saved pool can raise the payout.
	/// </summary>
	private static void calculateSecretCreditBonusRubyOnReels()
	{
		if (secretCreditBonusMin == 0)
		{
			// starter bonus
			secretCreditBonusMin = RoRValue(0.5m);
		}
		else
		{
			// Alternates 0.125 and 0.25 of the pack size, starting with 0.125.
			int awardAmount = System.Convert.ToInt32(bonusOddEven % 2 == 0 ? RoRValue(0.125m) : RoRValue(0.25m));
			bonusOddEven ++;
			
			secretCreditBonusMin += awardAmount;
		}
        secretCreditBonus = System.Math.Truncate(System.Math.Max(secretCreditBonusMin, getSecretBonusContrib()));
	}
	
	
	/// <summary>
	/// Overrides the three level-up bonus parameters from the JSON object stored under "economy" in
	/// PlayerPrefs. When the key is missing, "{}" is parsed, no keys are found, nothing changes and
	/// false is returned.
	/// </summary>
	private static bool ReadKnobs()
	{
		// The parsed object is cast with as, so a stored value that is not a JSON object passes
		// null to JsonDictionary.
		JsonDictionary knobs = new pririto.storage.JsonDictionary(MiniJSON.Json.Deserialize(PlayerPrefs.GetString("economy", "{}")) as System.Collections.IDictionary);
		if (knobs.getData().Keys.Count > 0)
		{
			try
			{
				// Each getter falls back to the field's current value when its key is absent. The
				// fields are assigned one by one, so if a later read throws, the earlier ones keep
				// their new values, and false is returned after logging.
				levelupBonusInitial = knobs.getDecimal("levelupBonus_initial", levelupBonusInitial);
				levelupBonusIncrement = knobs.getDecimal("levelupBonus_increment", levelupBonusIncrement);
				levelupBonusMax = knobs.getDecimal("levelupBonus_max", levelupBonusMax);
				return true;
			}
			catch (System.Exception x)
			{
				D.LogClientError("Economy.cs. Error reading knobs from server: " + x.Message + " :: " + x.StackTrace);		
			}
		}
		return false;
	}
}
