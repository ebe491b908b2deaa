// Double Diamond: a classic three-reel slot on five lines. Each wild on a winning line doubles it, three diamond wilds pay the top prize, and a losing spin may nudge one reel by a step.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoubleDiamondSlotMachine : SlotMachine
{
	/// <summary>Chance in percent that a losing spin is nudged.</summary>
	private const int NUDGE_CHANCE = 15;

	protected override void InitMachineData()
	{
		type = MachineType.DoubleDiamond;
		numberOfReels = 3;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.2800m;

		freespinSymbolsToTrigger = 99;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;
		bigWinFactor = 10;

		lineStrings = SlotMachineData.Lines("111 000 222 012 210");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("bl 01 bl 01 02 bl 04 bl 03 bl 01 02 03 wi 05 03 03 02 01 wi 04 04 02 01 bl 01 02 02 01 03"),
			SlotMachineData.Strip("03 02 05 02 01 bl 02 03 wi 02 05 04 01 wi 04 03 bl 01 02 03 01 02 04 bl 01 bl 05 01 bl 01"),
			SlotMachineData.Strip("wi 01 02 01 01 05 02 bl 04 04 01 01 03 05 02 02 02 05 03 bl wi 04 03 01 bl 03 bl 03 bl 01"),
		};

		payoutData.Add("01", new int[] { 0, 5 });
		payoutData.Add("02", new int[] { 0, 10 });
		payoutData.Add("03", new int[] { 0, 20 });
		payoutData.Add("04", new int[] { 1, 40 });
		payoutData.Add("05", new int[] { 2, 80 });
		payoutData.Add("wi", new int[] { 5, 800 });

		freespinSymbolInfo = "";
		minigameSymbolInfo = "";
	}

	// Every wild on the winning part of a line doubles that line.
	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		decimal value = base.GetLineValue(line, winningSymbols);
		if (value <= 0)
		{
			return value;
		}
		bool allWild = true;
		for (int c = 0; c < numberOfReels && winningSymbols[c] >= 0; c++)
		{
			if (IsWild(slotResults[c, line[c]]))
			{
				value *= 2;
			}
			else
			{
				allWild = false;
			}
		}
		// Three diamonds pay their own prize, not a doubled one.
		return allWild ? payoutData[SYMBOL_WILD][numberOfReels - 2] * spinBetLevel : value;
	}

	private decimal CalcLineTotal()
	{
		decimal total = 0;
		int[] unused = new int[numberOfReels];
		for (int l = 0; l < numberOfLines; l++)
		{
			total += GetLineValue(lineStrings[l], unused);
		}
		return total;
	}

	// As SuperWoman's nudge: the nudge is a respin that moves one reel by its steps while the other reels hold.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		for (int c = 0; c < numberOfReels; c++)
		{
			reelNudgeSteps[c] = 0;
			reelsLocked[c] = false;
		}
		nudging = false;
		if (spinType != SpinType.NORMAL || SlotsEngine.Instance.debugForceFixed || CalcLineTotal() > 0 || RandomSet.singleInRange(0, 99) >= NUDGE_CHANCE)
		{
			return;
		}
		// The nudge is one step up or down on one reel.
		int reel = RandomSet.singleInRange(0, numberOfReels - 1);
		reelNudgeSteps[reel] = RandomSet.singleInRange(0, 1) == 0 ? -1 : 1;
		nudging = true;
		for (int c = 0; c < numberOfReels; c++)
		{
			reelsLocked[c] = c != reel;
		}
		InsertToken(SpinType.RESPIN, spinBetLevel, 1);
	}
}
