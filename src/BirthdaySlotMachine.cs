// Birthday Party slot: 20 lines; three bonus symbols start free spins, and the player then picks a party: more spins at a lower multiplier or fewer at a higher one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BirthdaySlotMachine : SlotMachine
{
	/// <summary>Free spins and their win multiplier for each party the player can pick.</summary>
	private static readonly int[] featureSpins = { 10, 15, 20 };
	private static readonly decimal[] featureMults = { 3, 2, 1.5m };

	private decimal freespinMult = 1;

	protected override void InitMachineData()
	{
		type = MachineType.BirthdayParty;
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
			SlotMachineData.Strip("03 05 01 04 03 03 03 06 03 05 06 bo 01 02 10 04 08 07 07 02 02 02 01 01 05 01 02 05 04 06 07 03 08 04 02 09 04 01 01 09"),
			SlotMachineData.Strip("01 02 01 03 07 01 09 01 03 04 08 08 05 09 06 wi 10 05 04 01 04 07 03 05 06 04 02 03 02 04 02 03 01 05 07 02 03 01 02 06"),
			SlotMachineData.Strip("01 02 01 03 05 01 03 09 03 04 07 01 05 06 02 07 04 08 06 10 03 02 05 03 05 06 01 07 02 bo 04 02 04 04 08 wi 01 02 01 03"),
			SlotMachineData.Strip("03 05 04 04 08 04 03 06 10 03 04 06 05 01 03 02 01 07 09 09 02 07 02 03 04 01 01 08 01 02 03 01 07 01 wi 05 05 06 02 02"),
			SlotMachineData.Strip("01 01 07 01 03 03 02 07 07 01 01 02 06 09 05 05 02 08 04 10 08 01 04 09 03 04 03 02 bo 02 04 05 06 06 05 03 04 03 01 02"),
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

	/// <summary>Called with the picked party once the trigger spin has queued its 10 free spins.</summary>
	public void SelectFeatureSet(int index)
	{
		if (index < 0 || index >= featureSpins.Length)
		{
			return;
		}
		int extra = featureSpins[index] - GetTokenCount(SpinType.FREESPIN);
		if (extra > 0)
		{
			InsertToken(SpinType.FREESPIN, spinBetLevel, extra);
		}
		startingFreespinCount = featureSpins[index];
		freespinMult = featureMults[index];
	}

	protected override void ActuateResults()
	{
		if (freespinFeatureTriggered)
		{
			// Until a party is picked the free spins play at the first party's multiplier.
			freespinMult = featureMults[0];
		}
		base.ActuateResults();
	}

	protected override void SetMultiplier()
	{
		creditWinningsMult = spinType == SpinType.FREESPIN ? freespinMult : 1;
	}
}
