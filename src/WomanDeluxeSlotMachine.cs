// The deluxe SuperWoman machine: its nudging wild stacks, and in free spins wilds on reels 2 and 4 expand over the reel.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps SuperWomanSlotMachine's behaviour and adds the free-spin expansion in SetSlotResults
/// below.
/// </summary>
public class WomanDeluxeSlotMachine : SuperWomanSlotMachine
{
	protected override void InitMachineData()
	{
		type = MachineType.WomanDeluxe;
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
		// Reels 2 to 5 hold runs of three "wi" in a row, which give the stacked wilds. Reel 1 has
		// no wild at all.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("07 03 08 09 06 08 01 01 05 bo 02 06 05 02 03 04 04 05 03 01 03 02 07 05 02 03 07 04 01 02 01 09 02 03 01 bo 04 04 06 06"),
			SlotMachineData.Strip("05 09 wi 04 08 02 06 01 05 01 03 bo 08 04 wi wi wi 06 04 02 07 05 01 04 09 02 01 02 03 01 07 02 03 05 01 02 wi wi wi 06 07 bo 03 03 06 03 04"),
			SlotMachineData.Strip("09 08 03 01 05 04 02 01 03 01 04 07 bo wi wi wi 03 05 06 06 bo 02 05 03 wi wi wi 04 06 07 06 02 01 02 03 09 08 wi 02 07 02 03 05 04 04 01 01"),
			SlotMachineData.Strip("07 02 05 06 03 02 08 02 wi wi wi 06 wi wi wi 01 05 01 06 07 01 05 06 03 09 02 03 04 04 01 07 wi 09 bo 03 04 04 08 03 02 04 bo 05 01 03 01 02"),
			SlotMachineData.Strip("03 03 01 bo 03 06 04 01 05 04 05 03 bo 01 wi 07 05 06 wi wi wi 02 07 01 08 09 03 wi wi wi 09 02 03 02 04 02 02 04 06 05 01 02 01 07 06 04 08"),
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

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* wilds on reels 2 and 4 expand";
		minigameSymbolInfo = "";
	}

	/// <summary>
	/// Runs after the base method has picked the result. During free spins, any wild on the second
	/// or fourth reel turns that whole reel wild.
	/// </summary>
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		// Cleared on every spin so a flag set by an earlier free spin does not carry over. Only
		// reels 1 and 3 have their own flags reset in the loop.
		isAnyReelExpanding = false;
		// Starting at 1 and stepping by 2 on five reels visits only indices 1 and 3, the second
		// and fourth reels.
		for (int reel = 1; reel < numberOfReels; reel += 2)
		{
			reelsExpanding[reel] = false;
			// Outside free spins the flags stay cleared and the symbols are left as the base
			// method set them.
			if (spinType != SpinType.FREESPIN)
			{
				continue;
			}
			// Rows are scanned from 0 upward, so the first wild found decides the row the
			// expansion starts from.
			for (int row = 0; row < numberOfRows; row++)
			{
				if (slotResults[reel, row] != SYMBOL_WILD)
				{
					continue;
				}
				reelsExpanding[reel] = true;
				// For example, wilds at rows 1 and 2 give rowToExpandFrom = 1.
				rowToExpandFrom[reel] = row;
				isAnyReelExpanding = true;
				for (int fill = 0; fill < numberOfRows; fill++)
				{
					// Every row is written through SetSymbol, including the row that already held
					// the wild.
					SetSymbol(reel, fill, SYMBOL_WILD);
				}
				// Once one wild has expanded, the whole reel is wild, so the other rows need no
				// further check.
				break;
			}
		}
	}
}
