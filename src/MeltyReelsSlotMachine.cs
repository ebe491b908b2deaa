/*
 * Runs a 5x3 slot machine whose normal spins pay only on the three centre cells of the middle row,
 * while a grid of frozen cells works as a meter toward free spins on all nine lines. On a normal
 * or bonus spin, each centre cell that lands SYMBOL_FREESPIN melts one frozen cell from the roller
 * tied to that reel and adds the spin's bet to accumBet. When ActuateResults finds no frozen cell
 * left, it queues 7 free spins at a bet level derived from accumBet. The last free spin refreezes
 * the grid through ResetFreeze. PrepMachine clears the per-spin melted flags, and TallyLines picks
 * GetShortLineValue or GetLineValue by spin type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeltyReelsSlotMachine : SlotMachine
{
	/// <summary>
	/// Symbol id that GetShortLineValue pays with wilds when the middle line itself pays nothing;
	/// InitMachineData sets it.
	/// </summary>
	protected string SYMBOL_CHERRY;

	public MeltyReelsSlotMachine()
		: base()
	{
	}

	protected override void InitMachineData()
	{
		type = MachineType.MeltyReels;

		numberOfReels = 5;
		numberOfRows = 3;

		waysPay = false;
		
		hitrateAvg = 0.4329m;
		
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 74.14m;
		freespinRTP = 0.1897m;
		
		minigameSymbolsToTrigger = 3;
		minigameHitrate = 87.79m;
		minigameRTP = 0.2454m;

		// Each entry gives the row read on each of the five reels; entry 0 is the middle row, the
		// only line scored on normal spins.
		lineStrings = new int[][] { new int[] { 1, 1, 1, 1, 1 }, 
									new int[] { 0, 0, 0, 0, 0 }, 
									new int[] { 2, 2, 2, 2, 2 },
									new int[] { 0, 1, 2, 1, 0 }, 
									new int[] { 2, 1, 0, 1, 2 }, 
									new int[] { 1, 0, 1, 2, 1 }, 
									new int[] { 1, 2, 1, 0, 1 }, 
									new int[] { 0, 2, 2, 2, 0 }, 
									new int[] { 2, 0, 0, 0, 2 } 
								};

		reelsData = new string[][] {
		new string[] { "02", "10", "05", "02", "09", "04", "07", "02", "06", "03", "05", "09", "02", "10", "03", "08", "05", "09", "02", "04", "06", "05", "03", "08" },
		new string[] { "10", "bo", "05", "06", "03", "08", "04", "06", "03", "08", "02", "09", "07", "04", "03", "bo", "05", "08", "06" },
		new string[] { "10", "07", "bo", "05", "08", "06", "04", "03", "07", "bo", "02", "09", "07", "05", "bo", "03", "06", "07", "04", "03", "09", "08", "05" },
		new string[] { "06", "04", "bo", "10", "06", "03", "05", "06", "07", "05", "06", "bo", "03", "09", "08", "05", "06", "03", "07", "08", "04", "08", "09", "02" },
		new string[] { "10", "09", "02", "09", "06", "02", "09", "05", "04", "10", "04", "07", "03", "02", "07", "05", "04", "08", "05" },
		new string[] { "02", "10", "05", "02", "09", "04", "07", "02", "06", "03", "05", "09", "02", "10", "03", "08", "05", "09", "02", "04", "06", "05", "03", "08" },
		new string[] { "10", "07", "04", "08", "06", "04", "wi", "07", "05", "09", "04", "06", "09", "wi", "05", "08", "04", "05", "07", "04", "09", "06", "04", "03", "07", "09", "08", "04", "02", "06", "03", "08", "02", "03" },
		new string[] { "06", "04", "10", "05", "03", "07", "10", "05", "wi", "07", "02", "06", "09", "02", "07", "04", "06", "08", "05", "02", "07", "02", "03", "05", "09", "03", "07", "08", "02" },
		new string[] { "04", "10", "09", "03", "wi", "02", "08", "07", "09", "04", "07", "03", "06", "05", "08", "wi", "06", "04", "07", "10", "04", "05", "08", "10", "05", "02", "08", "07", "03", "08", "02", "03", "06", "09", "04", "07", "03", "08" },
		new string[] { "10", "09", "02", "09", "06", "02", "09", "05", "04", "10", "04", "07", "03", "02", "07", "05", "04", "08", "05" } };

		SYMBOL_CHERRY = "02";

		// GetShortLineValue indexes these by matched count minus one over the three centre reels,
		// so the values pay 1, 2 and 3 in a row; only the cherry has nonzero short-run values.
		payoutData.Add("02", new int[] { 1, 3, 5 }); 
		payoutData.Add("03", new int[] { 0, 0, 10 });
		payoutData.Add("04", new int[] { 0, 0, 15 });
		payoutData.Add("05", new int[] { 0, 0, 20 });
		payoutData.Add("06", new int[] { 0, 0, 25 });
		payoutData.Add("07", new int[] { 0, 0, 30 });
		payoutData.Add("08", new int[] { 0, 0, 40 });
		payoutData.Add("09", new int[] { 0, 0, 100 });
		payoutData.Add("10", new int[] { 0, 0, 2000 });
		payoutData.Add("wi", new int[] { 0, 0, 0 });
		payoutData.Add("bo", new int[] { 0, 0, 0 });

		payoutDataFreespins = new Dictionary<string, int[]>();

		// GetLineValue indexes these by matched count minus two, so the four values pay runs of 2
		// to 5 reels from the left.
		payoutDataFreespins.Add("02", new int[] { 1, 5, 10, 20 });
		payoutDataFreespins.Add("03", new int[] { 2, 5, 10, 20 });
		payoutDataFreespins.Add("04", new int[] { 0, 8, 15, 30 });
		payoutDataFreespins.Add("05", new int[] { 0, 8, 15, 30 });
		payoutDataFreespins.Add("06", new int[] { 0, 10, 20, 40 });
		payoutDataFreespins.Add("07", new int[] { 0, 12, 30, 60 });
		payoutDataFreespins.Add("08", new int[] { 0, 15, 40, 80 });
		payoutDataFreespins.Add("09", new int[] { 3, 15, 50, 100 });
		payoutDataFreespins.Add("10", new int[] { 4, 20, 70, 500 });
		payoutDataFreespins.Add("wi", new int[] { 0, 0, 0, 0 });
		payoutDataFreespins.Add("bo", new int[] { 0, 0, 0, 0 });

		freespinSymbolInfo = "Trigger Freespins\n* unfreeze all = 7 free spins\n* switch to 3x5 reels"; 
		minigameSymbolInfo = string.Empty;

		// Both grids are indexed [reel, row].
		frozenSymbols = new bool[numberOfReels, numberOfRows];	
		meltedSymbols = new bool[numberOfReels, numberOfRows];	
		meltedSymbolCount = 0;
		meltedSymbolTargetCount = 12;	

		// Roller entries are cell indices counted row by row from the top left. Together they
		// cover the 12 cells ResetFreeze leaves frozen, matching meltedSymbolTargetCount: rollerA
		// the left two reels, rollerB the top and bottom of the middle reel, rollerC the right two
		// reels.
		rollerA.add(0, 1);	
		rollerA.add(1, 1);	
		rollerA.add(5, 1);	
		rollerA.add(10, 1);	
		rollerA.add(11, 1);	
		rollerB.add(2, 1);	
		rollerB.add(12, 1);	
		rollerC.add(3, 1);	
		rollerC.add(4, 1);	
		rollerC.add(9, 1);	
		rollerC.add(13, 1);	
		rollerC.add(14, 1);	

		// Must come after the grids above are allocated, since it writes into frozenSymbols.
		ResetFreeze();
	}

	public Dictionary<string,int[]> payoutDataFreespins { get; protected set; }

	public bool[,] frozenSymbols { get; protected set; }
	public bool[,] meltedSymbols { get; protected set; }
	public int meltedSymbolCount { get; protected set; }
	public int meltedSymbolTargetCount { get; protected set; }
	public override decimal betBaseMult { get { return 1.0m; } }

	protected override void PrepMachine()
	{
		base.PrepMachine();
		//Each roll will be either all new activity, so clear melted symbols and add this round's
		for(int i = 0; i < numberOfReels; i++)
		{
			for(int j = 0; j < numberOfRows; j++)
			{
				meltedSymbols[i,j] = false;
			}
		}

		// Free spins read reel data set 1.
		if (spinType == SpinType.FREESPIN)
		{
			currentReelData = 1;
		}
	}

	protected override void TallyLines()
	{	
		// Cleared here because both line scorers only append to it.
		fullWinningLines.Clear();
	
		if (spinType == SpinType.FREESPIN)
		{
			for (int i = 0; i < numberOfLines; i++)
			{
				// Lines at or beyond spinLineLevel score zero.
				lineCreditValues[i] = i < spinLineLevel ? GetLineValue(lineStrings[i], lineWinningSymbols[i]) : 0.0m;
			}
		}
		else
		{
			lineCreditValues[0] = GetShortLineValue(lineStrings[0], lineWinningSymbols[0]);
			for (int i = 1; i < numberOfLines; i++)
			{
				lineCreditValues[i] = 0.0m;
			}
		}
	}

	/// <summary>
	/// Wilds extend the run without fixing its symbol, the first non-wild replaces a leading wild,
	/// and a different symbol of the same family turns the run into the family's symbol. Example:
	/// 10, wi, 10, 05 stops with symbolCount 3 and, without a composite key, pays
	/// payoutDataFreespins["10"][1] = 20 times spinBetLevel.
	/// </summary>
	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		decimal lineVal = 0.0m;
		string prevSymbol = slotResults[0, line[0]];

		for (int index = 0; index < numberOfReels; index++)
		{
			winningSymbols[index] = -1;
		}

		if(!IsLineSymbol(prevSymbol) && !IsWild(prevSymbol))
		{
			return 0.0m;
		}

		int symbolCount = 1;
		int wildCount = 0;

		if (IsWild(prevSymbol))
		{
			prevSymbol = SYMBOL_WILD;
			wildCount++;
		}
		for (; symbolCount < numberOfReels; symbolCount++)
		{
			string curSymbol = slotResults[symbolCount, line[symbolCount]];
			if (!IsLineSymbol(curSymbol) && !IsWild(curSymbol))
			{
				break;
			}

			if (IsWild(curSymbol))
			{
				wildCount++;
				continue;
			}

			// new symbol replaces wild
			if (curSymbol == prevSymbol || IsWild(prevSymbol))
			{
				prevSymbol = curSymbol;
			}
			else if (symbolFamilies[curSymbol] == symbolFamilies[prevSymbol])
			{
				prevSymbol = symbolFamilies[prevSymbol]; 
			}
			else
			{
				break;
			}
		}

		if (symbolCount > 1)
		{
			// Tries the symbol followed by one SYMBOL_WILD per wild in the run, then falls back to
			// the plain symbol.
			string pKey = prevSymbol;
			for (int i = 0; i < wildCount; i++)
			{
				pKey += SYMBOL_WILD;
			}

			if (!payoutDataFreespins.ContainsKey(pKey))
			{
				pKey = prevSymbol;
			}

			// symbolCount is at least 2 here, so index 0 is a two-reel run and index 3 a five-reel
			// run.
			lineVal = (decimal)payoutDataFreespins[pKey][symbolCount - 2] * spinBetLevel;
		}

		if (lineVal > 0m)
		{
			for (int i = 0; i < symbolCount; i++)
			{
				slotWinningSymbols[i, line[i]] = true;
				winningSymbols[i] = line[i];
			}
			if (symbolCount == numberOfReels)
			{
				for (int i = 0; i < lineStrings.Length; i++)
				{
					// Compares array references, which matches because TallyLines passes the
					// lineStrings entries themselves.
					if (lineStrings[i] == line)
					{
						fullWinningLines.Add(i);
					}
				}
			}
		}

		return lineVal;
	}

	/// <summary>
	/// Scores the middle line on normal spins using only reels 1 to 3. symbolCount counts matches
	/// starting at reel 1, so it ranges 1 to 3 and indexes payoutData with minus one.
	/// </summary>
	protected decimal GetShortLineValue(int[] line, int[] winningSymbols)
	{
		decimal lineVal = 0.0m;
		string prevSymbol = slotResults[1, line[1]];

		for (int index = 0; index < numberOfReels; index++)
		{
			winningSymbols[index] = -1;
		}

		int symbolCount = 1;
		int wildCount = 0;

		if (IsLineSymbol(prevSymbol) || IsWild(prevSymbol))
		{
			if (IsWild(prevSymbol))
			{
				prevSymbol = SYMBOL_WILD;
				wildCount++;
			}

			// The slot read is symbolCount + 1, so the loop stops before reel 4.
			for (; symbolCount < numberOfReels-2; symbolCount++)
			{
				string curSymbol = slotResults[symbolCount + 1, line[symbolCount + 1]];
				if (!IsLineSymbol(curSymbol) && !IsWild(curSymbol))
				{
					break;
				}

				if (IsWild(curSymbol))
				{
					wildCount++;
					continue;
				}

				// new symbol replaces wild
				if (curSymbol == prevSymbol || IsWild(prevSymbol))
				{
					prevSymbol = curSymbol;
				}
				else if (symbolFamilies[curSymbol] == symbolFamilies[prevSymbol])
				{
					prevSymbol = symbolFamilies[prevSymbol];
				}
				else
				{
					break;
				}
			}

			// Example: 09, 09, 09 pays payoutData["09"][2] = 100 times the bet, while 09, 09, 05
			// gives index 1, which is 0, and falls through to the cherry check.
			lineVal = (decimal)payoutData[prevSymbol][symbolCount - 1] * spinBetLevel;
		}

		if (lineVal > 0.0m)
		{
			for (int i = 1; i < (symbolCount + 1); i++)
			{
				slotWinningSymbols[i, line[i]] = true;
				winningSymbols[i] = line[i];
			}
			if (symbolCount == numberOfReels)
			{
				for (int i = 0; i < lineStrings.Length; i++)
				{
					if (lineStrings[i] == line)
					{
						fullWinningLines.Add(i);
					}
				}
			}
		}
		else
		{
			// With no line win, every cherry and wild on reels 1 to 3 is counted, but the line
			// pays only if at least one cherry is present. Example: a zero line win with 07, 02,
			// wi counts 2 and pays payoutData["02"][1] = 3 times the bet.
			bool hitCherry = false;

			symbolCount = 0;
			for (int i = 1; i < numberOfReels - 1; i++)
			{
				string curSymbol = slotResults[i, line[i]];
				if (curSymbol == SYMBOL_CHERRY)
				{
					hitCherry = true;
					symbolCount++;
				}
				if(IsWild(curSymbol))
				{
					symbolCount++;
				}
			}

			if (hitCherry)
			{
				lineVal = (decimal)payoutData[SYMBOL_CHERRY][symbolCount - 1] * spinBetLevel;

				for (int i = 1; i < numberOfReels - 1; i++)
				{
					if (slotResults[i, line[i]] == SYMBOL_CHERRY || IsWild(slotResults[i, line[i]]))
					{
						slotWinningSymbols[i, line[i]] = true;
						winningSymbols[i] = line[i];
					}
				}
			}
		}

		return lineVal;
	}

	/// <summary>
	/// Clears the base scatter-count results; this machine's trigger is decided by the melt meter
	/// in ActuateResults.
	/// </summary>
	protected override void TallyFreespinFeature()
	{
		freespinHitCreditValue = freespinsGained = 0;

		freespinFeatureTriggered = false;
	}

	protected override void ActuateResults()
	{
		// Each centre reel landing SYMBOL_FREESPIN draws one cell from its own roller, so at most
		// three cells melt per spin. The scatter is highlighted only if that roller still had
		// entries.
		if (spinType == SpinType.NORMAL || spinType == SpinType.BONUS)
		{
			if (slotResults[1, 1] == SYMBOL_FREESPIN)
			{
				if (rollerA.count() > 0)
				{
					FreezeSymbol(rollerA.roll());
					scatterWinningSymbols[1, 1] = slotWinningSymbols[1, 1] = true;
				}
			}

			if (slotResults[2, 1] == SYMBOL_FREESPIN)
			{
				if (rollerB.count() > 0)
				{
					FreezeSymbol(rollerB.roll());
					scatterWinningSymbols[2, 1] = slotWinningSymbols[2, 1] = true;
				}
			}

			if (slotResults[3, 1] == SYMBOL_FREESPIN)
			{
				if (rollerC.count() > 0)
				{
					FreezeSymbol(rollerC.roll());
					scatterWinningSymbols[3, 1] = slotWinningSymbols[3, 1] = true;
				}
			}

			// Any frozen cell left anywhere clears the flag, so the trigger needs the whole grid
			// melted.
			freespinFeatureTriggered = true;

			for (int i = 0; i < numberOfReels; i++)
			{
				for (int j = 0; j < numberOfRows; j++)
				{
					if (frozenSymbols[i, j] == true)
					{
						freespinFeatureTriggered = false;
					}
				}
			}
			
			if (freespinFeatureTriggered == true)
			{
				freespinsGained = 7;
				
				// Twelve melts at a bet of 5 sum to 60, and 60 / 12 gives 5. Mixed bets summing to
				// 30 give 2.5, truncated to 2. A sum under 12 truncates to 0 and falls back to the
				// current bet.
				decimal freespinBetLevel = Math.Truncate(accumBet / 12m);
				if (freespinBetLevel == 0m) freespinBetLevel = spinBetLevel;
				
				InsertToken(SpinType.FREESPIN, freespinBetLevel, freespinsGained);
				startingFreespinCount = freespinsGained;
				freespinRetryCount = 0;
				// Starts the next meter from zero.
				accumBet = 0.0m;
			}
		}
		else if (spinType == SpinType.FREESPIN)
		{
			// When the remaining token count reaches zero, the grid refreezes and the rollers are
			// reset for the next meter.
			if ((int)NextToken() == 0) //reset on last freespin 
			{
				ResetFreeze();
			}
		}
	}

	protected RandomSet rollerA = new RandomSet();
	protected RandomSet rollerB = new RandomSet();
	protected RandomSet rollerC = new RandomSet();

	/* 
	 * Reset the freeze mechanics at the end of a freespin session
	 */
	private void ResetFreeze()
	{
		rollerA.reset();
		rollerB.reset();
		rollerC.reset();
		
		for (int i = 0; i < numberOfReels; i++)
		{
			for (int j = 0; j < numberOfRows; j++)
			{
				frozenSymbols[i, j] = true;
			}
		}
		
		// The three centre cells stay unfrozen because they receive the trigger symbols and belong
		// to no roller.
		frozenSymbols[1, 1] = frozenSymbols[2, 1] = frozenSymbols[3, 1] = false;

		meltedSymbolCount = 0;
	}

	// accumalates the bet for the ultimate freespin betting
	protected decimal accumBet;

	/* 
	 * Melt a frozen symbol and add the spin's bet to the accumulated bet
	 * @param index to symbol position from top left
	 */
	private void FreezeSymbol(int i)
	{
		// Example: index 13 gives row 2, column 3. The melted flag lasts only this spin, since
		// PrepMachine clears meltedSymbols.
		int row = i / numberOfReels;
		int col = i % numberOfReels;

		frozenSymbols[col, row] = false;
		meltedSymbols[col, row] = true;
		accumBet += spinBetLevel;

		meltedSymbolCount++;
	}

	/* 
	 * Add scatter symbols to be land onto the reels
	 */
	public override void AddFreespinScatter()
	{
		if (spinType == SpinType.FREESPIN)
		{
			return;
		}

		// Places the symbol on row 1 of reels 1 to 3, the only cells ActuateResults checks.
		for (int i = 1; i < 4; i++)
		{
			SetSymbol(i, 1, SYMBOL_FREESPIN);
		}
	}

	public override void AddMinigameScatter()
	{
	}

	/* 
	 * Add jackpot symbols to be land onto the reels
	 */
	public override void AddJackpotSymbols(int count, bool isWin, decimal winFactor, bool jHit, decimal jPayout)
	{
		jackpotHit = jHit;

		RandomSet r = new RandomSet();
		r.addIntRange(1, 3);

		while (count > 0)
		{
			int i = r.roll();
			SetSymbol(i, 1, SYMBOL_JACKPOT);
			if (isWin)
			{
				scatterWinningSymbols[i, 1] = slotWinningSymbols[i, 1] = true;
			}

			count--;
		}

		if (isWin)
		{
			// Tally runs after the jackpot symbols are placed so the new layout is scored. The
			// jackpot value is then winFactor times the bet, or jPayout when the jackpot is hit.
			Tally();
			jackpotCreditValue = winFactor * spinBetLevel;

			if (jackpotHit)
			{
				jackpotCreditValue = jPayout;
			}
		}

		// Walks right from reel 1, marking each consecutive middle-row jackpot symbol as excited
		// and stopping at the first reel without one. The last reel gets the anticipate effect
		// only when reels 1 to 3 all showed the symbol.
		for (int i = 1; i < numberOfReels; i++)
		{
			if (i == numberOfReels - 1)
			{
				reelSpinEffects[i] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;
			}

			bool isJ = false;

			if (slotResults[i, 1] == SYMBOL_JACKPOT)
			{
				excitedSymbols[i, 1] = true;
				isJ = true;
			}

			//indicate the possibility of landing other jackpot symbols
			if (!isJ)
			{
				break;
			}
		}
	}
}
