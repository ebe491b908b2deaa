/*
 * Runs a five-reel, four-row line-pay machine whose minigame symbols stick in place across spins.
 * InitMachineData loads 50 paylines, one strip per reel, a payout table and an 11-step list paying
 * for 10 to 20 minigame symbols. SetSlotResults picks stops, keeps locked cells and tallies
 * special symbols. TallyMinigameFeature pays when 10 or more minigame symbols show. ActuateResults
 * uses spinsTilUnlock to set which cells stay locked for the next SetSlotResults, and it locks bet
 * selection while a sticky run lasts.
 */
using System.Collections.Generic;
using UnityEngine;

public class VampireSlotMachine : SlotMachine
{
    /// <summary>
    /// Sticky-run countdown where 0 means no run. ActuateResults sets it to 6 and at once lowers it
    /// to 5, then lowers it by one each later spin, and clears all locks on the spin that finds it
    /// at 1.
    /// </summary>
    public int spinsTilUnlock = 0;
	/// <summary>
	/// Indexed by minigame symbol count minus 10, so its 11 entries cover 10 to 20 symbols, which
	/// is the whole 5 by 4 grid.
	/// </summary>
	protected List<int> scatterPayouts = new List<int>();

	public VampireSlotMachine()
	{
	}

	protected override void InitMachineData()
	{
		// general data
		type = MachineType.Vampire;
		
		numberOfReels = 5;
		numberOfRows = 4;
		// Line pay: each lineStrings entry gives a row from 0 to 3 for each of the five reels.
		waysPay = false;
		hitrateAvg = 0.4478m;
		
		// freespin data
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 58.88m;
		freespinRTP = 0.3417m;		
		
		// minigame feature
		minigameSymbolsToTrigger = 10;
		minigameHitrate = 85.33m;
		minigameRTP = 0.1271m;

		/*
		 * Slot data
		 */
		lineStrings = new int[][]{
			new int[]{0, 0, 0, 0, 0},		
			new int[]{0, 0, 1, 0, 0},
			new int[]{3, 3, 2, 3, 3},
			new int[]{1, 1, 2, 1, 1},
			new int[]{2, 2, 1, 2, 2},
			new int[]{1, 1, 0, 1, 1},
			new int[]{2, 2, 3, 2, 2},
			new int[]{0, 0, 2, 0, 0},
			new int[]{3, 3, 1, 3, 3},
			new int[]{0, 1, 2, 1, 0},
			new int[]{3, 2, 1, 2, 3},
			new int[]{2, 1, 0, 1, 2},
			new int[]{1, 1, 1, 1, 1},
			new int[]{1, 2, 3, 2, 1},
			new int[]{0, 1, 0, 1, 0},
			new int[]{3, 2, 3, 2, 3},
			new int[]{1, 0, 1, 0, 1},
			new int[]{2, 3, 2, 3, 2},
			new int[]{1, 2, 1, 2, 1},
			new int[]{2, 1, 2, 1, 2},
			new int[]{0, 1, 1, 1, 0},
			new int[]{3, 2, 2, 2, 3},
			new int[]{1, 0, 0, 0, 1},
			new int[]{2, 3, 3, 3, 2},
			new int[]{2, 2, 2, 2, 2},
			new int[]{2, 1, 1, 1, 2},
			new int[]{1, 2, 2, 2, 1},
			new int[]{1, 2, 0, 2, 1},
			new int[]{2, 1, 3, 1, 2},
			new int[]{2, 3, 1, 3, 2},
			new int[]{1, 0, 2, 0, 1},
			new int[]{0, 0, 0, 1, 0},
			new int[]{0, 1, 0, 0, 0},
			new int[]{3, 2, 3, 3, 3},
			new int[]{3, 3, 3, 2, 3},
			new int[]{0, 1, 2, 0, 0},
			new int[]{3, 3, 3, 3, 3},
			new int[]{3, 2, 1, 3, 3},
			new int[]{0, 0, 2, 1, 0},
			new int[]{3, 3, 1, 2, 3},
			new int[]{1, 0, 1, 2, 1},
			new int[]{2, 3, 2, 1, 2},
			new int[]{1, 2, 1, 0, 1},
			new int[]{2, 1, 2, 3, 2},
			new int[]{0, 0, 1, 1, 0},
			new int[]{0, 1, 1, 0, 0},
			new int[]{3, 3, 2, 2, 3},
			new int[]{3, 2, 2, 3, 3},
			new int[]{1, 1, 2, 2, 2},
			new int[]{2, 2, 1, 1, 1}
		};
	
		// Strip lengths differ (45, 50, 50, 49 and 50), so each reel wraps with its own length.
		reelsData = new string[][]{
			// reel 1
			new string[]{
			    "07", "02", "06", "01", "04",
                "mg", "mg", "mg", "mg", "06",
                "07", "01", "10", "10", "10",
                "10", "03", "02", "07", "09",
                "03", "01", "06", "01", "04",
                "06", "08", "03", "04", "07",
                "01", "03", "08", "06", "02",
                "04", "08", "03", "05", "06",
                "03", "08", "09", "03", "08"
			},
	
			// reel 2
			new string[]{
			    "05", "04", "06", "02", "03",
                "mg", "mg", "mg", "mg", "02",
                "01", "05", "10", "10", "10",
                "10", "02", "03", "09", "04",
                "wi", "wi", "wi", "wi", "02",
                "06", "03", "05", "09", "02",
                "03", "08", "06", "02", "01",
                "08", "03", "06", "05", "02",
                "01", "07", "04", "01", "06",
                "02", "08", "01", "07", "09"
			},
	
			// reel 3
			new string[]{
			    "01", "02", "06", "05", "03",
                "mg", "mg", "mg", "mg", "04",
                "06", "05", "10", "10", "10",
                "10", "10", "02", "07", "06",
                "03", "wi", "wi", "wi", "wi",
                "01", "03", "02", "06", "05",
                "02", "04", "09", "03", "02",
                "08", "04", "03", "07", "01",
                "05", "02", "09", "04", "02",
                "06", "05", "09", "02", "08"
			},
	
			// reel 4
			new string[]{
			    "02", "03", "06", "02", "01",
                "mg", "mg", "mg", "mg", "03",
                "06", "04", "10", "10", "10",
                "10", "02", "06", "05", "03",
                "wi", "wi", "wi", "wi", "01",
                "02", "03", "07", "06", "08",
                "01", "09", "03", "01", "08",
                "07", "09", "04", "02", "08",
                "03", "05", "08", "09", "02",
                "01", "03", "06", "09"
			},
	
			// reel 5
			new string[]{
			    "02", "05", "07", "01", "02",
                "mg", "mg", "mg", "mg", "01",
                "07", "05", "10", "10", "10",
                "10", "03", "07", "04", "05",
                "wi", "wi", "wi", "wi", "02",
                "03", "07", "01", "05", "07",
                "06", "03", "08", "02", "01",
                "06", "09", "07", "04", "02",
                "01", "09", "08", "04", "05",
                "02", "09", "03", "08", "07"
			},
		};
		
		/*
		 * PAYOUT DATA
		 */
		payoutData.Add("01", new int[]{2, 5, 15, 100});
		payoutData.Add("02", new int[]{2, 5, 15, 100});
		payoutData.Add("03", new int[]{0, 5, 20, 150});
		payoutData.Add("04", new int[]{0, 5, 20, 150});
		payoutData.Add("05", new int[]{0, 10, 30, 200});
		payoutData.Add("06", new int[]{0, 10, 35, 250});
		payoutData.Add("07", new int[]{0, 10, 35, 250});
		payoutData.Add("08", new int[]{0, 15, 45, 500});
		payoutData.Add("09", new int[]{0, 20, 60, 750});
		payoutData.Add("10", new int[]{0, 30, 100, 3000});
		// Wild and minigame symbols earn nothing from this table; minigame wins come from
		// scatterPayouts instead.
		payoutData.Add("wi", new int[]{0, 0, 0, 0});
		payoutData.Add("mg", new int[]{0, 0, 0, 0});
		
		scatterPayouts.Add(2);
		scatterPayouts.Add(3);
		scatterPayouts.Add(5);
		scatterPayouts.Add(10);
		scatterPayouts.Add(15);
		scatterPayouts.Add(30);
		scatterPayouts.Add(80);
		scatterPayouts.Add(250);
		scatterPayouts.Add(1500);
		scatterPayouts.Add(25000);
		scatterPayouts.Add(100000);
		
		freespinSymbolInfo = string.Empty;
		
		minigameSymbolInfo = "Trigger Sticky Symbols\n* 1+ scatter symbols begins\n* 5 spins or 10+ symbols ends\n* payouts for 10+ symbols";
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		// Cleared on every call because the loop below only increments them, and locked cells are
		// counted again each spin.
		numRubySymbols = 		
		numWildSymbols = 		
		numMinigameSymbols =		
		numFreespinSymbols = 		
		numScatterSymbols = 0;
		
		// determine stop, get each reel strip
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			// Strips are grouped in blocks of numberOfReels, one block per reel set, and
			// currentReelData picks the block.
			string[] strip = reelsData[reel + currentReelData * numberOfReels];

			// hacked in debug results
			if (debugResults != null && reel < debugResults.Length && debugResults[reel] != null) {
				int				i;
				
				for (i = 0; i < strip.Length; ++i)
				if (strip[(stops[reel] + lineStrings[0][reel] + i) % strip.Length] == debugResults[reel])
					break;
				// No match falls back to a random offset, so an unknown debug symbol still gives a
				// valid stop.
				if (i == strip.Length)
					i = RandomSet.singleInRange(0, i-1);
				
				stops[reel] = (stops[reel] + i) % strip.Length;
			} else
				stops[reel] = RandomSet.singleInRange(0, strip.Length - 1);

			// Row r shows strip[(stop + r) % length], so on reel 0 a stop of 43 shows indexes 43,
			// 44, 0 and 1.
			for (int row = 0; row < numberOfRows; row++)
			{
				// Locked cells keep last spin's symbol yet are still tallied below, so sticky
				// minigame symbols count toward the 10 needed for a payout.
				if (!symbolsLocked[reel, row])
					slotResults[reel, row] = strip[(row + stops[reel]) % strip.Length];
				
				// tally symbols
				if (slotResults[reel, row] == SYMBOL_SCATTER)
					numScatterSymbols++;
				if (slotResults[reel, row] == SYMBOL_FREESPIN)
					numFreespinSymbols++;
				if (slotResults[reel, row] == SYMBOL_MINIGAME)
					numMinigameSymbols++;
				if (slotResults[reel, row] == SYMBOL_WILD)
					numWildSymbols++;
				if (slotResults[reel, row] == SYMBOL_XP)
					numRubySymbols++;
					
				// reset winning symbols
				slotWinningSymbols[reel, row] = false;
				scatterWinningSymbols[reel, row] = false;
				excitedSymbols[reel, row] = false;
			}

			reelSpinEffects[reel] = ReelSpinEffect.NORMAL;
		}
	}
	
	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = 0m;
		minigameHitCreditValue = 0m;

		// This method leaves the flag false; a hit shows only in minigameHitCreditValue and the
		// winning-symbol marks.
		minigameFeatureTriggered = false;
		if (numMinigameSymbols >= minigameSymbolsToTrigger)
		{
			// The literal 10 matches minigameSymbolsToTrigger. For example, 13 symbols read
			// scatterPayouts[3], which is 10, times spinBetLevel and scatterPayoutMult.
			minigameHitCreditValue = scatterPayouts[numMinigameSymbols - 10] * spinBetLevel * scatterPayoutMult;
		}
			
		if (numMinigameSymbols >= minigameSymbolsToTrigger)
		{
			for (int reelIndex = 0; reelIndex < numberOfReels; reelIndex++)
			{
				for (int rowIndex = 0; rowIndex < numberOfRows; rowIndex++)
				{
					if (slotResults[reelIndex, rowIndex] == SYMBOL_MINIGAME)
					{
						scatterWinningSymbols[reelIndex, rowIndex] = slotWinningSymbols[reelIndex, rowIndex] = true;
					}
				}
			}
		}
	}

	protected override void ActuateResults()
	{
		// Base results go first; the lock work below only affects the next SetSlotResults.
		base.ActuateResults();
		
		// we also unlock if 10 or more sticky symbols are showing
		if(this.spinsTilUnlock == 1 || this.numMinigameSymbols >= 10)
		{
			// This branch ends a run on the spin that finds the counter at 1 or shows 10 or more
			// minigame symbols. Because it takes precedence over the else, that same spin cannot
			// start a new run.
			for(int r = 0; r < this.numberOfReels; ++r)
			for(int c = 0; c < this.numberOfRows; ++c)
				this.symbolsLocked[r, c] = false;
			
			this.spinsTilUnlock = 0;
		}
		else if(this.spinsTilUnlock <= 0 && this.numMinigameSymbols > 0)
		{
			// Any minigame symbol starts a run when none is active. The block below drops 6 to 5
			// at once, giving up to five following spins with locks.
			this.spinsTilUnlock = 6;
		}
		
		if(this.spinsTilUnlock > 1)
		{
			--this.spinsTilUnlock;
			
			// Locks are rebuilt from the current grid each time, so minigame symbols that land
			// mid-run become sticky too.
			for(int r = 0; r < this.numberOfReels; ++r)
			for(int c = 0; c < this.numberOfRows; ++c)
				this.symbolsLocked[r, c] = this.slotResults[r, c] == SYMBOL_MINIGAME;
		}
		
		if(this.spinsTilUnlock > 0)
			SlotsEngine.Instance.LockBetSelection();
		else
			SlotsEngine.Instance.UnlockBetSelection();
	}
	
	public override void AddFreespinScatter()
	{
		// no manual adding
	}

	public override void AddMinigameScatter()
	{
		// The two random cells may coincide, so either one or two minigame symbols are added.
		SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1),
			SYMBOL_MINIGAME); 

		SetSymbol(RandomSet.singleInRange(0, numberOfReels - 1), RandomSet.singleInRange(0, numberOfRows - 1),
			SYMBOL_MINIGAME); 
	}
}
