// Fortunate Wheel: three symbol reels on five lines plus a fourth wheel reel; a wheel symbol landing on the fourth reel spins the prize wheel, which pays a multiple of the total bet.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FortunateWheelSlotMachine : SlotMachine
{
	/// <summary>Wheel prizes, as multiples of the total bet, and how often each comes up.</summary>
	private static readonly int[] wheelPrizes = { 2, 3, 5, 10, 25, 50 };
	private static readonly int[] wheelWeights = { 35, 30, 18, 10, 5, 2 };

	/// <summary>Row of the fourth reel where the wheel symbol landed.</summary>
	public int wheelRow { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.FortunateWheel;
		numberOfReels = 4;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3000m;

		freespinSymbolsToTrigger = 99;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;
		bigWinFactor = 10;

		lineStrings = SlotMachineData.Lines("1111 0000 2222 0122 2100");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("04 02 01 02 01 04 02 02 03 wi 01 01 01 04 02 03 02 05 03 05 01 03 04 01 05 03 04 02 01 02"),
			SlotMachineData.Strip("01 02 wi 02 03 02 03 05 01 01 01 03 01 01 01 05 04 05 04 03 02 03 04 02 04 02 01 02 wi 02"),
			SlotMachineData.Strip("01 03 01 04 05 03 05 01 01 02 01 03 02 05 01 02 04 02 03 03 04 04 02 wi 02 01 01 03 01 04"),
			SlotMachineData.Strip("bl bl bl bl bl bl bl bl bl bl bl mg bl mg bl mg bl mg"),
		};

		payoutData.Add("01", new int[] { 0, 5, 5 });
		payoutData.Add("02", new int[] { 0, 10, 10 });
		payoutData.Add("03", new int[] { 0, 20, 20 });
		payoutData.Add("04", new int[] { 1, 40, 40 });
		payoutData.Add("05", new int[] { 2, 80, 80 });
		payoutData.Add("wi", new int[] { 5, 200, 200 });

		freespinSymbolInfo = "";
		minigameSymbolInfo = "Wheel on the 4th reel spins the Fortunate Wheel";
	}

	// The wheel pays as the minigame hit; no separate minigame is started.
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = minigameHitCreditValue = 0;
		int wheelReel = numberOfReels - 1;
		for (int row = 0; row < numberOfRows; row++)
		{
			if (slotResults[wheelReel, row] != SYMBOL_MINIGAME)
			{
				continue;
			}
			wheelRow = row;
			RandomSet wheel = new RandomSet();
			for (int i = 0; i < wheelPrizes.Length; i++)
			{
				wheel.add(i, wheelWeights[i]);
			}
			minigameHitCreditValue = wheelPrizes[wheel.roll()] * spinBetLevel * betBaseMult;
			slotWinningSymbols[wheelReel, row] = scatterWinningSymbols[wheelReel, row] = true;
			anyFeatureHit = true;
			return;
		}
	}
}
