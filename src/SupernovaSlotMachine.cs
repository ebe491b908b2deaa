/*
 * Runs a 5-reel, 4-row line machine whose freespin round has two stages. Three or more
 * SYMBOL_FREESPIN on a non-freespin spin award ten spins and set supernovaMultiplier to 10. Three
 * or more during freespins only set freespinFeatureDoubleTriggered, and once NextToken() stops
 * returning FREESPIN, ActuateResults grants five more spins at 100. PrepMachine reads the
 * multiplier to pick a reel group, SetMultiplier applies it to wins, and LogSample uses it to sort
 * each spin into base, 10x or 100x statistics. The multiplier and the flag persist between spins.
 */
using UnityEngine;

public class SupernovaSlotMachine : SlotMachine
{
	/// <summary>
	/// Set by TallyFreespinFeature when a freespin spin shows enough trigger symbols, and cleared
	/// by ActuateResults when the five 100x spins are granted.
	/// </summary>
	protected bool freespinFeatureDoubleTriggered = false;
	/// <summary>
	/// 1 outside freespins, 10 in the first round and 100 in the extra round; PrepMachine puts it
	/// back to 1 on any non-freespin spin.
	/// </summary>
	protected decimal supernovaMultiplier = 1;

	public SupernovaSlotMachine()
		: base()
	{
	}

