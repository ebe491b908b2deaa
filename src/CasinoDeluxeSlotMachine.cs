// Casino Deluxe slot: the Casino game with stacks of the top symbol; a winning spin with a wild respins with the wild reels held, and each respin in the streak multiplies its win by the streak length.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Configures a Casino variant whose respins multiply their wins: with streakMult at 1, the
/// inherited SetMultiplier makes a respin pay 1x its winning streak. Holding wild reels, ending the
/// streak and free spins all come from CasinoSlotMachine; this class only supplies the reels, lines
/// and pays.
/// </summary>
public class CasinoDeluxeSlotMachine : CasinoSlotMachine
{
	/// <summary>A respin's multiplier per win in the streak.</summary>
	protected override int streakMult { get { return 1; } }

	protected override void InitMachineData()
	{
		type = MachineType.CasinoDeluxe;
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

		// Each five-digit group is one line, giving its row on each reel from left to right.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		// Every strip has a block of three 10s. Wilds sit only on reels 2 to 4 and the single
		// bonus only on reels 1, 3 and 5, so three bonus symbols need those three reels together.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("02 03 08 01 02 04 09 03 03 03 04 04 07 03 02 01 02 01 06 01 01 05 07 03 05 09 07 01 bo 06 01 04 04 10 10 10 02 06 02 05 05 08"),
			SlotMachineData.Strip("01 04 01 02 07 05 01 02 wi 02 06 02 03 05 08 04 03 01 01 10 10 10 09 02 06 06 05 03 05 03 04 03 08 04 02 07 01 09 07 04 03 01"),
			SlotMachineData.Strip("10 10 10 04 01 05 05 02 01 02 02 04 08 02 04 06 04 03 01 04 05 03 02 06 03 02 01 07 03 05 09 01 bo 06 wi 07 07 01 01 03 09 08"),
			SlotMachineData.Strip("07 03 05 09 02 04 03 04 06 04 08 09 04 02 01 05 02 03 wi 06 03 01 05 03 01 01 05 08 01 01 02 06 02 03 02 07 10 10 10 07 01 04"),
			SlotMachineData.Strip("03 02 01 10 10 10 04 04 04 07 02 03 04 07 07 06 01 01 bo 08 06 09 02 03 03 08 03 01 05 02 03 05 02 09 06 05 05 02 01 01 01 04"),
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
		minigameSymbolInfo = "";
	}
}
