/// <summary>
/// Configures a five-reel, three-row ways-pay machine with a base and a freespin reel set.
/// InitMachineData loads both sets of strips, the payout table and the trigger text, and
/// PrepMachine switches currentReelData to 1 during freespins. TallyFreespinFeature replaces the
/// base award with 10, 15 or 20 free spins once numFreespinSymbols reaches
/// freespinSymbolsToTrigger. SetNearHit and AddFreespinScatter both work only on reels 0, 2 and 4.
/// SetNearHit marks freespin symbols there until a reel misses, and AddFreespinScatter fills in
/// those reels outside freespins.
/// </summary>
public class WaysOneSlotMachine : SlotMachine
{	
	public WaysOneSlotMachine()
	{
	}

	protected override void InitMachineData()
	{
		// general data
		type = MachineType.WaysOne;
		
		numberOfReels = 5;
		numberOfRows = 3;
		// Ways pay: the three lineStrings entries are just the straight rows 0, 1 and 2.
		waysPay = true;
		hitrateAvg = 0.3754m;
		
		// freespin data
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 90.43m;
		freespinRTP = 0.1042m;		
		
		// minigame feature
		minigameSymbolsToTrigger = 1;
		minigameHitrate = 85.33m;
		minigameRTP = 0.1271m;

		/*
		 * Slot data
		 */
		lineStrings = new int[][]{
			new int[]{0, 0, 0, 0, 0},
			new int[]{1, 1, 1, 1, 1},
			new int[]{2, 2, 2, 2, 2}
		};
	
		// Ten strips of 45 symbols each: the first five are the base reels and the next five are
		// the freespin reels. In both sets "bo" appears only on reels 1, 3 and 5.
		reelsData = new string[][]{
			// reel 1
			new string[]{
			    "06", "02", "01", "06", "03",
                "02", "08", "03", "01", "02",
                "02", "bo", "02", "09", "04",
                "09", "04", "04", "06", "07",
                "06", "05", "05", "08", "05",
                "bo", "01", "01", "06", "01",
                "10", "01", "02", "06", "07",
                "07", "02", "02", "01", "04",
                "bo", "01", "07", "08", "01"
			},
	
			// reel 2
			new string[]{
			    "01", "02", "wi", "10", "04",
                "01", "01", "03", "03", "02",
                "06", "10", "07", "09", "07",
                "03", "07", "04", "wi", "02",
                "06", "06", "01", "10", "01",
                "09", "05", "wi", "09", "06",
                "06", "08", "01", "02", "06",
                "03", "wi", "03", "08", "03",
                "05", "05", "wi", "03", "01"
			},
	
			// reel 3
			new string[]{
			    "06", "03", "03", "03", "08",
                "10", "05", "bo", "06", "01", 
                "01", "wi", "06", "09", "01",
                "01", "03", "08", "04", "05",
                "05", "wi", "07", "03", "09",
                "bo", "06", "04", "03", "08",
                "03", "02", "wi", "07", "03",
                "01", "bo", "01", "03", "07",
                "03", "bo", "02", "01", "wi"
			},
	
			// reel 4
			new string[]{
			    "05", "04", "04", "wi", "08",
                "06", "01", "09", "04", "08",
                "01", "01", "01", "07", "03",
                "10", "02", "01", "wi", "04",
                "04", "03", "09", "09", "03",
                "09", "05", "wi", "05", "02",
                "05", "09", "05", "wi", "09",
                "05", "10", "05", "07", "wi",
                "04", "06", "05", "05", "05"
			},
	
			// reel 5
			new string[]{
			    "bo", "10", "03", "06", "10",
                "02", "10", "05", "02", "05",
                "10", "03", "bo", "01", "06",
                "10", "04", "03", "02", "09",
                "03", "02", "bo", "01", "03",
                "03", "06", "03", "10", "bo",
                "03", "02", "10", "10", "01",
                "08", "bo", "02", "10", "03",
                "03", "07", "10", "02", "02"
			},

			// freespin reel 1
			new string[]{
			    "06", "02", "01", "09", "03",
                "02", "08", "03", "01", "02",
                "02", "bo", "02", "09", "04",
                "02", "04", "04", "06", "bo",
                "06", "05", "05", "08", "05",
                "04", "01", "01", "bo", "01",
                "10", "01", "09", "06", "07",
                "07", "10", "02", "02", "04",
                "05", "01", "07", "08", "01"
			},

			// freespin reel 2
			new string[]{
			    "wi", "02", "02", "10", "04",
                "01", "wi", "01", "03", "02",
                "06", "10", "07", "09", "07",
                "wi", "07", "04", "02", "02",
                "06", "06", "03", "wi", "01",
                "05", "03", "09", "wi", "06",
                "06", "08", "wi", "02", "06",
                "03", "03", "03", "08", "02",
                "wi", "03", "05", "05", "01"
			},

			// freespin reel 3
			new string[]{
			    "wi", "03", "03", "03", "08",
                "10", "10", "02", "06", "01",
                "01", "bo", "06", "09", "01",
                "wi", "03", "08", "04", "bo",
                "05", "05", "07", "wi", "09",
                "03", "06", "04", "bo", "08",
                "03", "02", "wi", "07", "03",
                "01", "bo", "06", "03", "07",
                "wi", "02", "03", "01", "06"
			},

			// freespin reel 4
			new string[]{
			    "wi", "04", "04", "08", "08",
                "06", "wi", "09", "04", "04",
                "01", "01", "01", "07", "03",
                "wi", "05", "02", "01", "04",
                "04", "05", "09", "wi", "03",
                "09", "09", "01", "wi", "02",
                "05", "09", "wi", "05", "05",
                "09", "10", "05", "07", "04",
                "wi", "06", "05", "05", "05"
			},

			// freespin reel 5
			new string[]{
			    "07", "10", "03", "06", "10",
                "02", "10", "05", "02", "05",
                "10", "bo", "06", "01", "06",
                "10", "04", "03", "02", "bo",
                "03", "02", "05", "01", "03",
                "03", "06", "03", "bo", "02",
                "03", "02", "08", "10", "01",
                "02", "10", "04", "10", "03",
                "03", "07", "10", "02", "02"
			},
		};
		
		/*
		 * PAYOUT DATA
		 */
		payoutData.Add("01", new int[]{0, 1, 3, 10});
		payoutData.Add("02", new int[]{0, 1, 3, 10});
		payoutData.Add("03", new int[]{0, 1, 3, 10});
		payoutData.Add("04", new int[]{0, 1, 3, 10});
		payoutData.Add("05", new int[]{0, 2, 5, 20});
		payoutData.Add("06", new int[]{0, 3, 10, 30});
		payoutData.Add("07", new int[]{0, 4, 12, 40});
		payoutData.Add("08", new int[]{0, 5, 15, 50});
		payoutData.Add("09", new int[]{0, 8, 25, 75});
		payoutData.Add("10", new int[]{0, 10, 50, 100});
		payoutData.Add("wi", new int[]{0, 0, 0, 0});
		// Wilds and "bo" earn nothing from this table.
		payoutData.Add("bo", new int[]{0, 0, 0, 0});
		
		/*
		 * Stairway Data
		 */
		stairwayData = new int[][] {
			new int[]{1, 2, 3, 5},
			new int[]{0, 2, 4, 5},
			new int[]{0, 3, 5, 7},
			new int[]{0, 0, 4, 5},
			new int[]{0, 0, 0, 12},
			new int[]{0, 0, 0, 25}
		};
		
		// info
		freespinSymbolInfo = "Trigger Freespins\n* 3 symbols on reels 1,3,5 to trigger\n* 10, 15, or 20 free spins (random)";
		minigameSymbolInfo = string.Empty;
	}

