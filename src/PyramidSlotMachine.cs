// Line slot whose free spin trigger opens the pyramid chests: one picks the prize, one the payout multiplier of the free spins and one their number.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chest fields are set by TallyFreespinFeature when the free spin feature triggers;
/// SetMultiplier later reads freegameMult, so free spins pay at the multiplier picked at that
/// trigger and all other spins pay at 1.
/// </summary>
public class PyramidSlotMachine : SlotMachine
{
	// Prizes in times the total bet, multipliers and spin counts that the chests hide.
	private static readonly int[] prizeTable = { 5, 10, 15, 20, 30 };
	private static readonly int[] multTable = { 2, 3, 4, 5, 6 };
	private static readonly int[] spinTable = { 5, 8, 10, 15 };

	public decimal freegamePrize { get; private set; }
	/// <summary>
	/// The arrays of the chests not picked hold one entry fewer than their tables (5 prizes, 5
	/// multipliers, 4 spin counts); the copy loops fill each slot, so the sizes must change
	/// together with the tables.
	/// </summary>
	public decimal[] freegameOtherPrizes { get; private set; } = new decimal[4];
	/// <summary>
	/// Starts at 1 so a free spin before any trigger pays unmultiplied.
	/// </summary>
	public int freegameMult { get; private set; } = 1;
	public int[] freegameOtherMults { get; private set; } = new int[4];
	public int freegameSpins { get; private set; }
	public int[] freegameOtherSpins { get; private set; } = new int[3];

	protected override void InitMachineData()
	{
		type = MachineType.Pyramid;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3600m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Twenty paylines; each digit is the row the line crosses on one of the five reels, so
		// "01210" dips from row 0 to row 2 and back.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("01 02 05 02 04 01 02 03 bo 07 03 06 06 02 04 03 05 07 09 06 01 bo 04 03 02 01 07 04 06 02 03 03 01 08 09 08 01 05 04 05"),
			SlotMachineData.Strip("05 02 06 02 01 01 09 04 04 07 03 04 01 wi 01 05 07 03 06 08 01 05 03 02 03 02 04 03 08 05 bo 02 06 09 wi 03 01 02 04 07 bo 06"),
			SlotMachineData.Strip("wi 02 05 04 04 03 02 01 wi 06 02 04 05 01 09 08 08 01 01 03 01 03 02 07 03 01 05 04 03 bo 05 04 02 03 07 06 06 07 09 02 06 bo"),
			SlotMachineData.Strip("01 09 08 bo 05 06 01 07 07 02 03 03 06 bo 06 03 04 01 05 02 01 04 05 01 08 04 wi 06 04 wi 02 02 03 07 03 09 02 02 01 03 04 05"),
			SlotMachineData.Strip("07 06 wi 02 01 bo 07 02 03 05 04 01 bo 03 09 03 wi 03 08 02 01 04 02 01 08 06 07 04 02 05 05 02 06 09 04 01 03 04 06 01 03 05"),
		};

		payoutData.Add("01", new int[] { 0, 2, 5, 20 });
		payoutData.Add("02", new int[] { 0, 2, 5, 20 });
		payoutData.Add("03", new int[] { 0, 3, 10, 30 });
		payoutData.Add("04", new int[] { 0, 3, 10, 30 });
		payoutData.Add("05", new int[] { 0, 5, 15, 50 });
		payoutData.Add("06", new int[] { 0, 5, 15, 50 });
		payoutData.Add("07", new int[] { 0, 10, 25, 100 });
		payoutData.Add("08", new int[] { 2, 15, 50, 200 });
		payoutData.Add("09", new int[] { 5, 25, 100, 500 });
		payoutData.Add("wi", new int[] { 5, 25, 100, 1000 });
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));

		freespinSymbolInfo = "Trigger the Pyramid\n* 3 symbols to trigger\n* pick a prize, a multiplier and free spins";
		minigameSymbolInfo = "";
	}

	// The chests are filled when the feature triggers: the player's pick and what the others held.
	protected override void TallyFreespinFeature()
	{
		base.TallyFreespinFeature();
		if (!freespinFeatureTriggered)
		{
			return;
		}
		decimal totalBet = spinBetLevel * betBaseMult;
		// Shuffle gives a random order of the table indexes; the first is the player's chest and
		// the rest fill the other chests. With a total bet of 50 and order 3,0,4,1,2 the prize is
		// 20 × 50 = 1000 and the others are 250, 1500, 500 and 750.
		int[] prizes = Shuffle(prizeTable.Length);
		freegamePrize = prizeTable[prizes[0]] * totalBet;
		for (int i = 1; i < prizes.Length; i++)
		{
			freegameOtherPrizes[i - 1] = prizeTable[prizes[i]] * totalBet;
		}
		int[] mults = Shuffle(multTable.Length);
		freegameMult = multTable[mults[0]];
		for (int i = 1; i < mults.Length; i++)
		{
			freegameOtherMults[i - 1] = multTable[mults[i]];
		}
		int[] spins = Shuffle(spinTable.Length);
		freegameSpins = spinTable[spins[0]];
		for (int i = 1; i < spins.Length; i++)
		{
			freegameOtherSpins[i - 1] = spinTable[spins[i]];
		}
		// The picked spin count and prize go to the base machine as the feature's result.
		freespinsGained = freegameSpins;
		freespinHitCreditValue = freegamePrize;
	}

	protected override void SetMultiplier()
	{
		creditWinningsMult = spinType == SpinType.FREESPIN ? freegameMult : 1;
	}

	// The indexes 0 to count-1 in random order.
	private static int[] Shuffle(int count)
	{
		// Every index gets weight 1 and the set draws without replacement, so count rolls use up
		// all the indexes once each, giving a permutation.
		RandomSet set = new RandomSet();
		set.addIntRange(0, count - 1);
		int[] order = new int[count];
		for (int i = 0; i < count; i++)
		{
			order[i] = set.roll();
		}
		return order;
	}
}
