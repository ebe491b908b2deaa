// Line slot with stacked wilds that, when they show in part, are nudged to fill their reel while the other reels hold for a respin.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuperWomanSlotMachine : SlotMachine
{
	protected override void InitMachineData()
	{
		type = MachineType.SuperWoman;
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

		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("04 01 05 01 03 02 09 bo 04 07 07 08 05 06 02 06 03 01 04 02 03 04 03 01 06 05 02 01 03 02 01 09 03 06 07 08 05 02 04 bo"),
			SlotMachineData.Strip("03 01 01 07 04 09 wi wi wi 01 01 07 01 04 03 03 04 06 05 08 08 07 02 06 bo 05 wi wi wi 06 04 09 03 04 02 05 03 03 bo 02 01 06 02 02 05 02"),
			SlotMachineData.Strip("06 01 03 05 05 wi wi wi 01 04 wi wi wi 02 02 04 02 04 04 09 bo 06 03 02 03 08 05 04 01 07 06 01 03 06 03 07 05 03 08 09 02 02 07 01 01 bo"),
			SlotMachineData.Strip("01 02 03 01 06 01 05 05 01 02 04 wi wi wi 06 03 08 02 04 03 01 07 04 03 06 02 06 bo 05 02 09 03 04 03 07 bo 02 09 01 wi wi wi 05 04 07 08"),
			SlotMachineData.Strip("06 04 06 04 03 05 09 06 08 07 09 wi wi wi 08 03 04 06 04 05 bo 02 05 02 01 01 07 02 02 07 05 bo 01 03 02 03 02 wi wi wi 01 04 03 03 01 01"),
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

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		if (spinType != SpinType.RESPIN)
		{
			ClearNudge();
		}
	}

	// A wild stack that shows only in part is nudged to fill its reel; the other reels hold for one respin. Only a base-game
	// spin that starts no free spins respins, as Sharknado's: the engine chains no free spin after a respin.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if ((spinType != SpinType.NORMAL && spinType != SpinType.BONUS) || freespinFeatureTriggered)
		{
			ClearNudge();
			return;
		}
		bool any = false;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelNudgeSteps[reel] = NudgeStepsForWilds(reel);
			any |= reelNudgeSteps[reel] != 0;
		}
		if (!any)
		{
			return;
		}
		nudging = true;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelsLocked[reel] = reelNudgeSteps[reel] == 0;
		}
		InsertToken(SpinType.RESPIN, spinBetLevel, 1);
	}

	// The shortest move of the strip that shows wilds on every row of a reel that shows some; 0 for none.
	protected int NudgeStepsForWilds(int reel)
	{
		int shown = 0;
		for (int row = 0; row < numberOfRows; row++)
		{
			if (slotResults[reel, row] == SYMBOL_WILD)
			{
				shown++;
			}
		}
		if (shown == 0 || shown == numberOfRows)
		{
			return 0;
		}
		for (int distance = 1; distance < numberOfRows; distance++)
		{
			if (WildsFrom(reel, distance))
			{
				return distance;
			}
			if (WildsFrom(reel, -distance))
			{
				return -distance;
			}
		}
		return 0;
	}

	private bool WildsFrom(int reel, int offset)
	{
		for (int row = 0; row < numberOfRows; row++)
		{
			if (GetSymbol(reel, row + offset) != SYMBOL_WILD)
			{
				return false;
			}
		}
		return true;
	}

	protected void ClearNudge()
	{
		nudging = false;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelNudgeSteps[reel] = 0;
			reelsLocked[reel] = false;
		}
	}
}
