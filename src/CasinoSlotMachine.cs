// Casino slot: 20 lines and free spins from three bonus symbols. A winning spin with a wild respins for free with the wild reels held, for as long as the wins go on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CasinoSlotMachine : SlotMachine
{
	/// <summary>A respin's multiplier per win in the streak; 0 keeps respins at 1x.</summary>
	protected virtual int streakMult { get { return 0; } }

	protected override void InitMachineData()
	{
		type = MachineType.Casino;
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
			SlotMachineData.Strip("09 07 02 04 05 10 05 01 01 03 06 01 02 01 02 02 03 03 02 04 01 05 05 bo 04 03 06 04 09 01 04 07 08 01 06 03 02 08 03 07"),
			SlotMachineData.Strip("04 06 03 04 07 05 01 03 04 07 04 02 01 01 06 02 01 01 02 04 02 02 wi 08 03 02 05 09 09 03 07 03 06 10 01 01 05 08 03 05"),
			SlotMachineData.Strip("06 03 04 03 07 07 05 05 03 wi 01 04 02 02 01 09 02 01 04 02 05 08 09 01 bo 01 04 02 01 10 06 03 04 05 06 03 03 02 07 01"),
			SlotMachineData.Strip("03 01 03 08 07 wi 05 10 01 02 02 03 08 03 06 07 01 02 01 04 01 04 03 02 07 06 09 04 02 05 01 02 03 05 04 06 04 09 05 01"),
			SlotMachineData.Strip("07 01 04 03 02 08 01 04 03 05 06 02 03 08 01 05 03 04 01 03 01 01 04 07 02 10 05 02 07 02 04 05 bo 09 03 01 06 02 06 09"),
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

	/// <summary>Winning spins in a row, counting the respins that wilds gave; 0 after a losing spin.</summary>
	public int winningStreak { get; private set; }

	protected override void PrepMachine()
	{
		base.PrepMachine();
		if (spinType != SpinType.RESPIN)
		{
			winningStreak = 0;
			for (int c = 0; c < numberOfReels; c++)
			{
				reelsLocked[c] = false;
			}
		}
	}

	protected override void SetMultiplier()
	{
		creditWinningsMult = spinType == SpinType.RESPIN ? streakMult * winningStreak : 1;
		if (creditWinningsMult < 1)
		{
			creditWinningsMult = 1;
		}
	}

	// A win with a wild on the reels respins for free, the wild reels held. Each win of the streak marks one more reel from the
	// right edge (ReelsManager turns reel numberOfReels - winningStreak wild); the streak ends once it has reached the second, or
	// on a spin that starts free spins (the engine chains no free spin after a respin).
	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType != SpinType.NORMAL && spinType != SpinType.RESPIN)
		{
			return;
		}
		bool wildShown = false;
		for (int c = 0; c < numberOfReels; c++)
		{
			bool wildReel = HasSymbolInReel(SYMBOL_WILD, c);
			reelsLocked[c] = wildReel;
			wildShown |= wildReel;
		}
		if (CalcPayout() > 0 && wildShown && winningStreak < numberOfReels - 1 && !freespinFeatureTriggered)
		{
			winningStreak++;
			InsertToken(SpinType.RESPIN, spinBetLevel, 1);
		}
		else
		{
			winningStreak = 0;
			for (int c = 0; c < numberOfReels; c++)
			{
				reelsLocked[c] = false;
			}
		}
	}
}
