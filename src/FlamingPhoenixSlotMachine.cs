// Flaming Phoenix slot: 20 lines; a winning spin rises again as a free respin with the win multiplier one higher, up to 5x, until a respin loses.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlamingPhoenixSlotMachine : SlotMachine
{
	/// <summary>
	/// Caps the respin multiplier. A win at 5x still pays, but no further respin is queued, so the
	/// chain ends and phoenixMult drops back to 1.
	/// </summary>
	private const int MAX_MULT = 5;

	/// <summary>
	/// Multiplier for the next respin. SetMultiplier reads it only on respins, and ActuateResults
	/// raises it after each winning normal or respin spin.
	/// </summary>
	private int phoenixMult = 1;

	protected override void InitMachineData()
	{
		type = MachineType.FlamingPhoenix;
		numberOfReels = 5;
		numberOfRows = 3;
		waysPay = false;
		hitrateAvg = 0.3500m;

		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.00m;
		freespinRTP = 0.1100m;

		minigameSymbolsToTrigger = 99;
		minigameHitrate = 85.00m;
		minigameRTP = 0.1200m;

		lineStrings = SlotMachineData.Lines("11111 00000 22222 01210 21012 00122 22100 10001 12221 01110 21112 10121 12101 01010 21212 11011 11211 02020 20202 02220");
		reelsData = new string[][]
		{
			SlotMachineData.Strip("02 05 06 02 03 02 09 08 01 07 05 01 03 06 01 02 03 02 04 03 01 01 06 04 04 07 01 10 04 05 bo 03 04 08 07 02 05 09 03 01"),
			SlotMachineData.Strip("09 05 05 05 09 02 06 03 02 10 02 03 01 04 05 01 03 04 02 08 07 01 06 01 01 03 wi 03 03 07 04 07 02 01 08 04 06 04 02 01"),
			SlotMachineData.Strip("06 06 08 bo 09 03 05 wi 05 01 02 02 02 02 04 01 01 01 04 02 01 08 04 01 03 03 04 03 02 01 07 07 07 10 05 03 03 04 05 06"),
			SlotMachineData.Strip("10 01 03 02 05 04 01 03 04 03 01 02 wi 04 06 08 05 02 07 04 01 02 07 01 06 09 01 04 07 02 06 05 05 03 08 01 02 03 03 09"),
			SlotMachineData.Strip("03 02 01 04 03 10 05 04 09 04 09 05 01 02 05 04 08 04 03 03 06 02 bo 05 01 07 08 01 07 01 03 06 02 02 07 06 01 03 02 01"),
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

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		if (spinType != SpinType.RESPIN)
		{
			// A spin that is not a respin starts from 1x. This keeps a multiplier left from an
			// earlier chain from reaching a fresh chain's respins.
			phoenixMult = 1;
		}
	}

	protected override void SetMultiplier()
	{
		// Normal spins pay 1x even after a win has raised phoenixMult. Only the queued respins use
		// it.
		creditWinningsMult = spinType == SpinType.RESPIN ? phoenixMult : 1;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		// Free spins, other spin types and the spin that triggers free spins neither start nor
		// extend a chain.
		if ((spinType != SpinType.NORMAL && spinType != SpinType.RESPIN) || freespinFeatureTriggered)
		{
			return;
		}
		// Example: a normal win raises the multiplier to 2 and queues a respin paid at 2x. Each
		// further winning respin goes on to 3x, 4x and 5x, and a win at 5x ends the chain.
		if (CalcPayout() > 0 && phoenixMult < MAX_MULT)
		{
			phoenixMult++;
			// Queues exactly one respin at the bet level of the spin that just won.
			InsertToken(SpinType.RESPIN, spinBetLevel, 1);
		}
		else
		{
			// A losing spin, or a win at the cap, ends the chain.
			phoenixMult = 1;
		}
	}
}
