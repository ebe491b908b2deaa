// Age 3 of the Ages series: a 20-line slot with wilds on the middle reels and free spins from three bonus symbols on reels 1, 3 and 5.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data-only subclass: the override assigns the SlotMachine fields, keeping the shared lines and
/// pays and supplying its own strips.
/// </summary>
public class Age3SlotMachine : SlotMachine
{
	protected override void InitMachineData()
	{
		type = MachineType.Age3;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		// 0.32, two hundredths below Age1 and one above Age4.
		hitrateAvg = 0.3200m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		// 99 exceeds the 15 cells visible at once; minigameSymbolInfo is empty.
		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Twenty five-digit patterns, a 0–2 digit for each reel; "21012" reads 2, 1, 0, 1, 2
		// across the reels.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		// Unlike Age1 and Age2, reel 3 places wi before bo, at its sixth and twenty-third stops.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("05 06 04 03 01 07 02 03 08 03 02 05 02 02 04 04 10 01 02 03 04 08 01 06 01 01 05 03 07 09 01 07 09 04 bo 05 02 01 03 06"),
			SlotMachineData.Strip("01 05 03 04 07 01 04 08 01 02 04 02 05 01 06 08 03 04 04 02 07 05 02 03 01 02 03 wi 09 01 05 06 01 03 09 02 10 06 07 03"),
			SlotMachineData.Strip("04 01 04 03 02 wi 03 06 05 02 01 04 05 03 01 01 05 05 02 07 07 08 bo 04 09 10 09 01 02 06 02 03 07 03 08 01 03 04 01 06"),
			SlotMachineData.Strip("03 03 07 05 02 01 09 09 06 05 02 wi 01 01 03 03 08 05 02 03 06 08 02 05 03 01 04 04 02 06 04 01 01 04 02 04 07 01 10 07"),
			SlotMachineData.Strip("09 07 01 01 04 08 03 02 09 03 03 06 02 01 06 07 02 04 02 07 05 01 bo 08 01 05 03 10 05 04 04 01 03 02 05 06 03 02 04 01"),
		};

		// Same four-value arrays as the other machines, rising with the code up to wi's 2500 in
		// the last column.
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
		// bo's pays come from SlotMachineData.Pays, not an int[] literal.
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));

		// Display text; no spin count is set in this method.
		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}
}
