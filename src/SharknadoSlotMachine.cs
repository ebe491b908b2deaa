/*
 * Runs a five-reel slot whose board is a diamond with 2, 3, 4, 3 and 2 visible rows on reels 0 to
 * 4, paying on 144 lines. InitMachineData builds the line table, the two strip banks and the pay
 * table, and PrepMachine switches to the second bank during free spins. SetSlotResults fills
 * slotResults from reel stops, leaving locked reels and cells alone, and counts feature symbols
 * only on visible cells for the tally methods. ActuateResults runs a two-spin respin feature by
 * keeping reelsLocked and symbolsLocked set across spins. The Add methods force symbols onto the
 * board so that a chosen outcome shows.
 */
using UnityEngine;

public class SharknadoSlotMachine : SlotMachine
{
	/// <summary>
	/// Symbol that triggers the respin feature when it fills both visible rows of an edge reel,
	/// reel 0 in free spins and reel 4 otherwise.
	/// </summary>
	protected string SYMBOL_HIGH = "10";

	protected override void InitMachineData()
	{
		type = MachineType.Sharknado;
		
		numberOfReels = 5;
		numberOfRows = 4;
		
		waysPay = false;

		hitrateAvg = 0.4478m;
		
		freespinSymbolsToTrigger = 5;	
		freespinHitrate = 58.88m;
		freespinRTP   = 0.3417m;
		
		minigameSymbolsToTrigger = 1;
		minigameHitrate = 85.33m;
		minigameRTP = 0.1271m;

		// line strings
		lineStrings = new int[144][];

		for (int n = 0; n < lineStrings.Length; n++)
		{
			lineStrings[n]    = new int[numberOfReels];
			lineStrings[n][0] = (n / 72);             // reel 0
			lineStrings[n][1] = (n % 72) / 24;        // reel 1
			lineStrings[n][2] = ((n % 72) % 24) / 6;  // reel 2
			lineStrings[n][3] = ((n % 72) % 24) % 6 / 2;  // reel 3
			lineStrings[n][4] = ((n % 72) % 24) % 6 % 2;  // reel 4
		}

		// reelsData
		reelsData =
			new string[][]
		{
			new string[]{
				"04","08","02","bo","07","08","03","06","bo","01","10","10","05","bo","06","09","05","bo","02","06","05","08","01","bo","03","02","09","09","09","bo",
				"08","02","06","03","bo","07","01","06","08","04","bo","07","03","08","05","07"},
			new string[]{
				"02","07","bo","03","06","wi","05","01","wi","05","07","wi","05","10","10","10","04","bo","08","02","wi","01","08","bo","04","07","bo","03","04","09",
				"09","09","09","01","04","bo","08","04","wi","07","06","01","bo","05","03","bo","04","05","08","bo","03","01","wi","06","02","08"},
			new string[]{
				"03","bo","05","08","04","bo","01","07","wi","01","06","02","bo","05","10","10","10","10","01","bo","05","07","01","bo","08","02","wi","09","09","09",
				"09","09","bo","05","07","03","bo","02","wi","06","05","bo","03","07","wi","01","02"},
			new string[]{
				"08","04","bo","03","07","bo","05","09","wi","01","08","07","bo","03","08","wi","01","bo","04","10","10","10","05","bo","03","01","bo","07","03","08",
				"bo","01","02","09","09","09","09","01","wi","06","05","bo","01","02","08","wi","05","07","04","05","06"},
			new string[]{
				"07","08","bo","03","04","08","bo","05","10","10","10","05","bo","06","08","02","09","09","09","09","05","06","bo","04","07","bo","01","08","02","07",
				"04","bo","01","08","06","04","bo","05","08","07","01","bo","05","06","07","01","06","03"},
			new string[]{
				"04","08","02","07","08","03","06","01","10","10","10","05","06","09","05","02","06","04","05","08","01","03","02","09","08","02","04","06","03","07",
				"04","01","06","08","04","07","03","08","05","07"},
			new string[]{
				"02","07","03","06","wi","wi","wi","05","01","05","07","05","10","10","10","03","04","08","02","01","08","04","07","03","04","09","09","09","09","01",
				"04","08","04","03","07","06","01","05","03","08","04","05","06","03","01","02","08"},
			new string[]{
				"wi","wi","wi","wi","wi","wi","wi","wi"},
			new string[]{
				"08","04","03","07","05","09","wi","wi","wi","01","08","07","03","08","01","04","10","10","10","05","03","01","07","03","08","04","01","02","09","09",
				"09","09","01","06","05","01","02","08","05","07","04","05","06"},
			new string[]{
				"07","08","03","04","08","05","10","10","05","06","08","02","09","09","09","05","06","04","07","01","08","02","07","04","01","08","06","04","05","08",
				"07","01","05","06","07","01","06","03"}
		};
		
		// pay table
		payoutData.Add ("01", new int[]{2, 5, 10, 30});     // Crew 2
		payoutData.Add ("02", new int[]{2, 5, 10, 30});     // Crew 1
		payoutData.Add ("03", new int[]{0, 5, 15, 50});   // CD 1
		payoutData.Add ("04", new int[]{0, 5, 15, 50});   // CD 2
		payoutData.Add ("05", new int[]{0, 10, 30, 80});  // SD 1
		payoutData.Add ("06", new int[]{0, 10, 30, 80}); // SD 2
		payoutData.Add ("07", new int[]{0, 15, 50, 100});  // BD 1
		payoutData.Add ("08", new int[]{0, 15, 65, 120});  // BD 2
		payoutData.Add ("09", new int[]{0, 20, 70, 150}); // BD 3
		payoutData.Add ("10", new int[]{2, 25, 85, 400}); // trigger
		// Wild and bonus pay nothing in any column.
		payoutData.Add ("wi", new int[]{0, 0, 0, 0});       // wild
		payoutData.Add ("bo", new int[]{0, 0, 0, 0}); // bonus
		
		// feature defaults
		freeGameRespins = 0;

		freespinSymbolInfo = "Trigger Freespins\n* 5 symbols to trigger 8 spins";
		minigameSymbolInfo = "Trigger respin feature\n* reel 1 or 5 stacked with highest symbol\n* 2 respins, lock wilds";
	}
	
