// Bees slot: 20 lines. A losing spin may get a swarm of random wilds that can turn it into a win, and during free spins every wild stays locked in place until they end.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hooks into four steps of the SlotMachine spin: PrepMachine clears wild locks outside free spins,
/// SetSlotResults forces locked cells back to wild, Tally may add the swarm and score again, and
/// ActuateResults locks each wild a free spin shows.
/// </summary>
public class BeesSlotMachine : SlotMachine
{
	/// <summary>Chance in percent that a losing base spin gets random wilds.</summary>
	private const int SWARM_CHANCE = 12;

	/// <summary>Cells the swarm turned wild on this spin.</summary>
	public bool[,] beeWilds { get; private set; }
	/// <summary>
	/// Set only by a Tally that placed a swarm; every Tally clears it first, so it describes the
	/// current spin alone.
	/// </summary>
	public bool beeWildsTriggered { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.Bees;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3300m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		// 99 is more than the 15 cells of a 5 by 3 grid, so a spin can never show that many
		// minigame symbols.
		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		// Each five-digit group is one line, giving a row index per reel: 01210 runs rows 0, 1, 2,
		// 1, 0 across reels 1 to 5.
		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		// bo stands once each on reels 1, 3 and 5, and wi once each on reels 2, 3 and 4.
		reelsData = new string[][]
		{
			SlotMachineData.Strip("04 02 01 02 04 08 04 04 03 bo 05 09 01 03 01 03 05 03 01 10 07 04 01 06 05 03 02 03 02 01 06 02 01 06 05 02 09 07 08 07"),
			SlotMachineData.Strip("07 03 09 04 06 01 01 02 03 03 04 04 03 09 10 03 02 04 08 05 08 01 01 02 07 02 01 03 02 05 01 02 01 04 06 07 05 wi 05 06"),
			SlotMachineData.Strip("10 07 09 05 01 01 06 05 08 02 03 bo 07 01 02 02 01 07 04 06 02 02 05 02 04 03 04 wi 01 03 01 03 03 04 09 04 05 03 01 06"),
			SlotMachineData.Strip("07 01 06 02 06 01 02 06 03 03 02 05 03 10 04 02 05 01 03 07 04 03 01 04 03 wi 05 01 08 09 05 09 01 04 07 02 04 01 02 08"),
			SlotMachineData.Strip("03 07 05 01 03 01 09 05 08 07 04 03 07 02 03 06 01 05 04 03 03 01 05 02 02 04 01 bo 02 01 06 09 10 01 02 06 02 04 04 08"),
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

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* wilds lock during free spins";
		minigameSymbolInfo = "";
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		// Same reel by row shape as slotResults, indexed [c, r].
		beeWilds = new bool[numberOfReels, numberOfRows];
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		// Only free spins keep their locks; any other spin type starts with every cell unlocked,
		// so wilds locked during free spins stop once they end.
		if (spinType != SpinType.FREESPIN)
		{
			for (int c = 0; c < numberOfReels; c++)
			{
				for (int r = 0; r < numberOfRows; r++)
				{
					symbolsLocked[c, r] = false;
				}
			}
		}
	}

	// Wilds locked in free spins stay where they are.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int c = 0; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				if (symbolsLocked[c, r] && slotResults[c, r] != SYMBOL_WILD)
				{
					SetSymbol(c, r, SYMBOL_WILD);
				}
			}
		}
	}

	public override void Tally()
	{
		beeWildsTriggered = false;
		for (int c = 0; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				beeWilds[c, r] = false;
			}
		}
		base.Tally();
		// The swarm only comes on a normal spin that pays nothing and hit no feature, and then
		// only when the roll is below SWARM_CHANCE.
		if (spinType != SpinType.NORMAL || CalcPayout() > 0 || anyFeatureHit || RandomSet.singleInRange(0, 99) >= SWARM_CHANCE)
		{
			return;
		}
		// Picks may land on the same cell twice, so a swarm can hold fewer distinct wilds than
		// count.
		int count = RandomSet.singleInRange(2, 4);
		for (int i = 0; i < count; i++)
		{
			// Columns start at 1, so the first reel never gets a bee wild.
			int c = RandomSet.singleInRange(1, numberOfReels - 1);
			int r = RandomSet.singleInRange(0, numberOfRows - 1);
			beeWilds[c, r] = true;
			SetSymbol(c, r, SYMBOL_WILD);
		}
		beeWildsTriggered = true;
		// Scores the spin again with the wilds in place, so lines they complete are counted.
		base.Tally();
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType == SpinType.FREESPIN || freespinFeatureTriggered)
		{
			for (int c = 0; c < numberOfReels; c++)
			{
				for (int r = 0; r < numberOfRows; r++)
				{
					// The inner test needs SpinType.FREESPIN, so a normal spin that triggers free
					// spins locks nothing; each wild shown on a free spin stays locked until
					// PrepMachine clears locks on the next spin that is not a free spin.
					if (spinType == SpinType.FREESPIN && slotResults[c, r] == SYMBOL_WILD)
					{
						symbolsLocked[c, r] = true;
					}
				}
			}
		}
	}
}
