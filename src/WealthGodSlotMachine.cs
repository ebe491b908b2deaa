// Ways slot whose free spins pay with a multiplier that starts at 2 and grows every five spins, up to a cap of 3, 4 or 5 set by the bonus symbols that triggered them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WealthGodSlotMachine : SlotMachine
{
	// The number of the current free spin in the series, from 1; 0 outside free spins.
	public int freespinNumber { get; private set; }
	// The highest multiplier this free spin series can reach.
	public int freespinMaxMult { get; private set; } = 3;
	private int triggeredMaxMult = 3;

	protected override void InitMachineData()
	{
		type = MachineType.WealthGod;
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

		lineStrings = SlotMachineData.Lines("00000 11111 22222");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("05 09 01 04 03 01 07 bo 03 01 09 02 06 03 05 02 07 08 01 03 08 07 02 04 04 04 03 01 04 06 05 02 05 02 bo 02 03 06 01 06"),
			SlotMachineData.Strip("06 05 04 wi 02 03 07 07 04 02 01 06 07 bo 06 02 04 wi 04 03 02 05 03 05 08 02 06 bo 03 04 08 01 03 03 09 02 01 01 01 05 01 09"),
			SlotMachineData.Strip("03 01 05 06 02 05 06 09 07 01 03 06 07 04 06 03 04 03 01 04 03 wi bo 05 02 05 02 01 bo 01 02 08 02 08 wi 04 03 02 09 04 07 01"),
			SlotMachineData.Strip("07 03 05 03 wi 04 01 03 06 01 02 07 01 06 06 04 bo 08 01 06 02 09 09 05 03 01 wi 03 07 05 01 bo 02 04 02 02 05 04 04 03 08 02"),
			SlotMachineData.Strip("04 05 06 02 04 06 02 wi 01 09 03 06 04 08 05 01 03 08 07 07 04 01 09 02 04 03 05 bo 03 01 03 01 02 06 02 bo wi 02 05 03 01 07"),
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
		payoutData.Add("wi", new int[] { 0, 0, 0, 0 });
		payoutData.Add("bo", SlotMachineData.Pays(0, 50, 125, 500));

		freespinSymbolInfo = "Trigger Freespins\n* 3, 4 or 5 symbols to trigger\n* multiplier grows up to 3x, 4x or 5x";
		minigameSymbolInfo = "";
	}

	public override decimal betBaseMult
	{
		get { return 25m; }
	}

	protected override decimal scatterPayoutMult
	{
		get { return 1m; }
	}

	// Counted once per spin, when its token is taken (the spin itself may be rolled more than once).
	protected override bool LoadNextToken()
	{
		bool spinning = base.LoadNextToken();
		if (spinning)
		{
			freespinNumber = spinType == SpinType.FREESPIN ? freespinNumber + 1 : 0;
		}
		return spinning;
	}

	protected override void TallyFreespinFeature()
	{
		base.TallyFreespinFeature();
		if (freespinFeatureTriggered)
		{
			triggeredMaxMult = Math.Min(Math.Max(numFreespinSymbols, 3), 5);
		}
	}

	protected override void SetMultiplier()
	{
		creditWinningsMult = spinType == SpinType.FREESPIN ? Math.Max(Math.Min((freespinNumber + 9) / 5, freespinMaxMult), 2) : 1;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (freespinFeatureTriggered)
		{
			freespinMaxMult = triggeredMaxMult;
		}
	}
}
