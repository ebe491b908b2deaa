// Line slot whose flip symbols turn over into a line symbol or a wild after the reels stop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MysteryStacks2SlotMachine : SlotMachine
{
	/// <summary>
	/// The code "fl" as it appears in the reel strips; SetSlotResults looks for it in the raw
	/// results before replacing it.
	/// </summary>
	private const string SYMBOL_FLIP = "fl";

	// The cells that flipped this spin.
	public bool[,] flippingSymbols = new bool[5, 3];

	protected override void InitMachineData()
	{
		// MachineTypeDefinition.Current loads the free spin UI asset by this type's name, so this
		// value picks which asset the machine gets.
		type = MachineType.MysteryStacks2;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3600m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		// 99 is more than the 15 cells a 5 by 3 screen holds.
		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Each five-digit group is one line, giving the row (0 to 2) on each reel in turn; there
		// are 20 lines here.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("05 01 04 06 08 06 01 03 fl 07 01 08 06 09 02 01 04 bo 03 04 05 05 02 04 03 01 03 03 fl 04 02 bo fl 02 06 07 07 02 09 03 02 05 01"),
			SlotMachineData.Strip("01 02 bo 04 08 09 05 02 03 01 wi 06 03 02 06 fl 03 03 03 05 02 01 04 01 02 08 wi fl bo 05 04 01 06 07 03 01 04 fl 09 05 07 06 04 02 07"),
			SlotMachineData.Strip("01 04 01 bo 03 07 03 fl 01 09 02 05 06 06 09 05 wi 02 05 04 wi 05 02 03 02 04 02 03 06 08 03 bo 04 01 fl 04 08 02 fl 03 06 07 07 01 01"),
			SlotMachineData.Strip("01 02 05 bo 02 02 01 02 01 05 05 04 08 01 03 04 03 03 06 bo 08 04 07 06 02 06 07 03 05 fl 01 04 09 fl 03 03 09 wi 07 wi 06 01 fl 04 02"),
			SlotMachineData.Strip("01 01 05 fl 02 02 03 bo 04 05 04 05 06 03 05 04 wi wi 07 03 08 02 03 07 04 09 07 03 08 03 09 06 fl 01 bo 01 01 02 01 fl 04 02 02 06 06"),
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

		// This text is not built from freespinSymbolsToTrigger, so changing the trigger count
		// means editing the text too.
		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}

	/// <summary>
	/// Runs after the base has filled slotResults. Every cell's flag is rewritten, false included,
	/// so flags from the previous spin never remain. flippingSymbols is fixed at 5 by 3, matching
	/// numberOfReels and numberOfRows set above, so those counts cannot grow without resizing it.
	/// </summary>
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				// The raw result is tested before SetSymbol overwrites the cell, which is why the
				// flag is set first.
				flippingSymbols[reel, row] = slotResults[reel, row] == SYMBOL_FLIP;
				if (flippingSymbols[reel, row])
				{
					// Each flipped cell draws on its own: singleInRange(0, 4) returning 0 makes a
					// wild, anything else a random line symbol, so two flips in one spin can land
					// on different symbols.
					SetSymbol(reel, row, RandomSet.singleInRange(0, 4) == 0 ? SYMBOL_WILD : RandomLineSymbol());
				}
			}
		}
	}
}
