// Golden Dragon slot: 20 lines. A dragon on both the first and the last reel pays a dragon prize of up to 50 times the bet; free spins from three bonus symbols roll a line multiplier for each spin that applies to every winning line with a wild.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoldenDragonSlotMachine : SlotMachine
{
	private static readonly int[] dragonPrizes = { 5, 10, 20, 50 };
	private static readonly int[] dragonWeights = { 55, 28, 12, 5 };

	/// <summary>The free spin line multipliers, shown as orbs; one is rolled for each free spin.</summary>
	public List<int> freegameLineMultList { get; private set; }
	public int freegameLineMult { get; private set; }
	/// <summary>Rows of the dragons on the first and last reel when the dragon prize paid.</summary>
	public int featurePrizeRowFirstReel { get; private set; }
	public int featurePrizeRowLastReel { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.GoldenDragon;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3300m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("01 02 02 07 01 03 03 03 09 07 05 10 01 02 01 03 02 bo 01 03 05 04 02 01 mg 06 08 06 07 06 04 05 05 02 04 08 04 01 03 04"),
			SlotMachineData.Strip("04 08 01 05 03 07 04 06 04 10 03 02 01 01 01 05 06 03 02 06 05 02 01 07 09 04 03 04 08 02 wi 03 02 07 09 01 02 03 01 05"),
			SlotMachineData.Strip("02 07 02 02 06 01 02 08 06 bo 05 09 03 05 01 04 06 03 02 01 04 04 03 wi 05 01 01 08 01 02 03 10 03 03 07 04 09 05 04 01"),
			SlotMachineData.Strip("03 04 04 03 05 07 01 03 05 09 01 02 05 06 06 06 03 01 03 02 01 02 02 02 08 07 02 01 01 09 04 01 wi 10 04 04 05 07 03 08"),
			SlotMachineData.Strip("03 05 09 04 07 08 05 06 02 02 01 bo 04 07 09 05 06 01 02 mg 04 03 04 03 10 04 01 05 06 02 03 07 01 02 01 08 03 03 01 02"),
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
		minigameSymbolInfo = "Dragons on the first and last reel pay a dragon prize";
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		freegameLineMultList = new List<int> { 2, 3, 5, 8, 10, 15 };
		freegameLineMult = 1;
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		freegameLineMult = spinType == SpinType.FREESPIN ? freegameLineMultList[RandomSet.singleInRange(0, freegameLineMultList.Count - 1)] : 1;
	}

	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		decimal value = base.GetLineValue(line, winningSymbols);
		if (value <= 0 || spinType != SpinType.FREESPIN)
		{
			return value;
		}
		for (int c = 0; c < numberOfReels && winningSymbols[c] >= 0; c++)
		{
			if (IsWild(slotResults[c, line[c]]))
			{
				return value * freegameLineMult;
			}
		}
		return value;
	}

	// The dragon prize pays as minigame credits; no separate minigame is started.
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = minigameHitCreditValue = 0;
		int first = RowOf(0, SYMBOL_MINIGAME);
		int last = RowOf(numberOfReels - 1, SYMBOL_MINIGAME);
		if (first < 0 || last < 0)
		{
			return;
		}
		featurePrizeRowFirstReel = first;
		featurePrizeRowLastReel = last;
		RandomSet prize = new RandomSet();
		for (int i = 0; i < dragonPrizes.Length; i++)
		{
			prize.add(i, dragonWeights[i]);
		}
		minigameCreditValue = dragonPrizes[prize.roll()] * spinBetLevel * betBaseMult;
		slotWinningSymbols[0, first] = slotWinningSymbols[numberOfReels - 1, last] = true;
		anyFeatureHit = true;
	}

	private int RowOf(int reel, string symbol)
	{
		for (int r = 0; r < numberOfRows; r++)
		{
			if (slotResults[reel, r] == symbol)
			{
				return r;
			}
		}
		return -1;
	}
}
