// Line slot whose middle reels carry stacks of three wilds.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only sets the machine's data; spinning and paying come from SlotMachine.
/// </summary>
public class StackedSlotMachine : SlotMachine
{
	protected override void InitMachineData()
	{
		type = MachineType.Stacked;
		numberOfReels = 5;
		numberOfRows = 3;
		// Pays along the fixed lines in lineStrings rather than by ways.
		waysPay = false;
		hitrateAvg = 0.3600m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		// 99 is more than the 15 cells of a 5 by 3 window.
		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Twenty lines of five digits each, one row index per reel from 0 to 2; "11111" runs along
		// the middle row.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		// The three middle strips hold runs of "wi wi wi", the stacks of wilds; the last strip has
		// single wilds only.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("01 02 bo 07 02 03 05 01 04 07 06 07 01 02 04 04 05 09 03 02 01 06 02 05 09 08 08 03 03 05 bo 06 06 01 03 03 01 02 04 04"),
			SlotMachineData.Strip("02 08 08 05 07 06 01 03 wi wi wi wi 06 03 04 04 09 03 01 03 wi 04 02 01 06 04 wi wi wi bo 01 04 07 09 bo 02 03 02 01 07 05 01 06 05 02 05 02 03"),
			SlotMachineData.Strip("05 02 04 04 02 09 02 01 wi 03 03 07 02 02 06 05 01 07 02 wi wi wi 08 01 bo 05 06 08 03 09 03 01 03 bo 07 01 wi wi wi 04 04 wi 06 01 03 05 06 04"),
			SlotMachineData.Strip("03 06 01 04 04 07 01 02 07 bo 05 09 07 02 04 wi wi wi 01 08 wi 06 01 01 09 bo 05 08 02 03 02 06 wi wi wi 01 02 03 03 wi 04 05 06 04 03 02 05 03"),
			SlotMachineData.Strip("04 09 04 05 06 02 04 03 08 02 03 wi 02 01 bo 09 03 06 07 06 02 01 07 01 01 05 07 01 02 03 04 01 03 05 02 06 03 04 08 bo wi 05"),
		};

		// Four pays per symbol, lowest first; only 08, 09 and wi pay in the first slot.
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
		// The bonus symbol's pays are built with SlotMachineData.Pays instead of a literal array.
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));

		// Display text only; the free spin count shown is not set here.
		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}
}
