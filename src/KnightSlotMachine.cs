// Knight slot: 20 lines. Three bonus symbols open the colosseum: the player's chest pays a prize of the total bet and sets the multiplier for the ten free spins that follow.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knight's bonus data lives here: three bonus symbols trigger the free spins, and the same spin
/// rolls the colosseum prizes and multiplier, which later spins read through SetMultiplier.
/// </summary>
public class KnightSlotMachine : SlotMachine
{
	/// <summary>
	/// Prize multiples handed to SlotMachineData.RollPrizes; the first prize it returns is the
	/// player's chest and the next four become freegameOtherPrizes, so it must return at least
	/// five.
	/// </summary>
	private static readonly int[] prizeFactors = { 2, 3, 5, 8, 10, 15, 20, 25 };
	/// <summary>
	/// The five free spin multipliers the colosseum can award; one is taken for the player and four
	/// more for the chests not picked.
	/// </summary>
	private static readonly int[] multOptions = { 2, 3, 4, 5, 10 };

	public decimal freegamePrize { get; private set; }
	/// <summary>The prizes of the chests the player did not pick.</summary>
	public decimal[] freegameOtherPrizes { get; private set; }
	/// <summary>Free spin multiplier won in the colosseum.</summary>
	public int colosseumMult { get; private set; }
	public int[] colosseumOtherMults { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.Knight;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3300m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		// 99 is more than the 15 cells of a 5-by-3 grid, so no spin can show that many minigame
		// symbols.
		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Each five-digit string is one payline, with one digit per reel giving the row, 0 to 2,
		// that the line crosses on that reel.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("09 02 01 08 07 04 05 08 04 01 02 03 03 04 02 06 05 01 02 05 02 bo 03 09 06 07 01 04 02 10 01 01 06 04 03 03 07 01 05 03"),
			SlotMachineData.Strip("04 03 07 09 04 04 05 10 04 01 03 03 02 02 01 05 09 02 06 02 wi 06 01 06 08 04 05 07 03 01 08 05 01 07 01 02 03 02 03 01"),
			SlotMachineData.Strip("04 02 04 03 07 05 01 03 02 05 06 06 04 01 01 01 08 08 01 03 10 03 05 02 09 03 07 04 01 02 03 06 07 04 02 bo 05 09 wi 02"),
			SlotMachineData.Strip("01 04 03 01 07 01 04 04 03 05 02 08 09 03 02 03 07 04 02 03 01 06 06 02 05 04 07 09 wi 01 03 08 05 01 10 02 02 01 06 05"),
			SlotMachineData.Strip("01 07 06 03 08 01 03 03 01 05 09 02 06 02 01 03 05 04 bo 07 05 10 02 03 06 02 09 02 08 04 03 05 01 04 02 01 01 04 04 07"),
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

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		// Both arrays hold four entries and are overwritten on each trigger by
		// TallyFreespinFeature.
		freegameOtherPrizes = new decimal[4];
		colosseumOtherMults = new int[4];
		// Starts at 1 so nothing is multiplied before a colosseum has been rolled.
		colosseumMult = 1;
	}

	protected override void TallyFreespinFeature()
	{
		// The base tally decides freespinFeatureTriggered; the prize and multiplier are rolled
		// only on the spin that triggers.
		base.TallyFreespinFeature();
		if (!freespinFeatureTriggered)
		{
			return;
		}
		decimal[] prizes = SlotMachineData.RollPrizes(prizeFactors, spinBetLevel, betBaseMult);
		freegamePrize = prizes[0];
		// Copies prizes[1] to prizes[4] into the four other chests.
		Array.Copy(prizes, 1, freegameOtherPrizes, 0, 4);
		RandomSet mults = new RandomSet();
		// Indexes 0 up to the last index of multOptions, one for each option.
		mults.addIntRange(0, multOptions.Length - 1);
		colosseumMult = multOptions[mults.roll()];
		for (int i = 0; i < 4; i++)
		{
			colosseumOtherMults[i] = multOptions[mults.roll()];
		}
		// The chest prize is added once, to the triggering spin's free spin credits, and is not
		// repeated on later spins.
		freespinHitCreditValue += freegamePrize;
	}

	protected override void SetMultiplier()
	{
		// A colosseum roll of 10 gives every free spin a multiplier of 10; any other spin type
		// uses 1.
		creditWinningsMult = spinType == SpinType.FREESPIN ? colosseumMult : 1;
	}
}
