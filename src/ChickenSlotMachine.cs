// Chicken slot: 20 lines and free spins from three bonus symbols. Three egg symbols start the coop bonus: the player's pick pays a prize of the total bet.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChickenSlotMachine : SlotMachine
{
	/// <summary>
	/// Eight prize factors; RollPrizes turns them into credit prizes using the spin's bet level and
	/// base multiplier.
	/// </summary>
	private static readonly int[] prizeFactors = { 3, 5, 8, 10, 15, 20, 30, 50 };

	public decimal bonusPrize { get; private set; }
	/// <summary>
	/// Holds the four prizes the player did not pick, copied from entries 1 to 4 of the rolled
	/// prizes.
	/// </summary>
	public decimal[] bonusOtherPrizes { get; private set; }
	/// <summary>
	/// Set again on every tally, so it only reflects the most recent spin.
	/// </summary>
	public bool bonusPrizeTriggered { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.Chicken;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3300m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 3;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Twenty groups of five digits, one digit per reel; the digits run 0 to 2, matching the
		// three rows.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		// bo appears only on reels 1, 3 and 5, and mg only on reels 2, 3 and 4. So three of either
		// symbol needs one on each of those three reels.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("01 03 05 08 10 06 07 02 03 01 01 07 02 05 02 05 06 04 03 05 07 02 04 09 01 01 04 09 06 02 04 03 03 02 bo 03 01 04 01 08"),
			SlotMachineData.Strip("06 04 02 05 01 04 05 03 08 06 04 01 09 03 wi 03 02 01 10 03 02 05 07 08 01 02 09 07 03 03 02 06 02 04 04 07 01 01 mg 05"),
			SlotMachineData.Strip("02 06 09 01 04 03 04 03 03 07 04 mg 02 10 06 01 05 03 bo 03 02 01 05 05 03 02 01 09 04 02 06 01 07 08 01 01 08 02 05 04"),
			SlotMachineData.Strip("04 02 01 10 04 01 07 04 03 01 03 06 01 03 08 05 09 08 03 03 wi 05 01 04 02 06 07 02 03 05 04 07 09 02 mg 06 02 01 02 05"),
			SlotMachineData.Strip("bo 04 03 01 08 04 03 01 04 02 07 03 01 05 03 05 07 09 06 03 05 01 02 02 02 02 05 06 04 09 01 01 03 07 06 10 04 01 02 08"),
		};

		payoutData.Add("01", new int[] { 0, 5, 10, 40 });
		payoutData.Add("02", new int[] { 0, 5, 15, 50 });
		payoutData.Add("03", new int[] { 0, 5, 15, 60 });
		payoutData.Add("04", new int[] { 0, 10, 20, 75 });
		payoutData.Add("05", new int[] { 0, 10, 25, 100 });
		payoutData.Add("06", new int[] { 0, 15, 40, 150 });
		payoutData.Add("07", new int[] { 0, 20, 50, 200 });
		payoutData.Add("08", new int[] { 0, 25, 75, 250 });
		payoutData.Add("09", new int[] { 2, 30, 100, 400 });
		payoutData.Add("10", new int[] { 5, 50, 200, 1000 });
		payoutData.Add("wi", new int[] { 10, 100, 500, 2500 });
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));
		payoutData.Add("mg", SlotMachineData.Pays(0, 2, 5, 10));

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "Trigger the coop bonus\n* 3 eggs to trigger";
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		// Sized to four so the Array.Copy in TallyMinigameFeature fits, and allocated before any
		// spin can trigger the bonus.
		bonusOtherPrizes = new decimal[4];
	}

	// The coop bonus pays with the egg symbols; no separate minigame is started.
	protected override void TallyMinigameFeature()
	{
		base.TallyMinigameFeature();
		// Copied before minigameFeatureTriggered is cleared below, so this keeps the record of the
		// trigger.
		bonusPrizeTriggered = minigameFeatureTriggered;
		if (!bonusPrizeTriggered)
		{
			return;
		}
		decimal[] prizes = SlotMachineData.RollPrizes(prizeFactors, spinBetLevel, betBaseMult);
		bonusPrize = prizes[0];
		// Needs RollPrizes to return at least five values, or Array.Copy throws.
		Array.Copy(prizes, 1, bonusOtherPrizes, 0, 4);
		// The chosen prize is counted as the spin's minigame win, together with any egg symbol pay
		// from the base tally.
		minigameHitCreditValue += bonusPrize;
		minigameFeatureTriggered = false;
	}
}