	/// <summary>
	/// Respins left in the free-spin respin feature. ActuateResults sets it to 2 and counts it
	/// down, one per following spin.
	/// </summary>
	public int freeGameRespins {get; protected set;}
	
	protected override void PrepMachine ()
	{
		// call super
		base.PrepMachine ();
		
		// select second banks for freespin
		if (spinType == SpinType.FREESPIN)
			currentReelData = 1;
	}

	/// <summary>
	/// A locked reel or cell keeps the symbol from the last spin even though its stop still moves.
	/// </summary>
	protected override void SetSlotResults (string[] debugResults = null)
	{
		// reset results
		numRubySymbols = numWildSymbols = numMinigameSymbols = numFreespinSymbols = numScatterSymbols = 0;

		// set slot results according to the current reels
		for (int n = 0; n < numberOfReels; n++)
		{
			// get the strip for the current reel
			string[] stripData = reelsData[n + (currentReelData*numberOfReels)];

			// A debug symbol is put on row 0 by finding its first occurrence after the current
			// stop. lineStrings[0] is all zeros, so it adds no offset. For example, with a strip
			// of length 46, stop 44 and the symbol at index 1, q = 3 and the new stop is 47 % 46 =
			// 1.
			if (debugResults != null && n < debugResults.Length && debugResults[n] != null)
			{
				int           q   = 0;

				for (; q < stripData.Length; ++q)
					if (stripData[(stops[n] + lineStrings[0][n] + q)%stripData.Length] == debugResults[n])
						break;
				
				// The symbol is not on this strip, so the reel moves by a random amount instead.
				if (q == stripData.Length)
					q = RandomSet.singleInRange(0, q-1);

				stops[n] = (stops[n] + q)%stripData.Length;
			}
			else
			{
				// select a random stop
				stops[n] = RandomSet.singleInRange(0, stripData.Length-1);
			}
			
			// iterate through the current number of rows and select a symbol for each slot
			for (int m = 0; m < numberOfRows; m++)
			{
				// set current symbol if needed
				if ( !reelsLocked[n] && !symbolsLocked[n,m])
					slotResults[n,m] = stripData[(m + stops[n])%stripData.Length];
				
				// track symbols that are in play
				if (IsOnBoard(n,m))
				{
					// Only visible cells are counted, so hidden rows on the outer reels never add
					// to feature totals.
					if (slotResults[n,m] == SYMBOL_SCATTER)
						numScatterSymbols++;
					
					if (slotResults[n,m] == SYMBOL_FREESPIN)
						numFreespinSymbols++;
					
					if (slotResults[n,m] == SYMBOL_MINIGAME)
						numMinigameSymbols++;
					
					if (slotResults[n,m] == SYMBOL_WILD)
						numWildSymbols++;
					
					if (slotResults[n,m] == SYMBOL_XP)
						numRubySymbols++;
				}
					
				// set the winning state of this symbol
				slotWinningSymbols[n,m] = false;
				scatterWinningSymbols[n,m] = false;
				excitedSymbols[n,m] = false;
			}

			// set an effect for the reel if there is one (has to occur within the reels spin time for watchdog)
			reelSpinEffects[n] = ReelSpinEffect.NORMAL;
		}
	}

