// Line slot whose free spins turn every bonus symbol into a star on the bonus bar and one more free spin.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// accumulatedFreespinSymbols is cleared in PrepMachine before any spin that is not a free spin and
/// grows in ActuateResults during free spins, so it holds the bonus symbols of the current series
/// only.
/// </summary>
public class ReelsOneSlotMachine : SlotMachine
{
	// Bonus symbols collected in the current free spin series; each lit a star and gave a spin.
	public int accumulatedFreespinSymbols = 0;

	protected override void InitMachineData()
	{
		type = MachineType.ReelsOne;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3600m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 3;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("06 01 01 09 04 02 bo 01 07 02 03 07 05 05 01 06 02 04 05 02 04 03 08 03 04 06 03 09 04 06 02 03 08 bo 05 01 02 07 03 01"),
			SlotMachineData.Strip("01 03 06 06 08 03 08 wi wi bo 01 07 01 09 04 mg 09 03 04 01 06 04 02 05 04 02 03 03 bo 01 07 02 01 06 05 07 mg 02 02 02 03 05 05 04"),
			SlotMachineData.Strip("mg 01 01 02 04 07 mg 03 02 06 09 05 01 06 06 08 01 03 04 02 07 05 01 06 01 03 02 wi 03 03 04 bo 04 wi 08 04 03 bo 02 09 05 07 02 05"),
			SlotMachineData.Strip("08 wi 03 bo 04 01 05 06 07 01 02 02 06 bo 08 01 04 04 03 05 07 05 03 01 04 02 mg 01 02 04 03 03 07 09 wi 09 02 01 03 02 06 06 mg 05"),
			SlotMachineData.Strip("06 09 03 03 07 05 07 wi 07 bo 03 08 06 05 05 02 bo 04 02 01 02 01 03 01 02 06 01 09 06 01 03 02 04 08 05 01 04 wi 02 04 04 03"),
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
		payoutData.Add("mg", SlotMachineData.Pays(0, 1, 2, 5));

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* each bonus symbol in free spins adds a spin";
		minigameSymbolInfo = "Trigger the minigame\n* 3 symbols on reels 2, 3 and 4";
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		// A new series counts from zero; during free spins the total carries over from spin to
		// spin.
		if (spinType != SpinType.FREESPIN)
		{
			accumulatedFreespinSymbols = 0;
		}
	}

	protected override void TallyFreespinFeature()
	{
		// Outside free spins the base class decides whether the bonus symbols trigger a series.
		if (spinType != SpinType.FREESPIN)
		{
			base.TallyFreespinFeature();
			return;
		}
		// During free spins each bonus symbol is one more spin instead of a new series.
		freespinHitCreditValue = 0;
		// No new series starts inside one; each bonus symbol adds a spin instead, so two bonus
		// symbols on a free spin give two more spins and no credit value.
		freespinFeatureTriggered = false;
		freespinsGained = numFreespinSymbols;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				// Bonus cells are flagged in both the line and scatter winning grids although they
				// pay nothing here.
				if (slotResults[reel, row] == SYMBOL_FREESPIN)
				{
					slotWinningSymbols[reel, row] = scatterWinningSymbols[reel, row] = true;
				}
			}
		}
	}

	protected override void ActuateResults()
	{
		if (spinType == SpinType.FREESPIN)
		{
			// The count is added before base.ActuateResults runs, so the total already includes
			// this spin's bonus symbols when the base step acts on the results.
			accumulatedFreespinSymbols += numFreespinSymbols;
		}
		base.ActuateResults();
	}
}
