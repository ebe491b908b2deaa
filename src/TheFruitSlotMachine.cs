/*
 * Runs a nine-reel, single-row machine whose reels are read as a 3x3 grid for eight three-symbol
 * lines. SetSlotResults replaces each landed SYMBOL_FREESPIN with a weighted draw from
 * bonusSymbolReplacements and records the reel in bonusSymbols; GetSymbol keeps showing the
 * trigger symbol there until ActuateResults sets bonusSymbolsFlipped. Two or more such reels, or
 * one during a respin, queue a single RESPIN token. TallyMinigameFeature pays separately for two
 * or more sevens anywhere or for all nine reels matching through specialFamilies, while
 * GetLineValue pays lines through symbolFamilies. AddMinigameScatter and AddJackpotSymbols edit
 * the results afterwards and keep numSevens and numFreespinSymbols in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class TheFruitSlotMachine : SlotMachine
{
	protected string[]		bonusSymbolReplacements;
	protected RandomSet		bonusSymbolRoller = new RandomSet();
	/// <summary>
	/// True for each reel whose symbol came from a bonus replacement; set for every reel in
	/// SetSlotResults and read by GetSymbol and AddMinigameScatter.
	/// </summary>
	public bool[]			bonusSymbols;
	/// <summary>
	/// False from PrepMachine until the end of ActuateResults; while false, GetSymbol reports
	/// SYMBOL_FREESPIN on bonus reels instead of their replacement.
	/// </summary>
	protected bool			bonusSymbolsFlipped = false;
	public bool 			respinTriggered = false;

	protected int			numSevens;
	protected string		SYMBOL_SEVEN;
	/// <summary>
	/// Used only for whole-reel matches in TallyMinigameFeature and GetSymbolSimilar; unlike
	/// symbolFamilies it also joins 02 to 06 into "af".
	/// </summary>
	public Dictionary<string, string>		specialFamilies { get; protected set; }

	/// <summary>
	/// One 9x1 grid per line plus one; PrepMachine points waysWinningSymbols at this list every
	/// spin, and GetLineValue marks a line's winning reels in the grid at that line's index.
	/// </summary>
	protected List<bool[,]>	realWaysWinningSymbols = new List<bool[,]>();

	public TheFruitSlotMachine ()
		: base()
	{
	}

	protected override void InitMachineData()
	{
		type = MachineType.TheFruit;
		numberOfReels = 9;
		numberOfRows = 1;
		waysPay = false;
		hitrateAvg = 0.4329m;
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 74.14m;
		freespinRTP = 0.1897m;
		minigameSymbolsToTrigger = 3;
		minigameHitrate = 87.79m;
		minigameRTP = 0.2454m;
		bigWinFactor = 25;

		// Each line lists three reel indexes; with reels 0-2, 3-5 and 6-8 as the rows of a 3x3
		// grid, these are the three rows, both diagonals and the three columns.
		lineStrings = new int[][]
		{
			new int[] { 0, 1, 2 },
			new int[] { 3, 4, 5 },
			new int[] { 6, 7, 8 },
			new int[] { 0, 4, 8 },
			new int[] { 6, 4, 2 },
			new int[] { 0, 3, 6 },
			new int[] { 1, 4, 7 },
			new int[] { 2, 5, 8 }
		};

		reelsData = new string[][]
		{
			new string[] { "02", "10", "08", "03", "07", "05", "08", "07", "bo", "04", "07", "05", "08", "03", "06", "07", "08", "04", "05", "09", "07", "03", "08", "04", "07", "09", "06", "04", "08", "03", "06", "07", "05", "09", "08", "06", "07", "08", "07", "08" },
			new string[] { "06", "04", "08", "06", "03", "bo", "05", "07", "03", "05", "06", "07", "04", "05", "09", "04", "03", "02", "04", "10", "06", "07", "03", "05" },
			new string[] { "03", "08", "05", "06", "bo", "03", "05", "10", "04", "09", "05", "04", "07", "03", "04", "05", "03", "04", "05", "03", "04", "02", "03", "04", "05" },
			new string[] { "05", "08", "04", "06", "bo", "03", "04", "06", "10", "03", "06", "09", "05", "03", "07", "06", "05", "02", "03", "06", "03" },
			new string[] { "06", "04", "08", "06", "03", "05", "07", "05", "03", "bo", "04", "06", "07", "04", "05", "09", "04", "03", "08", "02", "03", "04", "10", "03", "04", "08", "05", "04", "03" },
			new string[] { "02", "10", "09", "08", "03", "09", "07", "09", "05", "08", "09", "bo", "04", "09", "07", "08", "07", "09", "06", "07", "08", "07", "08" },
			new string[] { "05", "08", "04", "06", "bo", "05", "03", "04", "06", "10", "03", "05", "06", "09", "05", "03", "07", "04", "06", "05", "02", "03", "04", "06", "03", "04", "06" },
			new string[] { "02", "10", "09", "08", "03", "bo", "09", "07", "09", "05", "08", "09", "bo", "04", "09", "07", "08", "07", "06", "08", "07", "08", "09" },
			new string[] { "03", "08", "06", "05", "bo", "03", "05", "06", "10", "04", "06", "05", "09", "04", "05", "07", "03", "04", "06", "05", "03", "04", "06", "05", "03", "04", "02", "03", "04", "05", "06", "05", "04" }
		};

		// Line entries are indexed by matched reel count minus one, so a lone 02 starting a line
		// pays 2 times the bet and three 07 pay 60; the "a" keys are read by TallyMinigameFeature.
		payoutData.Add("02", new int[] { 2, 5, 10 });
		payoutData.Add("03", new int[] { 0, 0, 10 });
		payoutData.Add("04", new int[] { 0, 0, 16 });
		payoutData.Add("05", new int[] { 0, 0, 20 });
		payoutData.Add("06", new int[] { 0, 0, 25 });
		payoutData.Add("07", new int[] { 0, 0, 60 });
		payoutData.Add("08", new int[] { 0, 0, 120 });
		payoutData.Add("09", new int[] { 0, 0, 250 });
		payoutData.Add("ab", new int[] { 0, 0, 10 });
		payoutData.Add("10", new int[] { 0, 0, 400 });
		payoutData.Add("bo", new int[] { 0, 0, 0 });
		payoutData.Add("a02", new int[] { 130 });
		payoutData.Add("a03", new int[] { 100 });
		payoutData.Add("a04", new int[] { 100 });
		payoutData.Add("a05", new int[] { 100 });
		payoutData.Add("a06", new int[] { 100 });
		payoutData.Add("aaf", new int[] { 20 });
		payoutData.Add("a07", new int[] { 120 });
		payoutData.Add("a08", new int[] { 140 });
		payoutData.Add("a09", new int[] { 150 });
		payoutData.Add("aab", new int[] { 100 });
		payoutData.Add("a10", new int[] { 0, 2, 5, 20, 100, 500, 1000, 2000, 3000 });
		payoutData.Add("ajp", new int[] { 0 });
		payoutData.Add("abo", new int[] { 0 });

		// Line grouping: 07, 08 and 09 share the family "ab", so a mixed line of them pays from
		// the "ab" row.
		symbolFamilies.Add("02", "02" );
		symbolFamilies.Add("03", "03" );
		symbolFamilies.Add("04", "04" );
		symbolFamilies.Add("05", "05" );
		symbolFamilies.Add("06", "06" );
		symbolFamilies.Add("ab", "ab" );
		symbolFamilies.Add("07", "ab" );
		symbolFamilies.Add("08", "ab" );
		symbolFamilies.Add("09", "ab" );
		symbolFamilies.Add("10", "10" );
		symbolFamilies.Add("bo", "bo" );
		symbolFamilies.Add("jp", "jp" );

		specialFamilies = new Dictionary<string, string>();
		specialFamilies.Add("02", "af");
		specialFamilies.Add("03", "af");
		specialFamilies.Add("04", "af");
		specialFamilies.Add("05", "af");
		specialFamilies.Add("06", "af");
		specialFamilies.Add("af", "af");
		specialFamilies.Add("07", "ab");
		specialFamilies.Add("08", "ab");
		specialFamilies.Add("09", "ab");
		specialFamilies.Add("ab", "ab");
		specialFamilies.Add("10", "10");
		specialFamilies.Add("bo", "bo");
		specialFamilies.Add("jp", "jp");

		bonusSymbolReplacements = new string[] { "02", "03", "04", "05", "06", "07", "08", "09", "10" };
		bonusSymbolRoller.replacement = true;
		bonusSymbolRoller.add(0, 2);
		bonusSymbolRoller.add(1, 16);
		bonusSymbolRoller.add(2, 20);
		bonusSymbolRoller.add(3, 22);
		bonusSymbolRoller.add(4, 18);
		bonusSymbolRoller.add(5, 7);
		bonusSymbolRoller.add(6, 5);
		bonusSymbolRoller.add(7, 5);
		bonusSymbolRoller.add(8, 5);

		bonusSymbols = new bool[numberOfReels];

		SYMBOL_SEVEN = "10";

		bigWinFactor = 100;

		freespinSymbolInfo = string.Empty;
		minigameSymbolInfo = "Trigger Streak feature\n* 2+ bonus symbols anywhere = 1 respin\n* 1+ bonus symbol on respin = 1 respin";

		for (int l = 0; l < numberOfLines + 1; l++)
		{
			realWaysWinningSymbols.Add(new bool[numberOfReels,numberOfRows]);
		}
	}

	protected override void PrepMachine()
	{
		base.PrepMachine();

		waysWinningSymbols = realWaysWinningSymbols;
		bonusSymbolsFlipped = false;
	}

	protected override void AnalyzeRNGControl()
	{
		base.AnalyzeRNGControl();

		if (App.Player.level >= 3)
			return ;
		// Counts spins toward a forced hit; once it reaches a threshold from rand.Next(3, 7), the
		// spin gets GUARANTEE_HIT and the counter drops to -8, so the next forced hit comes at
		// least 11 spins later.
		SlotsRNGGod.blazingSevensFTUX++;
		if (SlotsRNGGod.blazingSevensFTUX < rand.Next(3, 7))
			return ;
		SlotsRNGGod.blazingSevensFTUX = -8;
		control |= SpinControl.GUARANTEE_HIT;
	}

	protected override void SetSlotResults(string[] debugResults = null)
	{
		numRubySymbols = numWildSymbols = numMinigameSymbols = numFreespinSymbols = numScatterSymbols = numSevens = 0;

		for (int r = 0; r < numberOfReels; r++)
		{
			// Reel r of the set chosen by currentReelData sits at index r + currentReelData * 9 in
			// reelsData.
			string[] reelsDataForReel = reelsData[r+currentReelData*numberOfReels];

			// A requested debug symbol is found by scanning forward from the current stop; if the
			// strip lacks it, a random offset is used instead.
			if (debugResults != null && r < debugResults.Length && debugResults[r] != null)
			{
				int i = 0;
				for (; i < reelsDataForReel.Length; i++)
				{
					if (reelsDataForReel[(stops[r]+i)%reelsDataForReel.Length] == debugResults[r])
						break ;
				}
				if (i == reelsDataForReel.Length)
					i = RandomSet.singleInRange(0, i-1);
				stops[r] = (stops[r] + i) % reelsDataForReel.Length;
			}
			else
			{
				if (reelNudgeSteps[r] != 0)
				{
					// Adding the strip length keeps backward nudges non-negative: stop 2 nudged by
					// -3 on a 24-symbol strip gives (2 - 3 + 24) % 24 = 23.
					stops[r] = (stops[r]+reelNudgeSteps[r]+reelsDataForReel.Length) % reelsDataForReel.Length;
				}
				else
				{
					stops[r] = RandomSet.singleInRange(0, reelsDataForReel.Length-1);
				}
			}

			// A locked reel keeps its previous symbol, which is still checked and counted below.
			if (!reelsLocked[r])
				slotResults[r,0] = reelsDataForReel[stops[r] % reelsDataForReel.Length];

			// The assignment records whether the reel landed a trigger symbol; lines and counts
			// see only the replacement, so a drawn 10 also counts toward numSevens.
			if ((bonusSymbols[r] = (slotResults[r,0] == SYMBOL_FREESPIN)))
			{
				slotResults[r,0] = bonusSymbolReplacements[bonusSymbolRoller.roll(false)];
				numFreespinSymbols++;
			}

			if (slotResults[r,0] == SYMBOL_XP)
			{
				numRubySymbols++;
			}

			if (slotResults[r,0] == SYMBOL_SEVEN)
			{
				numSevens++;
			}

			slotWinningSymbols[r,0] = false;
			scatterWinningSymbols[r,0] = false;
			excitedSymbols[r,0] = false;
			reelSpinEffects[r] = ReelSpinEffect.NORMAL;
		}
	}

	protected override void TallyLines()
	{
		// Every line's grid is cleared first because GetLineValue only ever sets entries to true.
		for (int l = 0; l < numberOfLines + 1; l++)
		{
			for (int r = 0; r < numberOfReels; r++)
			{
				waysWinningSymbols[l][r,0] = false;
			}
		}

		base.TallyLines();
	}

	protected override decimal GetLineValue(int[] line, int[] winningSymbols)
	{
		// The index is found by reference, so line must be one of the lineStrings arrays; an
		// unmatched array falls back to index 0.
		int lineID = 0;
		for (int i = 0; i < lineStrings.Length; i++)
		{
			if (lineStrings[i] == line)
				lineID = i;
		}

		decimal lineValue = 0;
		string pivotSymbol = slotResults[line[0],0];
		for (int i = 0; i < numberOfReels; i++)
		{
			winningSymbols[i] = -1;
		}

		if (!IsLineSymbol(pivotSymbol))
			return 0;

		// Walks along the line while symbols are identical or share a symbolFamilies value, making
		// the pivot the family key: 07, 08, 09 turns the pivot into "ab" and pays
		// payoutData["ab"][2], 10 times the bet.
		int similar = 1;
		for (; similar < line.Length; similar++)
		{
			string similarSymbol = slotResults[line[similar],0];
			if (!IsLineSymbol(similarSymbol))
				break ;
			if (similarSymbol == pivotSymbol)
			{
				pivotSymbol = similarSymbol;
				continue ;
			}
			if (symbolFamilies[similarSymbol] == symbolFamilies[pivotSymbol])
			{
				pivotSymbol = symbolFamilies[pivotSymbol];
				continue ;
			}
			break ;
		}

		lineValue = (decimal)(payoutData[pivotSymbol][similar-1]) * spinBetLevel;

		if (lineValue > 0)
		{
			for (int i = 0; i < similar; i++)
			{
				// Winning reels are marked in this line's grid and in slotWinningSymbols, and set
				// to 0 in winningSymbols.
				waysWinningSymbols[lineID][line[i],0] = slotWinningSymbols[line[i],0] = true;
				winningSymbols[line[i]] = 0;
			}
		}


		return lineValue;
	}

	protected override void TallyFreespinFeature()
	{
		freespinHitCreditValue = freespinsGained = 0;

		freespinFeatureTriggered = false;

		// Two trigger symbols on a normal spin, or one on a respin, give a respin; one on a normal
		// spin does not, and a jackpot hit blocks it every time.
		respinTriggered = (numFreespinSymbols > 1 || (numFreespinSymbols > 0 && spinType == SpinType.RESPIN)) && !jackpotHit;
	}

	protected override void TallyMinigameFeature()
	{
		minigameCreditValue = minigameHitCreditValue = 0;

		minigameFeatureTriggered = false;

		// Two or more sevens anywhere pay from a10 by count: three sevens read index 2, 5 times
		// the bet times betBaseMult; the return skips the nine-reel check.
		if (numSevens > 1)
		{
			minigameHitCreditValue = (decimal)(payoutData["a"+SYMBOL_SEVEN][numSevens-1]) * spinBetLevel * betBaseMult;
			for (int i = 0; i < numberOfReels; i++)
			{
				if (slotResults[i,0] != SYMBOL_SEVEN)
					continue ;
				scatterWinningSymbols[i,0] = slotWinningSymbols[i,0] = true;
			}
			return ;
		}

		decimal lineValue = 0;
		// Otherwise all nine reels must match identically or through specialFamilies: mixed 02 to
		// 06 end with pivot "af" and pay aaf (20), while nine 03 pay a03 (100).
		string pivotSymbol = slotResults[0,0];

		int similar = 1;
		for (; similar < numberOfReels; similar++)
		{
			string similarSymbol = slotResults[similar,0];
			if (similarSymbol == pivotSymbol)
			{
				pivotSymbol = similarSymbol;
				continue ;
			}
			if (specialFamilies.ContainsKey(similarSymbol) && specialFamilies.ContainsKey(pivotSymbol) && specialFamilies[similarSymbol] == specialFamilies[pivotSymbol])
			{
				pivotSymbol = specialFamilies[pivotSymbol];
				continue ;
			}
			break ;
		}

		if (similar == numberOfReels && payoutData.ContainsKey("a"+pivotSymbol))
			lineValue = (decimal)(payoutData["a"+pivotSymbol][0]) * spinBetLevel * betBaseMult;

		if (lineValue > 0)
		{
			for (int i = 0; i < similar; i++)
				scatterWinningSymbols[i,0] = slotWinningSymbols[i,0] = true;
		}

		// The win is reported only through minigameHitCreditValue; minigameFeatureTriggered stays
		// false.
		minigameHitCreditValue = lineValue;
	}

	protected override void ActuateResults()
	{
		base.ActuateResults();

		if (respinTriggered)
			InsertToken(SpinType.RESPIN, spinBetLevel, 1);

		// From here GetSymbol shows the replacement symbols until PrepMachine clears the flag.
		bonusSymbolsFlipped = true;
	}

	public override void AddFreespinScatter()
	{
	}

	public override void AddMinigameScatter()
	{
		// Candidate reels are 0 to 8; reels already holding a bonus replacement are passed to
		// reelPool.use before drawing.
		RandomSet reelPool = new RandomSet();
		reelPool.addIntRange(0, 8);

		for (int r = 0; r < numberOfReels; r++)
		{
			if (bonusSymbols[r])
				reelPool.use(r);
		}

		// One to three reels are converted; numSevens drops for a replaced seven and rises for a
		// drawn one, so the counts still match the reels.
		int n = RandomSet.singleInRange(1, 3);
		for (; n > 0; n--)
		{
			int reel = reelPool.roll(false);
			if (slotResults[reel,0] == SYMBOL_SEVEN)
				numSevens--;
			bonusSymbols[reel] = true;
			string replacement = bonusSymbolReplacements[bonusSymbolRoller.roll(false)];
			SetSymbol(reel, 0, replacement);
			if (replacement == SYMBOL_SEVEN)
				numSevens++;
			numFreespinSymbols++;
		}
	}

	public override void AddJackpotSymbols(int count, bool isWin, decimal winFactor, bool jHit, decimal jPayout)
	{
		jackpotHit = jHit;

		RandomSet reelPool = new RandomSet();
		reelPool.addIntRange(0, numberOfReels-1);

		for (; count > 0; count--)
		{
			int reel = reelPool.roll(false);
			// Without a jackpot hit, a reel already in a win is skipped and still uses up one of
			// count, so fewer jackpot symbols may be placed.
			if (jackpotHit || !slotWinningSymbols[reel,0])
			{
				if (slotResults[reel,0] == SYMBOL_SEVEN)
					numSevens--;
				if (bonusSymbols[reel])
				{
					bonusSymbols[reel] = false;
					numFreespinSymbols--;
				}
				SetSymbol(reel, 0, SYMBOL_JACKPOT);

				if (jackpotHit)
					scatterWinningSymbols[reel,0] = slotWinningSymbols[reel,0] = true;
			}
		}

		// On a hit the results are tallied again with the jackpot symbols in place, and
		// jackpotCreditValue is set after that call.
		if (jackpotHit)
		{
			Tally();
			jackpotCreditValue = jPayout;
		}
	}

	public override string GetSymbol(int reel, int row)
	{
		if (row == 0 && bonusSymbols[reel] && !bonusSymbolsFlipped)
			return SYMBOL_FREESPIN;
		return base.GetSymbol(reel, row);
	}

	public override void SetLoss()
	{
		// A fixed losing layout: as a grid it reads 03 04 07 / 08 09 02 / 05 10 06, so no line
		// begins on reel 5 where the lone 02 sits, 08 09 stops at two reels paying 0, only one 10
		// is present and the nine reels share no group.
		SetSymbol(0, 0, "03");
		SetSymbol(1, 0, "04");
		SetSymbol(2, 0, "07");
		SetSymbol(3, 0, "08");
		SetSymbol(6, 0, "05");
		SetSymbol(4, 0, "09");
		SetSymbol(5, 0, "02");
		SetSymbol(7, 0, "10");
		SetSymbol(8, 0, "06");
		for (int r = 0; r < numberOfReels; r++)
			bonusSymbols[r] = false;
		numFreespinSymbols = 0;
		numSevens = 0;
	}

	/// <summary>
	/// Returns the shared symbol or specialFamilies key when all nine reels match the way
	/// TallyMinigameFeature checks them, and string.Empty at the first reel that does not.
	/// </summary>
	public string GetSymbolSimilar()
	{
		string firstSymbol = slotResults[0,0];

		for (int i = 1; i < numberOfReels; i++)
		{
			if (slotResults[i,0] == firstSymbol)
			{
				firstSymbol = slotResults[i,0];
			}
			else if (specialFamilies.ContainsKey(slotResults[i,0]) && specialFamilies.ContainsKey(firstSymbol) && specialFamilies[slotResults[i,0]] == specialFamilies[firstSymbol])
			{
				firstSymbol = specialFamilies[firstSymbol];
			}
			else
			{
				return string.Empty;
			}
		}

		return firstSymbol;
	}
}