	/// <summary>
	/// The board narrows by one row per reel away from the centre. Reel 0 shows rows 0 and 1, and
	/// reel 2 shows rows 0 to 3.
	/// </summary>
	protected bool IsOnBoard(int reel, int row)
	{
		return row < (4 - Mathf.Abs(reel - 2));
	}

	protected override void TallyFreespinFeature()
	{
		// reset freespin results
		freespinHitCreditValue = freespinsGained = 0;
		
		// set flag for triggering based on symbol appearance
		if ( (freespinFeatureTriggered = (numFreespinSymbols >= freespinSymbolsToTrigger)) == false)
			return;

		// During free spins the triggered flag is cleared so no banner shows, but freespinsGained
		// is still set to 8 and the symbols are still highlighted.
		if (spinType == SpinType.FREESPIN)
			freespinFeatureTriggered = false;

		// increase freespins gained
		freespinsGained = 8;

		// highlight all free spins
		for (int n = 0; n < numberOfReels; ++n)
			for (int q = 0; q < numberOfRows; ++q)
				if (IsOnBoard(n, q) && slotResults[n, q] == SYMBOL_FREESPIN)
					slotWinningSymbols[n, q] = scatterWinningSymbols[n, q] = true;

		// display banner is an feature is found
		anyFeatureHit |= freespinFeatureTriggered;
	}
	
	protected override void TallyMinigameFeature()
	{
	}
	
	/// <summary>
	/// In free spins, reel 0 is checked and reel 4 is free. In the base game it is the other way
	/// round. Both use the same lock and unlock pattern.
	/// </summary>
	protected override void ActuateResults()
	{
		base.ActuateResults();

		// reset results for the freeplay
		if (spinType == SpinType.FREESPIN) // already in freespins
		{
			if (freeGameRespins <= 0)
			{
				// Reel 0 has only two visible rows, so these two checks mean the whole visible
				// reel holds the high symbol.
				if (slotResults[0,0] == SYMBOL_HIGH && slotResults[0,1] == SYMBOL_HIGH)
				{
					InsertToken(SpinType.FREESPIN, spinBetLevel, 2);
					freeGameRespins = 2;
					
					// lock first reel
					reelsLocked[0] = true;

					for (int n = 1; n < numberOfReels; n++)
					{
						for (int q = 0; q < numberOfRows; q++)
						{
							if (IsOnBoard(n, q) && slotResults[n,q] == SYMBOL_WILD)
								symbolsLocked[n,q] = true;
						}
					}
				}


			}
			else
			{
				// The trigger spin sets the counter to 2. The first respin lowers it to 1 and
				// locks wilds again. The second lowers it to 0 and releases every lock, including
				// reel 0.
				freeGameRespins--;

				if (freeGameRespins > 0)
				{
					// lock wilds
					for (int n = 1; n < numberOfReels; n++)
					{
						for (int q = 0; q < numberOfRows; q++)
						{
							if (IsOnBoard(n,q) && slotResults[n,q] == SYMBOL_WILD)
								symbolsLocked[n,q] = true;
						}
					}
				}
				else // last of the respins
				{
					// lock none
					for (int n = 1; n < numberOfReels; n++)
					{
						for (int q = 0; q < numberOfRows; q++)
							symbolsLocked[n, q] = false;
					}

					reelsLocked[0] = false;
				}
			}
		}
		
		// Two RESPIN tokens are queued here, and the locked reel 4 stays fixed through them.
		if (spinType == SpinType.NORMAL || spinType == SpinType.BONUS) // in base game
		{
			// determine if feature has been won
			if (slotResults[4, 0] == SYMBOL_HIGH && slotResults[4, 1] == SYMBOL_HIGH)
			{
				InsertToken(SpinType.RESPIN, spinBetLevel, 2);

				// lock last reel
				reelsLocked[4] = true;
				
				for (int n = 0; n < numberOfReels - 1; n++)
				{
					for (int q = 0; q < numberOfRows; q++)
					{
						if (IsOnBoard(n,q) && slotResults[n,q] == SYMBOL_WILD)
							symbolsLocked[n,q] = true;
					}
				}

				anyFeatureHit = true;
			}
		
		}

		if (spinType == SpinType.RESPIN) // already in bonus
		{
			// Wilds stay locked while another RESPIN token is still queued. After the last one,
			// every lock is released.
			if (NextToken() == SpinType.RESPIN)
			{
				// lock wilds
				for (int n = 0; n < numberOfReels - 1; n++)
				{
					for (int q = 0; q < numberOfRows; q++)
					{
						if (IsOnBoard(n,q) && slotResults[n,q] == SYMBOL_WILD)
							symbolsLocked[n,q] = true;
					}
				}
			}
			else
			{
				// lock none
				for (int n = 0; n < numberOfReels - 1; n++)
				{
					for (int q = 0; q < numberOfRows; q++)
						symbolsLocked[n, q] = false;
				}

				// unlock last reel
				reelsLocked[4] = false;
			}
		}
	}
	
