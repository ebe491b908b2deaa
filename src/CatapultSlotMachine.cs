// Catapult slot: 20 lines on five reels, with two more reels behind the castle wall. Three bonus symbols start free spins; each bonus symbol landing during them fires the catapult and opens one more reel, and the lines then run across up to seven reels.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CatapultSlotMachine : SlotMachine
{
	private const int MAX_CANNON_SETS = 3;
	/// <summary>Reels shown with the wall closed.</summary>
	private const int BASE_REELS = 5;
	private const string SYMBOL_BLOCKED = "bl";

	/// <summary>1 with only the five base reels open, 2 and 3 as the sixth and seventh open.</summary>
	public int cannonSets { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.Catapult;
		numberOfReels = 7;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3300m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		lineStrings = SlotMachineData.Lines("1111111 0000000 2222222 0121000 2101222 0012222 2210000 1000111 1222111 0111000 2111222 1012111 1210111 0101000 2121222 1101111 1121111 0202000 2020222 0222000");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("02 03 03 02 03 01 05 04 04 08 02 01 05 02 04 01 02 09 06 01 02 07 01 09 08 bo 07 04 07 05 03 06 03 06 10 03 01 05 04 01"),
			SlotMachineData.Strip("06 06 04 03 03 02 07 wi 04 01 10 02 06 04 01 03 01 02 07 05 03 02 01 05 01 01 02 03 07 09 03 05 01 02 05 08 04 08 04 09"),
			SlotMachineData.Strip("04 02 09 08 bo 02 02 01 02 05 04 01 03 06 04 05 05 06 01 09 04 10 03 03 03 05 03 07 02 01 01 06 07 04 08 01 03 01 02 wi"),
			SlotMachineData.Strip("08 07 10 01 05 09 03 01 03 03 02 02 05 wi 04 04 02 06 01 03 03 01 07 01 06 02 04 04 08 04 01 09 03 06 05 02 02 05 01 07"),
			SlotMachineData.Strip("02 04 01 03 bo 02 05 03 06 09 09 04 01 05 02 03 wi 10 01 03 01 04 01 07 01 02 03 04 07 06 05 01 05 02 06 04 08 07 02 03"),
			SlotMachineData.Strip("01 10 wi 06 01 04 07 07 02 06 03 03 01 05 09 04 06 02 01 04 02 09 08 03 02 03 03 08 04 05 05 01 02 04 03 02 07 01 01 05"),
			SlotMachineData.Strip("05 04 03 01 03 06 07 01 01 08 05 07 01 05 01 03 02 02 05 03 08 02 06 02 09 02 04 10 07 04 04 01 01 03 03 wi 02 04 09 06"),
		};

		payoutData.Add("01", new int[] { 0, 5, 10, 40, 80, 160 });
		payoutData.Add("02", new int[] { 0, 5, 15, 50, 100, 200 });
		payoutData.Add("03", new int[] { 0, 5, 15, 60, 120, 240 });
		payoutData.Add("04", new int[] { 0, 10, 20, 75, 150, 300 });
		payoutData.Add("05", new int[] { 0, 10, 25, 100, 200, 400 });
		payoutData.Add("06", new int[] { 0, 15, 40, 150, 300, 600 });
		payoutData.Add("07", new int[] { 0, 20, 50, 200, 400, 800 });
		payoutData.Add("08", new int[] { 0, 25, 75, 250, 500, 1000 });
		payoutData.Add("09", new int[] { 2, 30, 100, 400, 800, 1600 });
		payoutData.Add("10", new int[] { 5, 50, 200, 1000, 2000, 4000 });
		payoutData.Add("wi", new int[] { 10, 100, 500, 2500, 5000, 10000 });
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* unlock reels during free spins";
		minigameSymbolInfo = "";
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		allSymbols.Add(SYMBOL_BLOCKED);
		cannonSets = 1;
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		if (spinType != SpinType.FREESPIN)
		{
			cannonSets = 1;
		}
	}

	// Reels behind the wall show the blocked symbol, which ends every line.
	protected override void SetSlotResults(string[] debugResults = null)
	{
		base.SetSlotResults(debugResults);
		for (int c = BASE_REELS - 1 + cannonSets; c < numberOfReels; c++)
		{
			for (int r = 0; r < numberOfRows; r++)
			{
				SetSymbol(c, r, SYMBOL_BLOCKED);
			}
		}
	}

	protected override void ActuateResults()
	{
		if (spinType == SpinType.FREESPIN)
		{
			cannonSets = Math.Min(MAX_CANNON_SETS, cannonSets + numFreespinSymbols);
		}
		base.ActuateResults();
	}
}
