// Line slot whose top symbols and wilds lock in place when three or more land; the other cells respin, and every new lock refills the respins.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlatoSlotMachine : SlotMachine
{
	/// <summary>
	/// The respin count a round gets when it starts and again whenever a spin adds a new lock.
	/// </summary>
	private const int RESPINS = 3;
	private const int SYMBOLS_TO_LOCK = 3;
	/// <summary>
	/// Cells showing this symbol lock, and so do wild cells.
	/// </summary>
	private const string TOP_SYMBOL = "09";

	// Respins left in the current lock-and-respin round.
	public int respinFeatureSpins = 0;

	protected override void InitMachineData()
	{
		type = MachineType.Plato;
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

		// Each five-character string gives one row index from 0 to 2 for each of the five reels,
		// so "01210" runs along rows 0, 1, 2, 1, 0.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00100 22122 10001 12221 10101 12121 01010 21212 11011 11211 01110 21112 02020 20202 02120");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("02 06 01 04 03 03 03 03 07 03 bo 06 06 09 07 bo 02 03 04 01 02 09 07 02 01 01 02 05 08 08 06 02 05 05 04 01 04 05 01 04"),
			SlotMachineData.Strip("04 07 05 bo 08 02 03 05 01 04 05 04 09 01 07 wi 05 01 08 03 09 wi 06 06 01 02 03 02 02 07 bo 06 02 03 01 03 04 04 01 02 06 03"),
			SlotMachineData.Strip("01 08 03 06 08 04 bo 01 02 04 wi 03 03 07 05 05 03 04 09 04 01 02 09 01 05 02 02 03 05 wi 01 02 06 01 04 07 06 bo 03 06 07 02"),
			SlotMachineData.Strip("08 03 08 04 09 01 04 06 05 01 07 bo 07 01 03 03 01 02 05 09 05 05 03 07 wi bo wi 01 06 04 01 04 03 02 02 03 04 06 02 02 02 06"),
			SlotMachineData.Strip("04 09 01 bo 01 03 03 02 02 07 05 01 02 01 03 07 06 bo 07 03 08 01 04 02 04 05 03 02 05 06 09 wi 03 04 01 06 04 06 wi 02 08 05"),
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

	// Locked cells keep their symbol whatever the reel shows.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		// The copy has to be taken before the base call refills slotResults, because locked cells
		// are restored from it afterwards.
		string[,] kept = (string[,])slotResults.Clone();
		base.SetSlotResults(debugResults);
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (symbolsLocked[reel, row])
				{
					// The locked cell takes back its old symbol, so it stays lockable and counts
					// in this spin's result.
					SetSymbol(reel, row, kept[reel, row]);
				}
			}
		}
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		// Tournament and free spins neither start a round nor spend one, and they leave any locks
		// as they are.
		if (spinType == SpinType.TOURNAMENT || spinType == SpinType.FREESPIN)
		{
			return;
		}
		bool inRound = spinType == SpinType.RESPIN;
		// Outside a round, a spin needs at least three lockable cells in the grid to start one,
		// for example two 09s and one wild.
		if (!inRound && CountLockable() < SYMBOLS_TO_LOCK)
		{
			return;
		}
		int newLocks = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				// Cells that are already locked are skipped, so newLocks counts only the locks
				// this spin adds.
				if (!symbolsLocked[reel, row] && IsLockable(slotResults[reel, row]))
				{
					symbolsLocked[reel, row] = true;
					newLocks++;
				}
			}
		}
		// A new round, or a respin that locks something, refills the count to 3. Otherwise the
		// count drops by one, so 3 becomes 2 and then 1.
		if (!inRound || newLocks > 0)
		{
			respinFeatureSpins = RESPINS;
		}
		else
		{
			respinFeatureSpins--;
		}
		// Each continuing respin queues one respin token at the same bet level. The round ends
		// when no respins are left, when all 15 cells are locked, or when free spins have
		// triggered. At the end, every lock is cleared.
		if (respinFeatureSpins > 0 && !AllLocked() && !freespinFeatureTriggered)
		{
			InsertToken(SpinType.RESPIN, spinBetLevel, 1);
		}
		else
		{
			respinFeatureSpins = 0;
			for (int reel = 0; reel < numberOfReels; reel++)
			{
				for (int row = 0; row < numberOfRows; row++)
				{
					symbolsLocked[reel, row] = false;
				}
			}
		}
	}

	private bool IsLockable(string symbol)
	{
		return symbol == TOP_SYMBOL || symbol == SYMBOL_WILD;
	}

	private int CountLockable()
	{
		int count = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (IsLockable(slotResults[reel, row]))
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Returns true only when every cell of the grid is locked, which leaves nothing to respin.
	/// </summary>
	private bool AllLocked()
	{
		foreach (bool locked in symbolsLocked)
		{
			if (!locked)
			{
				return false;
			}
		}
		return true;
	}
}
