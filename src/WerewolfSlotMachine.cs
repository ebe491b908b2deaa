// Line slot with the pack attack: winning spins in a row lock the bet, and from the third one on every win gives a free respin.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WerewolfSlotMachine : SlotMachine
{
	protected const int HOT_STREAK_WINS = 3;

	// Paying spins in a row; from three on the pack is on a hot streak and every win respins free.
	protected int winStreak = 0;

	public bool hotStreak
	{
		get { return winStreak >= HOT_STREAK_WINS; }
	}

	protected override void InitMachineData()
	{
		type = MachineType.Werewolf;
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
		reelsData = new string[][]
		{
			SlotMachineData.Strip("06 bo 03 04 07 05 01 02 09 01 07 04 09 01 03 03 05 04 03 03 07 02 06 06 02 02 08 03 04 01 01 02 05 06 05 bo 02 08 04 01"),
			SlotMachineData.Strip("06 05 01 02 04 03 06 06 04 wi 01 01 03 01 05 09 08 08 03 02 05 04 03 01 02 bo 09 02 06 03 07 01 04 wi 03 02 02 bo 07 04 07 05"),
			SlotMachineData.Strip("06 07 05 05 01 03 01 06 02 07 03 09 01 04 04 07 wi 01 08 02 09 01 bo 06 03 08 02 03 02 02 wi 02 04 04 bo 05 05 01 03 06 04 03"),
			SlotMachineData.Strip("bo 04 07 09 05 03 05 02 06 03 04 06 03 06 02 01 wi 03 bo 09 04 02 02 03 06 07 01 08 08 02 01 01 04 wi 05 02 03 04 01 05 01 07"),
			SlotMachineData.Strip("03 05 04 09 01 03 01 02 01 wi 07 03 04 02 05 01 07 04 07 08 03 01 bo 05 wi 08 02 02 09 02 02 06 06 05 06 04 bo 03 04 06 03 01"),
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

	// A win keeps the bet locked and grows the streak; a loss ends it. A spin that starts free spins does not respin: the engine
	// chains no free spin after a respin.
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType != SpinType.NORMAL && spinType != SpinType.RESPIN)
		{
			return;
		}
		if (CalcPayout() > 0)
		{
			winStreak++;
			SlotsEngine.Instance.LockBetSelection();
			if (hotStreak && !freespinFeatureTriggered)
			{
				InsertToken(SpinType.RESPIN, spinBetLevel, 1);
			}
		}
		else
		{
			winStreak = 0;
			SlotsEngine.Instance.UnlockBetSelection();
		}
	}
}