	public override decimal betBaseMult
	{
		get	{ return 10m; }
	}

	protected override decimal scatterPayoutMult
	{
		get	{ return 1m; }
	}

	protected override void PrepMachine()
	{
		// The base preparation runs first, so this override has the last word on currentReelData;
		// outside freespins the value is left as the base set it.
		base.PrepMachine();
		
		if (spinType == SpinType.FREESPIN)
		{
			currentReelData = 1;
		}
	}
	
	protected override void TallyFreespinFeature()
	{
		// The base tally runs first, and its freespinsGained is overwritten below whenever the
		// trigger count is met.
		base.TallyFreespinFeature();
		
		if (numFreespinSymbols >= freespinSymbolsToTrigger)
		{
			// singleInRange(2, 4) times 5 gives 10, 15 or 20; for example, a draw of 3 awards 15.
			freespinsGained = RandomSet.singleInRange(2, 4) * 5;
		}
	}
	
	// Handle near hit grapgics
	protected override void SetNearHit()
	{
		// Steps over reels 0, 2 and 4 only, the reels named in the freespin trigger text.
		for (int reelIndex = 0; reelIndex < numberOfReels; reelIndex += 2)
		{
			// anticipation check
			if (reelIndex == numberOfReels - 1 && !(spinType == SpinType.FREESPIN))
			{
				// Reel 4's anticipation is set before its own symbols are checked. It is set only
				// when reels 0 and 2 both held a freespin symbol, since a miss returns earlier,
				// and never during freespins.
				reelSpinEffects[reelIndex] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;
			}

			// bonus check
			bool reelHasHit = false;
			for (int rowIndex = 0; rowIndex < numberOfRows; rowIndex++)
			{
				if (slotResults[reelIndex, rowIndex] == SYMBOL_FREESPIN)
				{
					// Every freespin cell on a reel that hits is excited, not just the first one
					// found.
					excitedSymbols[reelIndex, rowIndex] = reelHasHit = true;
				}
			}

			// stop once a reel misses
			if (reelHasHit == false)
			{
				// For example, if reel 0 has a freespin symbol and reel 2 has none, reel 0's cell
				// is excited and the method returns before reel 4 is examined.
				return;
			}
		}
	}
	
	// put a freespin symbol on each of reels 1, 3 and 5 that lacks one
	public override void AddFreespinScatter()
	{
		// No freespin symbols are added while freespins are running.
		if (spinType == SpinType.FREESPIN)
		{
			return;
		}

		// The count check ends the loop once enough freespin symbols already show; otherwise reels
		// 0, 2 and 4 are visited in turn.
		for (int col = 0; col < numberOfReels && numFreespinSymbols < freespinSymbolsToTrigger; col += 2) 
		{
			int row = 0;
			
			// Scans down the reel; row reaches numberOfRows only when the reel holds no freespin
			// symbol.
			while (row < numberOfRows && slotResults[col, row] != SYMBOL_FREESPIN)
			{
				row++;
			}
			
			if (row == numberOfRows) 
			{
				// The symbol goes on a random row of that reel, so reels that already hold one are
				// left untouched.
				SetSymbol(col, RandomSet.singleInRange(0, numberOfRows - 1), SYMBOL_FREESPIN);
			}
		}
	}
}
