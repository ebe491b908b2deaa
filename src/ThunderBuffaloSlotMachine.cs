// Ways slot with cash back: the fifth losing spin in a row pays back half of what those spins cost. In free spins every wild triples the win, up to 27x.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ThunderBuffaloSlotMachine : SlotMachine
{
	private const int MISSES_FOR_CASH_BACK = 5;
	/// <summary>
	/// Caps the multiplier at 3^3, which is 27.
	/// </summary>
	private const int MAX_MULTIPLYING_WILDS = 3;

	// Losing spins in a row; it reaches 5 on the spin that pays the cash back.
	public int numMisses { get; private set; }
	/// <summary>
	/// The sum of spinBetLevel * betBaseMult over the current run of losing normal spins.
	/// </summary>
	private decimal missedBets;

	protected override void InitMachineData()
	{
		type = MachineType.ThunderBuffalo;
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
			SlotMachineData.Strip("09 06 03 05 03 04 04 02 01 02 03 03 08 04 07 02 03 06 01 02 05 02 07 03 01 02 09 01 07 bo 01 04 05 05 08 06 01 06 bo 04"),
			SlotMachineData.Strip("06 01 03 04 03 09 01 05 07 07 01 09 wi 08 02 06 05 bo 02 06 wi 04 02 04 03 06 05 01 03 04 04 07 03 01 bo 02 08 02 03 01 02 05"),
			SlotMachineData.Strip("04 06 05 04 09 02 05 03 02 09 wi 02 05 08 04 03 01 03 03 02 01 01 03 03 05 01 02 08 04 01 07 01 bo 06 06 07 bo wi 06 02 07 04"),
			SlotMachineData.Strip("05 01 04 08 01 wi 02 03 03 04 06 04 02 02 02 06 07 02 03 wi 03 08 bo 05 01 07 02 04 06 03 05 09 01 bo 06 03 09 05 01 04 07 01"),
			SlotMachineData.Strip("03 05 03 05 01 bo 09 03 04 06 05 02 04 07 02 06 06 04 02 bo 02 03 01 01 06 01 04 02 03 08 01 01 08 09 04 05 07 03 07 02"),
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
		// A wild pays nothing by itself; in free spins it only multiplies.
		payoutData.Add("wi", new int[] { 0, 0, 0, 0 });
		payoutData.Add("bo", SlotMachineData.Pays(0, 50, 125, 500));

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* wilds multiply wins 3x, 9x or 27x";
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

	protected override void SetMultiplier()
	{
		int wilds = Math.Min(numWildSymbols, MAX_MULTIPLYING_WILDS);
		// For example, two wilds in a free spin give 9x, and four wilds are capped at three to
		// give 27x. Outside free spins the multiplier stays 1.
		creditWinningsMult = spinType == SpinType.FREESPIN ? (decimal)Math.Pow(3, wilds) : 1;
	}

	// The cash back is paid as the minigame hit value of the fifth miss.
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = minigameHitCreditValue = 0;
		minigameFeatureTriggered = false;
		// A count of 5 means the last spin paid a cash back, so this spin starts a fresh run.
		int misses = numMisses >= MISSES_FOR_CASH_BACK ? 0 : numMisses;
		// numMisses is changed only in ActuateResults, after the base call. So 4 misses plus this
		// losing normal spin make the fifth.
		if (spinType == SpinType.NORMAL && misses == MISSES_FOR_CASH_BACK - 1 && !anyFeatureHit && BaseWin() == 0)
		{
			// At bet level 2 each spin costs 50: four misses give 200, plus 50 makes 250, which
			// pays 125. At level 1, 125 halves to 62.5 and floors to 62.
			minigameHitCreditValue = Math.Floor((missedBets + spinBetLevel * betBaseMult) / 2);
		}
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();
		if (spinType != SpinType.NORMAL)
		{
			return;
		}
		// Clears the marker left by a cash back paid on the previous normal spin.
		if (numMisses >= MISSES_FOR_CASH_BACK)
		{
			numMisses = 0;
			missedBets = 0;
		}
		if (minigameHitCreditValue > 0)
		{
			// Marks the payout; missedBets is cleared on the next normal spin.
			numMisses = MISSES_FOR_CASH_BACK;
		}
		else if (BaseWin() > 0 || anyFeatureHit)
		{
			numMisses = 0;
			missedBets = 0;
		}
		else
		{
			numMisses++;
			// Only normal spins count, so free spins and other spin types leave the run as it is.
			missedBets += spinBetLevel * betBaseMult;
		}
	}

	private decimal BaseWin()
	{
		// The minigame value is left out, so a cash back does not count as a base win.
		decimal win = scatterCreditValue + freespinHitCreditValue;
		foreach (decimal line in lineCreditValues)
		{
			win += line;
		}
		return win;
	}
}
