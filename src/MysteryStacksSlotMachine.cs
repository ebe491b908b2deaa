// Line slot whose reels carry stacks of mystery symbols that each turn into one symbol, chosen per reel, when the reels stop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MysteryStacksSlotMachine : SlotMachine
{
	/// <summary>
	/// The code "my" as it appears in the reel strips; only cells holding it are replaced after the
	/// base draw.
	/// </summary>
	private const string SYMBOL_MYSTERY = "my";

	// What each reel's mystery stack became this spin.
	public string[] mysterySymbols = new string[5];

	protected override void InitMachineData()
	{
		type = MachineType.MysteryStacks;
		// mysterySymbols holds 5 entries indexed by reel, so this count cannot grow without
		// resizing that array.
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

		// Each five-digit group is one line, giving the row (0 to 2) on each reel.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		// Every strip carries two runs of three "my", as tall as the three rows, so one run can
		// fill a reel's whole view.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("06 bo my my my 02 06 09 03 05 05 02 04 01 08 07 bo 01 04 09 03 07 02 01 02 my my my 03 05 06 03 03 07 01 03 08 01 02 06 04 04 04 02 01 05"),
			SlotMachineData.Strip("07 my my my 07 07 04 04 02 03 bo 02 04 05 02 02 01 05 09 01 03 09 06 03 03 06 wi 05 my my my bo 01 08 01 08 02 06 06 03 04 01 05 04 01 03 02"),
			SlotMachineData.Strip("08 bo my my my wi 03 02 06 05 07 04 02 04 01 04 02 01 01 03 02 06 03 05 02 03 04 05 04 01 bo 07 01 06 02 01 09 03 03 06 07 09 my my my 05 08"),
			SlotMachineData.Strip("04 02 02 05 09 04 01 03 02 bo 03 04 08 my my my 03 05 03 05 01 03 wi 06 01 03 my my my 02 04 07 06 01 02 09 06 07 06 01 02 01 bo 05 08 04 07"),
			SlotMachineData.Strip("wi 05 04 02 04 06 02 05 02 08 06 01 07 04 01 08 02 09 03 03 03 01 01 01 06 bo my my my 07 02 09 07 05 05 03 01 06 bo 03 03 02 04 04 my my my"),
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

	/// <summary>
	/// One symbol is drawn per reel even when that reel shows no mystery cell, so after the call
	/// every slot of mysterySymbols holds this spin's choice. All "my" cells on a reel take that
	/// reel's one symbol, so a stack in view shows a single symbol throughout, while each reel
	/// draws independently of the others.
	/// </summary>
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			// singleInRange(0, 9) returning 0 gives a wild; the range is wider than the (0, 4) the
			// flip machine uses.
			mysterySymbols[reel] = RandomSet.singleInRange(0, 9) == 0 ? SYMBOL_WILD : RandomLineSymbol();
			for (int row = 0; row < numberOfRows; row++)
			{
				// The raw result is tested cell by cell, so replacing one cell does not affect the
				// test on the next.
				if (slotResults[reel, row] == SYMBOL_MYSTERY)
				{
					SetSymbol(reel, row, mysterySymbols[reel]);
				}
			}
		}
	}
}
