// Line slot where a winning spin rises again: it respins free with the win multiplier one higher, up to 5x, until a respin loses.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the machine data is overridden here; spin and respin handling come from
/// FlamingPhoenixSlotMachine.
/// </summary>
public class PhoenixDeluxeSlotMachine : FlamingPhoenixSlotMachine
{
	protected override void InitMachineData()
	{
		// MachineTypeDefinition.Current loads the free spin UI definition by this type's name, so
		// this must stay PhoenixDeluxe for this machine's own asset to load.
		type = MachineType.PhoenixDeluxe;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3600m;

		// Three matches the "3 symbols to trigger" in freespinSymbolInfo below; the text is
		// written separately and must be kept in step.
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		// The first strip holds no "wi", so wilds appear only on reels two to five; every strip
		// carries two "bo".
		reelsData = new string[][]
		{
			SlotMachineData.Strip("01 04 04 03 05 03 07 09 04 05 03 04 02 03 01 06 02 bo 01 06 08 02 09 05 02 06 06 05 02 02 01 01 03 04 07 08 07 03 01 bo"),
			SlotMachineData.Strip("wi bo 02 02 05 07 02 04 08 01 08 01 01 01 09 05 06 05 06 02 bo 06 07 04 07 06 03 03 wi 04 04 03 05 03 03 03 09 01 01 02 04 02"),
			SlotMachineData.Strip("04 07 02 01 03 06 01 02 02 03 07 03 04 06 04 01 04 05 03 wi 07 09 04 08 02 01 06 wi 05 05 02 bo 09 03 06 bo 01 08 05 03 01 02"),
			SlotMachineData.Strip("09 01 06 06 04 02 03 03 01 09 02 wi 08 02 05 04 04 bo 05 03 03 01 06 02 07 01 bo 03 02 05 wi 04 01 06 01 07 08 03 02 05 07 04"),
			SlotMachineData.Strip("03 05 08 02 02 04 03 bo 01 06 07 02 05 04 04 bo 01 01 03 07 06 05 07 04 03 06 09 01 03 06 05 03 01 04 wi wi 01 09 08 02 02 02"),
		};

		// These tables are the same as the mystery machines' tables; only the strips set this
		// machine apart.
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
}