	protected override void InitMachineData()
	{
		type = MachineType.Supernova;
		numberOfReels = 5;
		numberOfRows = 4;
		waysPay = false;
		hitrateAvg = 0.4329m;
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 70.0m;
		freespinRTP = 0.3746m;
		minigameSymbolsToTrigger = 1;
		minigameHitrate = 23.37m;
		minigameRTP = 0.3547m;

		// Fifty paylines, each giving the row (0 to 3) read on reels 0 to 4; for example { 0, 1,
		// 2, 1, 0 } runs from the top row down to row 2 on the middle reel and back.
		lineStrings = new int[][] {
			new int[] { 0, 0, 0, 0, 0 },
			new int[] { 0, 0, 1, 0, 0 },
			new int[] { 3, 3, 2, 3, 3 },
			new int[] { 1, 1, 2, 1, 1 },
			new int[] { 2, 2, 1, 2, 2 },
			new int[] { 1, 1, 0, 1, 1 },
			new int[] { 2, 2, 3, 2, 2 },
			new int[] { 0, 0, 2, 0, 0 },
			new int[] { 3, 3, 1, 3, 3 },
			new int[] { 0, 1, 2, 1, 0 },
			new int[] { 3, 2, 1, 2, 3 },
			new int[] { 2, 1, 0, 1, 2 },
			new int[] { 1, 1, 1, 1, 1 },
			new int[] { 1, 2, 3, 2, 1 },
			new int[] { 0, 1, 0, 1, 0 },
			new int[] { 3, 2, 3, 2, 3 },
			new int[] { 1, 0, 1, 0, 1 },
			new int[] { 2, 3, 2, 3, 2 },
			new int[] { 1, 2, 1, 2, 1 },
			new int[] { 2, 1, 2, 1, 2 },
			new int[] { 0, 1, 1, 1, 0 },
			new int[] { 3, 2, 2, 2, 3 },
			new int[] { 1, 0, 0, 0, 1 },
			new int[] { 2, 3, 3, 3, 2 },
			new int[] { 2, 2, 2, 2, 2 },
			new int[] { 2, 1, 1, 1, 2 },
			new int[] { 1, 2, 2, 2, 1 },
			new int[] { 1, 2, 0, 2, 1 },
			new int[] { 2, 1, 3, 1, 2 },
			new int[] { 2, 3, 1, 3, 2 },
			new int[] { 1, 0, 2, 0, 1 },
			new int[] { 0, 0, 0, 1, 0 },
			new int[] { 0, 1, 0, 0, 0 },
			new int[] { 3, 2, 3, 3, 3 },
			new int[] { 3, 3, 3, 2, 3 },
			new int[] { 0, 1, 2, 0, 0 },
			new int[] { 3, 3, 3, 3, 3 },
			new int[] { 3, 2, 1, 3, 3 },
			new int[] { 0, 0, 2, 1, 0 },
			new int[] { 3, 3, 1, 2, 3 },
			new int[] { 1, 0, 1, 2, 1 },
			new int[] { 2, 3, 2, 1, 2 },
			new int[] { 1, 2, 1, 0, 1 },
			new int[] { 2, 1, 2, 3, 2 },
			new int[] { 0, 0, 1, 1, 0 },
			new int[] { 0, 1, 1, 0, 0 },
			new int[] { 3, 3, 2, 2, 3 },
			new int[] { 3, 2, 2, 3, 3 },
			new int[] { 1, 1, 2, 2, 2 },
			new int[] { 2, 2, 1, 1, 1 }
		};

		// Fifteen strips in three consecutive groups of five, one strip per reel; during freespins
		// PrepMachine sets currentReelData to 1 or 2 to choose between the later groups.
		reelsData = new string[][]
		{
			new string[] { "07", "02", "06", "01", "04", "08", "08", "08", "08", "01", "05", "03", "02", "07", "01", "bo", "06", "01", "04", "06", "01", "04", "03", "06", "04", "bo", "02", "03", "05", "06" },
			new string[] { "05", "04", "06", "02", "03", "08", "08", "08", "08", "02", "01", "05", "07", "02", "bo", "03", "01", "04", "wi", "02", "06", "03", "05", "02", "wi", "03", "06", "02", "01", "bo", "03", "06", "05", "02", "01", "07", "04", "01", "06", "02" },
			new string[] { "01", "02", "05", "06", "03", "08", "08", "08", "08", "04", "06", "05", "03", "02", "bo", "05", "07", "06", "03", "wi", "01", "03", "05", "04", "bo", "06", "04", "03", "07", "wi", "01", "05", "04", "02", "06", "05" },
			new string[] { "02", "03", "06", "02", "01", "08", "08", "08", "08", "03", "06", "04", "01", "02", "06", "05", "03", "wi", "01", "02", "03", "07", "06", "03", "wi", "01", "07", "04", "02", "wi", "03", "05", "02", "01", "03", "06" },
			new string[] { "02", "07", "05", "01", "02", "08", "08", "08", "08", "01", "05", "07", "04", "03", "07", "04", "wi", "05", "02", "03", "07", "wi", "01", "05", "07", "06", "03", "02", "01", "06", "07", "02", "01", "04", "05", "02", "07", "03" },
			new string[] { "07", "02", "06", "01", "04", "09", "09", "09", "09", "01", "05", "03", "bo", "02", "08", "07", "01", "bo", "06", "08", "01", "04", "06", "08", "01", "04", "bo", "03", "06", "04", "bo", "02", "03", "05", "06" },
			new string[] { "05", "04", "06", "02", "03", "09", "09", "09", "09", "02", "01", "05", "07", "02", "bo", "03", "01", "04", "wi", "wi", "wi", "wi", "wi", "02", "06", "03", "05", "08", "02", "bo", "03", "06", "08", "02", "01", "bo", "03", "06", "05", "02", "bo", "01", "07", "04", "bo", "01", "06", "02" },
			new string[] { "01", "02", "05", "06", "03", "09", "09", "09", "09", "04", "06", "05", "03", "02", "bo", "05", "07", "06", "03", "wi", "wi", "wi", "wi", "wi", "wi", "01", "03", "05", "04", "bo", "06", "04", "08", "03", "bo", "07", "08", "01", "05", "04", "02", "08", "06", "05" },
			new string[] { "02", "03", "06", "02", "01", "09", "09", "09", "09", "03", "06", "04", "01", "02", "06", "05", "03", "wi", "wi", "wi", "wi", "01", "02", "03", "07", "06", "04", "03", "01", "07", "04", "02", "07", "03", "05", "07", "02", "08", "05", "07", "01", "03", "06", "05", "07", "04", "05", "07", "04", "05", "07", "08" },
			new string[] { "02", "07", "05", "01", "02", "09", "09", "09", "09", "01", "05", "07", "04", "03", "07", "04", "wi", "wi", "wi", "wi", "05", "02", "03", "07", "01", "05", "07", "06", "03", "08", "02", "01", "06", "07", "02", "08", "01", "04", "05", "02", "07", "03", "08" },
			new string[] { "07", "02", "06", "01", "04", "10", "10", "10", "10", "03", "01", "05", "07", "03", "02", "09", "07", "01", "03", "06", "01", "04", "07", "03", "09", "06", "01", "04", "07", "03", "08", "07", "04", "09", "06", "03", "07", "02", "08", "03", "05", "06", "03" },
			new string[] { "05", "04", "06", "02", "03", "10", "10", "10", "10", "10", "02", "01", "05", "07", "02", "08", "03", "01", "04", "wi", "wi", "wi", "wi", "02", "06", "09", "03", "05", "02", "09", "03", "06", "02", "08", "09", "01", "03", "06", "05", "08", "02", "01", "07", "04", "08", "01", "06", "02" },
			new string[] { "01", "02", "05", "06", "03", "10", "10", "10", "10", "10", "10", "04", "06", "05", "03", "02", "05", "07", "06", "03", "wi", "wi", "wi", "wi", "01", "09", "03", "08", "05", "04", "09", "06", "04", "03", "09", "08", "07", "01", "05", "04", "02", "06", "05" },
			new string[] { "02", "03", "06", "02", "01", "10", "10", "10", "10", "10", "10", "10", "03", "06", "04", "01", "02", "06", "05", "03", "wi", "wi", "wi", "wi", "01", "02", "03", "08", "07", "06", "03", "09", "01", "07", "08", "04", "09", "02", "03", "05", "02", "09", "01", "03", "06", "09" },
			new string[] { "02", "07", "05", "01", "02", "10", "10", "10", "10", "10", "10", "01", "05", "07", "04", "03", "07", "04", "wi", "wi", "wi", "wi", "05", "02", "03", "07", "09", "08", "01", "05", "07", "06", "03", "09", "02", "01", "06", "07", "08", "02", "01", "04", "08", "05", "02", "07", "03" }
		};

		// Each symbol has four payout entries; the "bo" and "wi" rows are all zero, so neither
		// pays through this table.
		payoutData.Add("01", new int[] { 0, 2, 5, 15 });
		payoutData.Add("02", new int[] { 0, 2, 5, 15 });
		payoutData.Add("03", new int[] { 0, 3, 8, 20 });
		payoutData.Add("04", new int[] { 0, 3, 8, 20 });
		payoutData.Add("05", new int[] { 0, 5, 8, 25 });
		payoutData.Add("06", new int[] { 0, 5, 10, 30 });
		payoutData.Add("07", new int[] { 0, 5, 10, 30 });
		payoutData.Add("08", new int[] { 0, 5, 15, 40 });
		payoutData.Add("09", new int[] { 0, 8, 25, 75 });
		payoutData.Add("10", new int[] { 0, 10, 35, 100 });
		payoutData.Add("bo", new int[] { 0, 0, 0, 0 });
		payoutData.Add("wi", new int[] { 0, 0, 0, 0 });

		freespinSymbolInfo = "Trigger Freespins\n* 3 bonus symbols = 10 spins with 10x\n* 3 more symbols = 5 spins with 100x";
		minigameSymbolInfo = string.Empty;
	}

