// Line slot whose wilds on the three middle reels expand over the whole reel, which then stays while the other reels respin.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds expanding wilds and respins on top of SlotMachine's data-driven spin.
/// </summary>
public class StarburstSlotMachine : SlotMachine
{
	protected override void InitMachineData()
	{
		type = MachineType.Starburst;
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
		// The first strip has no wild and each of the others has one. A wild on the last reel
		// stays single, because only the three middle reels expand.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("05 01 06 07 02 03 02 02 01 04 07 06 06 05 08 01 02 01 07 09 03 01 04 03 02 05 09 03 bo 01 03 04 05 06 bo 03 04 04 08 02"),
			SlotMachineData.Strip("07 03 02 01 04 09 03 04 02 08 05 01 06 04 01 01 06 04 05 03 02 07 01 03 04 02 05 bo 02 05 wi bo 03 08 03 09 06 07 02 01 06"),
			SlotMachineData.Strip("03 03 02 01 05 05 02 06 06 02 03 04 09 05 06 05 09 02 03 03 08 06 02 01 bo 01 04 08 wi 04 04 02 07 07 bo 03 01 04 01 07 01"),
			SlotMachineData.Strip("08 06 01 06 02 02 01 08 04 01 09 bo 02 07 03 01 05 07 01 03 03 03 07 09 wi 01 03 05 bo 03 04 06 02 04 04 05 05 02 02 06 04"),
			SlotMachineData.Strip("07 07 bo 02 08 01 09 06 04 bo 05 06 04 02 03 01 04 wi 03 01 05 04 08 04 07 05 01 03 06 05 01 03 01 03 09 02 06 03 02 02 02"),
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

	protected override void PrepMachine()
	{
		// Reels locked by an expansion stay locked through the respin that follows it and are
		// freed on any other kind of spin.
		base.PrepMachine();
		// Only a respin keeps the expanded reels of the spin before.
		if (spinType != SpinType.RESPIN)
		{
			ReleaseReels();
		}
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		// Cleared first so flags from the last spin never carry over.
		isAnyReelExpanding = false;
		// With 5 reels this visits reels 1 to 3.
		for (int reel = 1; reel < numberOfReels - 1; reel++)
		{
			reelsExpanding[reel] = false;
			// An already locked reel was expanded earlier. It is skipped, so it is never marked
			// again.
			if (reelsLocked[reel])
			{
				continue;
			}
			for (int row = 0; row < numberOfRows; row++)
			{
				if (slotResults[reel, row] != SYMBOL_WILD)
				{
					continue;
				}
				reelsExpanding[reel] = true;
				// Rows are checked from 0 upward, so the first wild found is the one the expansion
				// starts from.
				rowToExpandFrom[reel] = row;
				isAnyReelExpanding = true;
				for (int fill = 0; fill < numberOfRows; fill++)
				{
					SetSymbol(reel, fill, SYMBOL_WILD);
				}
				// One wild is enough to fill the reel.
				break;
			}
		}
	}

	// A new expanded reel holds and the others respin once more, outside free spins and their trigger (the engine chains
	// no free spin after a respin).
	protected override void ActuateResults()
	{
		base.ActuateResults();
		// Worked case: a wild on reel 2 fills and locks it and queues a respin. If that respin
		// shows a wild on reel 3, reel 3 is locked too and another respin follows. The chain ends
		// on a respin with no new wild, and the reels are then released.
		if (isAnyReelExpanding && spinType != SpinType.TOURNAMENT && spinType != SpinType.FREESPIN && !freespinFeatureTriggered)
		{
			for (int reel = 1; reel < numberOfReels - 1; reel++)
			{
				if (reelsExpanding[reel])
				{
					reelsLocked[reel] = true;
				}
			}
			// Queues one respin at the same bet level.
			InsertToken(SpinType.RESPIN, spinBetLevel, 1);
		}
		else if (NextToken() != SpinType.RESPIN)
		{
			// Locks are kept while a respin is already queued.
			ReleaseReels();
		}
	}

	private void ReleaseReels()
	{
		// Frees every reel, including the outer ones that are never locked here.
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelsLocked[reel] = false;
		}
	}
}
