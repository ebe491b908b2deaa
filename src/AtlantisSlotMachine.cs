// Atlantis City slot: 20 lines. Three bonus symbols pay a chest prize and start free spins; the stars that land during free spins are collected and each pays a bonus of the total bet when the free spins end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AtlantisSlotMachine : SlotMachine
{
	/// <summary>
	/// Multiples passed to SlotMachineData.RollPrizes when free spins trigger; TallyFreespinFeature
	/// uses the first rolled prize and the four after it, so the roll must return at least five
	/// prizes.
	/// </summary>
	private static readonly int[] prizeFactors = { 2, 3, 5, 8, 10, 15, 20, 25 };
	/// <summary>What each collected star pays at the end of free spins, in total bets.</summary>
	private const int STAR_BONUS_FACTOR = 2;

	/// <summary>
	/// The chest prize won on the triggering spin; it is also added to freespinHitCreditValue.
	/// </summary>
	public decimal freegamePrize { get; private set; }
	/// <summary>
	/// The four rolled prizes after the first, which were not won; the array is created with four
	/// slots in InitSymbols.
	/// </summary>
	public decimal[] freegameOtherPrizes { get; private set; }
	/// <summary>Stars collected in the current free spins.</summary>
	public int totalFreespinBonusSymbols { get; private set; }
	/// <summary>Star bonus paid on the last free spin; 0 on every other spin.</summary>
	public decimal finalFreespinExtraBonus { get; private set; }

	protected override void InitMachineData()
	{
		type = MachineType.AtlantisCity;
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
		// Ten strips: five for the base game, then five for free spins. PrepMachine selects the
		// set through currentReelData. The "mg" symbols on the free-spin strips are the stars that
		// ActuateResults counts through numMinigameSymbols.
		reelsData = new string[][]
		{
			// base game
			SlotMachineData.Strip("bo 10 01 06 02 07 02 07 01 07 03 03 03 08 01 02 01 01 05 05 01 08 04 04 02 09 06 03 04 02 09 06 05 04 03 03 04 05 02 01"),
			SlotMachineData.Strip("03 02 07 05 09 01 06 05 08 06 03 01 01 04 02 wi 07 08 03 01 01 04 02 05 02 03 06 03 01 10 07 09 04 02 05 03 01 04 04 02"),
			SlotMachineData.Strip("06 10 07 02 01 06 01 05 08 02 02 03 02 07 01 04 08 wi 04 05 01 04 07 09 01 03 03 03 09 02 03 bo 04 03 01 06 02 01 04 05"),
			SlotMachineData.Strip("10 02 03 03 02 04 06 08 01 05 07 02 04 05 06 03 01 06 04 09 wi 01 04 04 05 01 03 02 02 02 03 05 07 01 08 07 01 09 03 01"),
			SlotMachineData.Strip("01 01 04 01 02 07 07 03 05 02 08 02 01 04 02 06 04 03 03 09 05 01 06 04 09 07 01 06 03 02 03 05 03 04 08 01 02 10 bo 05"),
			// free spins, with stars
			SlotMachineData.Strip("05 06 02 06 04 04 08 01 06 04 01 03 03 01 09 04 02 03 09 05 10 05 mg 01 04 07 02 02 07 01 03 07 05 02 08 mg 01 01 03 02"),
			SlotMachineData.Strip("02 07 09 01 04 05 01 01 05 06 05 08 03 04 07 03 02 07 mg 02 10 06 03 04 05 06 03 01 02 02 09 03 01 mg 08 04 01 wi 04 01"),
			SlotMachineData.Strip("04 08 mg 02 01 01 05 04 03 01 04 10 05 wi 02 06 04 08 03 07 01 03 06 05 mg 03 01 07 01 02 02 09 03 01 05 02 04 03 07 02"),
			SlotMachineData.Strip("06 03 01 09 mg 01 mg 07 02 01 04 05 05 01 05 07 08 06 08 02 02 02 01 04 03 06 02 02 10 01 04 03 01 04 03 03 05 03 09 07"),
			SlotMachineData.Strip("01 03 04 05 04 06 05 01 03 01 03 01 02 06 04 03 mg 01 01 04 03 05 07 07 06 02 08 09 02 03 02 09 02 07 01 02 08 04 05 10"),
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
		// The bonus symbol's pays are built with SlotMachineData.Pays, unlike the inline arrays
		// above.
		payoutData.Add("bo", SlotMachineData.Pays(0, 2, 5, 20));

		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols to trigger\n* 10 free spins";
		minigameSymbolInfo = "";
	}

	protected override void InitSymbols()
	{
		base.InitSymbols();
		// Four slots, matching the Array.Copy of four prizes in TallyFreespinFeature.
		freegameOtherPrizes = new decimal[4];
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();
		// Free spins read the second reel set (1), and every other spin reads the first (0).
		currentReelData = spinType == SpinType.FREESPIN ? 1 : 0;
		// Cleared on every spin, so only the last free spin, set in SetFinalPayout, reports a star
		// bonus.
		finalFreespinExtraBonus = 0;
	}

	protected override void TallyFreespinFeature()
	{
		base.TallyFreespinFeature();
		if (!freespinFeatureTriggered)
		{
			return;
		}
		decimal[] prizes = SlotMachineData.RollPrizes(prizeFactors, spinBetLevel, betBaseMult);
		freegamePrize = prizes[0];
		// Copies prizes[1] to prizes[4] into the unwon prizes.
		Array.Copy(prizes, 1, freegameOtherPrizes, 0, 4);
		freespinHitCreditValue += freegamePrize;
	}

	protected override void ActuateResults()
	{
		if (freespinFeatureTriggered)
		{
			// A new trigger starts the star count from zero. This must happen before
			// base.ActuateResults so the count is fresh for the coming free spins.
			totalFreespinBonusSymbols = 0;
		}
		else if (spinType == SpinType.FREESPIN)
		{
			// Each free spin adds the stars it landed to the running count.
			totalFreespinBonusSymbols += numMinigameSymbols;
		}
		base.ActuateResults();
	}

	// The star bonus is added to the last free spin's win.
	protected override void SetFinalPayout()
	{
		base.SetFinalPayout();
		// The bonus is paid only on the last free spin, when the next token is not a free spin,
		// and only if at least one star was collected.
		if (spinType != SpinType.FREESPIN || NextToken() == SpinType.FREESPIN || totalFreespinBonusSymbols == 0)
		{
			return;
		}
		// Stars × 2 × the total bet (spinBetLevel × betBaseMult). For example, 3 stars at
		// spinBetLevel 1 and betBaseMult 20 give 3 × 2 × 1 × 20 = 120.
		finalFreespinExtraBonus = totalFreespinBonusSymbols * STAR_BONUS_FACTOR * spinBetLevel * betBaseMult;
		finalCreditPayout += finalFreespinExtraBonus;
		totalFreespinPayout += finalFreespinExtraBonus;
		// lastWin is reassigned so the reported win includes the star bonus.
		lastWin = finalCreditPayout;
	}
}