	protected override void PrepMachine()
	{
		// Base preparation runs first, so the reel group chosen below is the value left in place
		// for the spin.
		base.PrepMachine();

		if (spinType == SpinType.FREESPIN)
		{
			// A multiplier of 10 means the first ten spins are running and uses group 1; any other
			// value during freespins, in practice 100, uses group 2.
			if (supernovaMultiplier == 10)
				currentReelData = 1;
			else
				currentReelData = 2;
		}
		else
		{
			// No freespin ongoing, reset multiplier
			supernovaMultiplier = 1;
		}
	}

	protected override void TallyFreespinFeature()
	{
		freespinHitCreditValue = freespinsGained = 0;

		freespinFeatureTriggered = numFreespinSymbols >= freespinSymbolsToTrigger;

		if (!freespinFeatureTriggered)
			return ;

		// A trigger during freespins adds no spins at once: it becomes the pending flag, and
		// anyFeatureHit below stays unchanged because freespinFeatureTriggered is now false.
		if (spinType == SpinType.FREESPIN)
		{
			freespinFeatureTriggered = false;
			freespinFeatureDoubleTriggered = true;
		}
		else
		{
			// Only a trigger outside freespins awards the first ten spins; ActuateResults then
			// sets the multiplier to 10.
			freespinsGained = 10;
		}

		// Every trigger symbol on the grid is marked as a scatter winner, on a first trigger and
		// on a retrigger alike.
		for (int r = 0; r < numberOfReels; r++)
		{
			for (int i = 0; i < numberOfRows; i++)
			{
				if (slotResults[r,i] != SYMBOL_FREESPIN)
					continue ;

				scatterWinningSymbols[r,i] = slotWinningSymbols[r,i] = true;
			}
		}

		anyFeatureHit |= freespinFeatureTriggered;
	}

	protected override void SetMultiplier()
	{
		// Only freespins use supernovaMultiplier; every other spin type gets 1 even if the field
		// still holds an earlier value.
		if (spinType == SpinType.FREESPIN)
			creditWinningsMult = supernovaMultiplier;
		else
			creditWinningsMult = 1;
	}

