// The second werewolf machine: the pack attack of WerewolfSlotMachine on its own reels.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The win-streak respins come unchanged from WerewolfSlotMachine, because this class overrides
/// only the machine data.
/// </summary>
public class Werewolf2SlotMachine : WerewolfSlotMachine
{
	/// <summary>
	/// Does not call the base method, so every setting and every pay entry the machine needs is set
	/// again here.
	/// </summary>
	protected override void InitMachineData()
	{
		type = MachineType.Werewolf2;
		numberOfReels = 5;
		numberOfRows = 3;
		// Line pays, so only the nine lines below can pay, not every way across the reels.
		waysPay = false;
		hitrateAvg = 0.3600m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Each five-digit group gives the row to read on each of the five reels. For example,
		// "01210" reads row 0 on reel 1, row 1 on reel 2, row 2 on reel 3, then row 1 and row 0
		// again.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("09 03 04 01 05 09 02 08 06 bo 02 06 05 01 04 04 08 01 09 bo 03 03 07 03 02 05 05 07 06 04 03 01 01 02 06 08 02 07"),
			SlotMachineData.Strip("07 01 08 wi 03 06 03 01 09 05 03 bo wi 02 01 01 04 04 05 bo 09 06 06 05 09 07 03 05 02 02 04 02 01 03 04 02 08 07 06 08"),
			SlotMachineData.Strip("bo 07 03 02 04 07 06 01 02 05 02 wi 04 01 05 07 04 06 wi 01 bo 02 03 08 08 03 09 05 05 09 08 01 09 06 01 02 03 04 03 06"),
			SlotMachineData.Strip("01 03 08 06 08 01 09 05 05 02 03 04 06 01 wi bo 04 03 05 08 02 04 07 07 04 02 01 02 09 wi 07 02 05 01 03 03 06 06 bo 09"),
			SlotMachineData.Strip("03 05 05 07 01 04 06 03 wi 04 06 08 02 05 02 bo 01 03 05 09 06 08 08 09 01 01 02 07 04 04 07 01 wi 03 02 06 bo 02 03 09"),
		};

		// This pay table is the same as WerewolfSlotMachine's; only the reel strips and the line
		// set differ.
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
		// The bonus symbol's pays go through SlotMachineData.Pays, as in the base machine, and are
		// not a literal array.
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));

		// This is display text only. The trigger count it names comes from
		// freespinSymbolsToTrigger above.
		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}
}
