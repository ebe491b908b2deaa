// Three-row slot whose rows are its lines: a bad symbol cuts its row off from that reel on, and a spin that wins with every row clear respins free.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PitsSlotMachine : SlotMachine
{
	/// <summary>
	/// The code "ba"; these cells stay in the results, and only the reel of the first one per row
	/// is recorded.
	/// </summary>
	private const string SYMBOL_BAD = "ba";

	// For each row, the reel of the first bad symbol on it, or -1 when the row is clear.
	public int[] badSymbolReels = new int[] { -1, -1, -1 };

	protected override void InitMachineData()
	{
		type = MachineType.Pits;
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

		// Three lines, each a whole row: "00000" is row 0 on all five reels, "11111" row 1,
		// "22222" row 2.
		lineStrings = SlotMachineData.Lines("00000 11111 22222");
		// Each strip carries two "ba".
		reelsData = new string[][]
		{
			SlotMachineData.Strip("02 01 04 02 ba 03 02 05 06 03 08 06 bo 05 07 03 08 04 02 02 09 06 04 09 07 03 03 05 04 bo 01 06 04 05 02 03 01 01 ba 07 01 01"),
			SlotMachineData.Strip("09 04 05 01 03 03 06 08 06 02 06 05 02 02 01 bo 01 01 07 03 04 03 08 04 04 02 02 01 bo 09 wi 03 05 02 ba 07 04 07 06 05 ba wi 03 01"),
			SlotMachineData.Strip("04 05 03 wi 04 05 01 07 01 07 03 01 05 09 03 02 02 06 03 03 wi bo 05 06 02 01 02 02 01 06 ba 04 02 09 08 bo 08 06 04 04 07 03 ba 01"),
			SlotMachineData.Strip("05 01 bo 04 04 06 04 02 07 04 05 02 03 05 01 03 06 06 ba 05 wi 03 01 ba 01 01 04 07 08 09 bo 06 03 08 02 wi 02 03 03 09 02 02 07 01"),
			SlotMachineData.Strip("04 bo 03 01 03 ba 02 06 02 07 07 05 ba 02 08 02 05 05 03 02 03 09 04 07 05 01 06 04 wi 01 wi bo 03 03 02 06 04 04 01 09 01 08 01 06"),
		};

		// Symbols 01 to 04 pay more here than on the twenty-line machines, for example 0, 5, 15,
		// 60 for 01 against 0, 2, 5, 20 there.
		payoutData.Add("01", new int[] { 0, 5, 15, 60 });
		payoutData.Add("02", new int[] { 0, 5, 15, 60 });
		payoutData.Add("03", new int[] { 0, 8, 25, 90 });
		payoutData.Add("04", new int[] { 0, 8, 25, 90 });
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
	/// Rewrites badSymbolReels for every row on each spin, after the base has filled slotResults.
	/// The array has three slots, matching numberOfRows.
	/// </summary>
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int row = 0; row < numberOfRows; row++)
		{
			// Reset first, so a row that is clear this spin does not keep the reel recorded on the
			// last spin.
			badSymbolReels[row] = -1;
			for (int reel = 0; reel < numberOfReels; reel++)
			{
				if (slotResults[reel, row] == SYMBOL_BAD)
				{
					badSymbolReels[row] = reel;
					// Only the first bad reel counts: with "ba" on reels 1 and 3 of row 2
					// (zero-based), badSymbolReels[2] is 1.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Base actuation runs first; after it, only a NORMAL spin can add a respin, so respins and
	/// other spin types never chain another one from here.
	/// </summary>
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType != SpinType.NORMAL)
		{
			return;
		}
		// A single bad symbol in any row cancels the respin, whatever the win.
		foreach (int reel in badSymbolReels)
		{
			if (reel != -1)
			{
				return;
			}
		}
		// A paying spin that did not trigger free spins gets a RESPIN token at the same bet level;
		// for example, all rows at -1, a payout of 40 and no trigger inserts the token.
		if (CalcPayout() > 0 && !freespinFeatureTriggered)
		{
			InsertToken(SpinType.RESPIN, spinBetLevel, 1);
		}
	}
}