	protected override void SetNearHit()
	{
		// Scans reels 0 up to freespinSymbolsToTrigger - 1 in order, counting trigger symbols as
		// it goes.
		int numBonus = 0;
		for (int r = 0; r < freespinSymbolsToTrigger; r++)
		{
			// The test runs before this reel's rows are counted, so it sees only earlier reels:
			// two symbols on reels 0 and 1 set the effect on reel 2, and two already on reel 0 set
			// it on reels 1 and 2.
			if (numBonus >= 2)
				reelSpinEffects[r] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;

			for (int i = 0; i < numberOfRows; i++)
			{
				if (slotResults[r,i] != SYMBOL_FREESPIN)
					continue ;

				excitedSymbols[r,i] = true;
				numBonus++;
			}
		}
	}

	protected override void ActuateResults()
	{
		// A fresh trigger from a non-freespin spin sets the 10x stage before the base class acts
		// on freespinsGained.
		if (freespinFeatureTriggered)
			supernovaMultiplier = 10;
		
		// The extra round waits until NextToken() no longer returns FREESPIN, so the five 100x
		// spins follow the remaining queued freespins; another trigger during the 100x spins sets
		// the flag again and adds five more.
		if (NextToken() != SpinType.FREESPIN && freespinFeatureDoubleTriggered)
		{
			freespinFeatureDoubleTriggered = false;
			freespinsGained = 5;
			supernovaMultiplier = 100;
		}

		base.ActuateResults();
	}

	public override void AddFreespinScatter()
	{
		// Makes sure each of reels 0 to 2 shows a trigger symbol, three in all, which meets
		// freespinSymbolsToTrigger; a reel that already shows one is left alone.
		for (int r = 0; r < 3; r++)
		{
			int row = 0;
			while (row < numberOfRows && slotResults[r,row] != SYMBOL_FREESPIN)
				row++;
			if (row < numberOfRows)
				continue ;

			row = RandomSet.singleInRange(0, numberOfRows - 1);

			SetSymbol(r, row, SYMBOL_FREESPIN);
		}
	}

	public override void AddMinigameScatter()
	{
	}

	public override void RetryFreespins()
	{
		// Only one retry is allowed: after the first call freespinRetryCount is above zero and
		// later calls return at once.
		if (freespinRetryCount > 0)
			return ;
		freespinRetryCount++;

		// Payout tracking is zeroed and the multiplier put back to 10 so PrepMachine selects reel
		// group 1 again, then startingFreespinCount freespins are queued at the same bet.
		totalFreespinPayout = 0;
		Game.DubZilch.last_awarded_amount = 0;
		supernovaMultiplier = 10;
		InsertToken(SpinType.FREESPIN, spinBetLevel, startingFreespinCount);
	}

	protected override void LogSample()
	{
		if (spinType == SpinType.TOURNAMENT)
			return ;

		if (spinType == SpinType.NORMAL || spinType == SpinType.BONUS)
		{
			// Base-game statistics: a spin is a hit if it paid or triggered freespins, and a
			// trigger is also counted as a primary trigger.
			sampleSpend += spinBetLevel * betBaseMult;
			sampleMG_Spins++;
			if (finalCreditPayout > 0 || freespinFeatureTriggered)
				sampleMG_Hits++;
			sampleMG_Win += finalCreditPayout;
			if (freespinFeatureTriggered)
				sampleMG_PriTrigs++;
		}

		if (spinType == SpinType.FREESPIN)
		{
			// ActuateResults sets freespinsGained to 5 and the multiplier to 100 on the spin that
			// opens the extra round; the second test keeps that spin in the 10x tallies, and the
			// matching test below keeps it out of the respin tallies.
			if (supernovaMultiplier == 10 || freespinsGained == 5)
			{
				sampleFG_Spins++;
				if (finalCreditPayout > 0 || freespinsGained == 5)
					sampleFG_Hits++;
				sampleFG_Win += finalCreditPayout;
				// Counts retriggers in the 10x stage, which TallyFreespinFeature turned into the
				// pending flag.
				if (numFreespinSymbols >= freespinSymbolsToTrigger)
					sampleFG_PriTrigs++;
			}
		}

		// Spins of the 100x stage are logged separately as respins.
		if (spinType == SpinType.FREESPIN && supernovaMultiplier == 100 && freespinsGained != 5)
		{
			sampleFG_Respins++;
			if (finalCreditPayout > 0)
				sampleFG_RespinHits++;
			sampleFG_RespinWin += finalCreditPayout;
		}
	}
}
