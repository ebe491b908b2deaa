// Ways slot whose free spins pay double.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SailingShipSlotMachine : SlotMachine
{
	protected override void InitMachineData()
	{
		type = MachineType.SailingShip;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = true;
		hitrateAvg = 0.3600m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Lines turns each word into one line by row per reel, so these three words give rows 0, 1
		// and 2, each straight across all five reels.
		lineStrings = SlotMachineData.Lines("00000 11111 22222");
		// One strip per reel, five in all, read as space-separated symbol codes that mix "wi" and
		// "bo" among 01 to 09.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("03 09 03 05 bo 01 02 03 05 06 06 02 01 09 05 03 03 04 04 06 01 04 07 02 04 03 02 02 08 04 08 06 bo 01 01 02 05 01 07 07"),
			SlotMachineData.Strip("03 09 01 04 03 02 07 09 03 04 wi 02 05 03 06 01 05 03 06 02 02 01 bo 01 06 07 04 04 02 08 04 07 08 01 wi 03 bo 05 02 06 05 01"),
			SlotMachineData.Strip("wi 06 02 bo 07 01 03 03 05 05 02 02 04 01 07 01 09 03 01 05 04 05 02 02 06 09 03 04 03 08 02 06 04 bo 01 08 03 wi 07 06 04 01"),
			SlotMachineData.Strip("07 07 02 09 02 02 08 05 bo wi 01 wi 04 05 01 02 01 06 02 03 04 bo 06 03 03 07 09 04 02 01 05 03 04 06 08 01 03 05 01 06 03 04"),
			SlotMachineData.Strip("bo 07 06 08 01 03 02 03 02 07 05 06 02 03 06 wi 01 09 04 wi bo 08 05 03 01 04 05 04 02 03 04 09 06 02 05 01 02 07 04 01 03 01"),
		};

		payoutData.Add("01", new int[] { 0, 1, 2, 5 });
		payoutData.Add("02", new int[] { 0, 1, 2, 5 });
		payoutData.Add("03", new int[] { 0, 1, 3, 8 });
		payoutData.Add("04", new int[] { 0, 1, 3, 8 });
		payoutData.Add("05", new int[] { 0, 2, 5, 12 });
		payoutData.Add("06", new int[] { 0, 2, 5, 12 });
		payoutData.Add("07", new int[] { 0, 3, 8, 20 });
		payoutData.Add("08", new int[] { 0, 4, 10, 30 });
		payoutData.Add("09", new int[] { 1, 5, 15, 50 });
		// The wild's table is all zeros, so it earns nothing by itself.
		payoutData.Add("wi", new int[] { 0, 0, 0, 0 });
		// Pays stretches these four values to 16 entries by repeating the last one, so entries 3
		// to 15 all hold 500.
		payoutData.Add("bo", SlotMachineData.Pays(0, 50, 125, 500));

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* free spins pay double";
		minigameSymbolInfo = "";
	}

	/// <summary>
	/// RollPrizes multiplies a prize factor by the bet level and this value: factor 2 at bet level
	/// 1 gives 50.
	/// </summary>
	public override decimal betBaseMult
	{
		get { return 25m; }
	}

	protected override decimal scatterPayoutMult
	{
		get { return 1m; }
	}

	protected override void SetMultiplier()
	{
		// Free spins double credit wins, which matches the text shown for the free spin symbol;
		// every other spin type pays 1x.
		creditWinningsMult = spinType == SpinType.FREESPIN ? 2 : 1;
	}
}
