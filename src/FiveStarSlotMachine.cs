// Five Star slot: 20 lines and five free spins (one a reel's star) from three bonus symbols. During free spins each wild star that lands locks its reel's star; the player then picks a bonus that shows the number of locked stars, the multiplier of the free spin total.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FiveStarSlotMachine : SlotMachine
{
	/// <summary>One star per reel, lit once a wild lands on that reel during free spins.</summary>
	public bool[] freespinStarsLocked { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.FiveStar;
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

		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("03 01 08 06 02 04 04 02 01 01 03 05 01 10 05 bo 06 09 07 07 03 02 09 01 04 02 08 02 05 01 03 01 07 06 02 04 03 04 03 05"),
			SlotMachineData.Strip("01 02 04 05 06 01 01 04 05 03 02 wi 01 01 10 08 04 02 08 09 03 03 01 07 02 04 06 03 03 05 05 04 01 02 03 06 09 07 07 02"),
			SlotMachineData.Strip("01 02 05 04 05 07 07 bo 03 01 wi 01 09 03 02 01 02 01 04 03 08 02 03 04 03 06 05 10 01 06 08 03 05 02 02 04 04 09 06 01"),
			SlotMachineData.Strip("07 01 03 02 01 02 08 04 03 07 09 04 01 04 02 04 05 02 02 04 01 02 08 05 06 06 06 03 09 01 01 10 01 05 03 03 07 wi 03 05"),
			SlotMachineData.Strip("01 04 04 01 05 09 07 03 06 03 01 05 01 07 08 02 04 01 03 01 02 05 06 02 10 bo 04 03 06 03 05 09 07 03 02 01 02 08 04 02"),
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

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 5 free spins";
		minigameSymbolInfo = "";
	}

	/// <summary>One for each locked star, at least 1 (up to 5).</summary>
	public int freespinTotalMult
	{
		get
		{
			int mult = 0;
			foreach (bool locked in freespinStarsLocked)
			{
				if (locked)
				{
					mult++;
				}
			}
			return Math.Max(1, mult);
		}
	}

	// One free spin a reel: the fill bar lights the star of the reel whose index is the count of spins left. No retrigger during them.
	protected override void TallyFreespinFeature()
	{
		base.TallyFreespinFeature();
		if (freespinsGained > 0)
		{
			freespinsGained = spinType == SpinType.FREESPIN ? 0 : numberOfReels;
		}
	}

	// The last free spin pays what the chosen bonus adds: the total (paid spin by spin) times the multiplier, less the total.
	protected override void SetFinalPayout()
	{
		base.SetFinalPayout();
		if (spinType == SpinType.FREESPIN && NextToken() != SpinType.FREESPIN)
		{
			finalCreditPayout += totalFreespinPayout * (freespinTotalMult - 1);
		}
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		freespinStarsLocked = new bool[numberOfReels];
	}

	protected override void ActuateResults()
	{
		if (freespinFeatureTriggered)
		{
			for (int c = 0; c < numberOfReels; c++)
			{
				freespinStarsLocked[c] = false;
			}
		}
		else if (spinType == SpinType.FREESPIN)
		{
			for (int c = 0; c < numberOfReels; c++)
			{
				if (HasSymbolInReel(SYMBOL_WILD, c))
				{
					freespinStarsLocked[c] = true;
				}
			}
		}
		base.ActuateResults();
	}
}