	/// <summary>
	/// Reels 0 to 3 are checked from the left. Each reel with a visible freespin symbol has those
	/// symbols excited. The check stops at the first reel without one, and reels already excited
	/// stay excited.
	/// </summary>
	protected override void SetNearHit()
	{
		// check if all except 5th are matching
		bool allMatched = false;
		
		for (int n = 0; n < numberOfReels-1; n++)
		{
			allMatched = false;
			// check all rows for this reel
			for (int q = 0; q < numberOfRows; q++)
				if (IsOnBoard(n,q) && slotResults[n,q] == SYMBOL_FREESPIN)
					allMatched = excitedSymbols[n, q] = true;
			
			if (!allMatched)
				return;
		}
		
		// All four reels held a freespin symbol, so the last reel plays its anticipation effect.
		reelSpinEffects[4] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;
		
		for (int q = 0; q < numberOfRows; q++)
			if (IsOnBoard(4,q) && slotResults[4,q] == SYMBOL_FREESPIN)
				excitedSymbols[4, q] = true;
	}

	/// <summary>
	/// Every reel that has no visible freespin symbol gets one in a random visible row. When the
	/// scan ends, q equals the reel's visible row count, so on reel 1 it is 3 and the row is drawn
	/// from 0 to 2.
	/// </summary>
	public override void AddFreespinScatter()
	{
		// don't add to the freeplay
		if (spinType == SpinType.FREESPIN)
			return;
		
		for (int n = 0; n < numberOfReels; n++)
		{
			int           q = 0;

			for (; IsOnBoard(n, q) && slotResults[n,q] != SYMBOL_FREESPIN; ++q);

			if (!IsOnBoard(n, q))
				SetSymbol(n, RandomSet.singleInRange(0, q-1), SYMBOL_FREESPIN);
		}
	}
	
	/// <summary>
	/// These rows are the ones ActuateResults checks for the same mode, so the respin feature
	/// triggers on this spin.
	/// </summary>
	public override void AddMinigameScatter()
	{
		int sid = (spinType == SpinType.FREESPIN) ? 0 : 4;

		SetSymbol(sid, 0, SYMBOL_HIGH);
		SetSymbol(sid, 1, SYMBOL_HIGH);
	}
	
	/// <summary>
	/// Places count jackpot symbols on random reels and, for a win, tallies the result and sets the
	/// award. The symbols are then excited from the left as long as each reel holds one.
	/// </summary>
	public override void AddJackpotSymbols(int count, bool isWin, decimal winFactor, bool jHit, decimal jPayout)
	{
		jackpotHit = jHit;

		RandomSet r = new RandomSet();
		r.addIntRange(0, numberOfReels-1);

		RandomSet i = new RandomSet();
		i.addIntRange(0, numberOfRows-1);
		
		for (; count > 0; count--)
		{
			// get a random reel
			int n = r.roll(false);

			// get a list of rows for the reel
			i.reset();
			// Rows outside the diamond are removed. Reels 1 and 3 lose row 3, and reels 0 and 4
			// also lose row 2, which matches IsOnBoard.
			if (Mathf.Abs(n - 2) > 0)
				i.use(3);
			if (Mathf.Abs(n - 2) > 1)
				i.use(2);

			// For a non-winning outcome, cells already part of a win are skipped so they are not
			// overwritten.
			if (!isWin)
				for (int m = 0; m < numberOfRows; ++m)
					if (slotWinningSymbols[n,m])
						i.use(m);
			
			// set a random special symbol
			if (i.count() > 0)
			{

				int m = i.roll(false);

				SetSymbol(n, m, SYMBOL_JACKPOT);

				if (isWin)
					slotWinningSymbols[n,m] = scatterWinningSymbols[n,m] = true;
			}
		}

		// Tally runs before the award is set. A jackpot hit replaces the bet-scaled value with
		// jPayout.
		if (isWin)
		{
			// tally the feature
			Tally();

			// calculate jackpot award
			jackpotCreditValue = winFactor * spinBetLevel * betBaseMult;

			if (jackpotHit)
				jackpotCreditValue = jPayout;
		}
		
		// find where the symbols would have been placed & excite them
		for (int n = 0; n < numberOfReels; n++)
		{
			// The last reel only gets its anticipation effect if every earlier reel shows a
			// jackpot symbol, because the loop breaks at the first reel without one.
			if (n == numberOfReels-1)
				reelSpinEffects[n] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;

			bool apply = false;
			for (int q = 0; q < numberOfRows; q++)
			{
				if (slotResults[n, q] == SYMBOL_JACKPOT)
					excitedSymbols[n, q] = apply = true;
			}
			if (!apply)
				break;
		}
	}
}
