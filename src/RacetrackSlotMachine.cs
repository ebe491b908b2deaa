/*
 * Runs a three-reel slot machine that pairs each player spin with a simulated opponent spin and
 * turns both payouts into steps along a shared race track. AnalyzeRNGControl resets finished
 * races, sets the opponent's bet and adds both stakes to the prize pool. TestRNGControl takes the
 * first result it sees as the opponent's payout. ActuateResults then converts the player's and
 * opponent's payouts into steps, moves both racers and decides the lead and the winner. The race
 * state lives in instance fields and carries over from spin to spin until someone reaches the
 * finish.
 */
using UnityEngine;

public class RacetrackSlotMachine : SlotMachine{
	
	
	#region RNGControl parameters
	/// <summary>
	/// Tells TestRNGControl whether the opponent's payout for this spin has been recorded yet;
	/// AnalyzeRNGControl clears it at the start of every spin.
	/// </summary>
	protected bool opponentSpun = false;
	#endregion RNGControl parameters
	
	#region Race parameters
	/// <summary>
	/// Payout threshold from initRace: wins below it roll with the full one-step chance, larger
	/// wins with a smaller one.
	/// </summary>
	protected decimal lowWin ;
	protected decimal default1Segment ;
	protected decimal baseline1Segment ;

	/// <summary>
	/// Race totals for sampling, counted by LogSample and reported by PrintSampling.
	/// </summary>
	protected decimal sample_RaceWinnings = 0;
	protected decimal sample_RaceCompletions = 0;
	protected decimal sample_RaceVictories = 0;
	#endregion Race parameters
	
	#region Race result members
	/// <summary>
	/// Prize pool built up by the stakes added each spin; it is only reset when a new race starts.
	/// </summary>
	public decimal prize{ get; protected set; }
	public decimal playerContribute{ get; protected set; }
	public decimal opponentContribute{ get; protected set; }
	public decimal opponentBet{ get; protected set; }
	public decimal opponentPayout{ get; protected set; }
	
	public int totalSteps{ get; protected set; }
	public int playerPosition{ get; protected set; }
	public int opponentPosition{ get; protected set; }
	public int playerMoved{ get; protected set; }
	public int opponentMoved{ get; protected set; }
	
	public bool playerLeading{ get; protected set; }
	public bool playerTookLead{ get; protected set; }
	public bool opponentTookLead{ get; protected set; }
	public bool playerWins{ get; protected set; }
	public bool opponentWins{ get; protected set; }
	#endregion Race result members
	
	
	public RacetrackSlotMachine() : base()
	{
	}
	
	#region override
	protected override void InitMachineData()
	{
		type = MachineType.Racetrack;
		numberOfReels = 3;
		numberOfRows = 3;
		waysPay = false;
		
		// initRace reads hitrateAvg, so these values must be set before the call at the end of
		// this method.
		hitrateAvg = 0.1207M;
		freespinSymbolsToTrigger = 3;
		freespinHitrate = 74.14M;
		freespinRTP = 0.1897M;
		minigameSymbolsToTrigger = 3;
		minigameHitrate = 87.79M;
		minigameRTP = 0.2454M;
		bigWinFactor = 25;
		
		
		
		lineStrings = new int[][]{ new int[]{ 1, 1, 1 } };
		reelsData = new string[][]{
			new string[]{ "10", "05", "06", "05", "06", "09", "05", "08", "07", "05", "08", "05", "09", "06", "05", "07", "06", "05", "07", "09", "05", "06", "07", "05", "06", "05", "09", "06", "05", "08", "06", "05", "07", "08", "05", "10", "06", "05", "06", "05", "06", "05", "06", "07", "05", "06", "09", "05", "06", "05", "07", "06", "05", "07", "09", "05", "08", "05", "07", "05", "09", "05", "06", "07", "05", "07", "05", "08", "06", "05", "09", "05"
			},
			new string[]{ "06", "07", "05", "06", "05", "06", "09", "05", "08", "05", "07", "06", "05", "06", "08", "05", "06", "07", "05", "10", "07", "05", "06", "05", "09", "07", "05", "07", "05", "07", "05", "07", "06", "05", "07", "06", "05", "06", "05", "06", "09", "05", "08", "07", "05", "07", "05", "09", "05", "08", "06", "05", "08", "05", "06", "09", "05", "09", "05", "08", "05", "06", "05", "06", "05", "10", "05", "09", "06", "05", "06", "05"
			},
			new string[]{ "09", "10", "05", "10", "09", "05", "06", "10", "05", "07", "10", "05", "10", "08", "05", "wi", "10", "05", "08", "10", "05", "10", "06", "05", "06", "10", "05", "09", "10", "05", "08", "10", "05", "10", "07", "05", "07", "06", "05", "06", "10", "05", "10", "09", "05", "10", "07", "05", "07", "10", "05", "06", "10", "05", "09", "10", "05", "10", "06", "05", "10", "09", "05", "06", "10", "05", "10", "06", "05", "07", "10", "05"
			}
		};
		
		// Each key ending in "wi" pays twice its base key at index 1, for example 1 against 2 for
		// "05" and 300 against 600 for "10".
		payoutData.Add("05", new int[] { 0, 1, 0, 0 });
		payoutData.Add("05wi", new int[] { 0, 2, 0, 0 });
		payoutData.Add("ab", new int[] { 0, 3, 0, 0 });
		payoutData.Add("abwi", new int[] { 0, 6, 0, 0 });
		payoutData.Add("06", new int[] { 0, 7, 0, 0 });
		payoutData.Add("06wi", new int[] { 0, 14, 0, 0 });
		payoutData.Add("07", new int[] { 0, 15, 0, 0 });
		payoutData.Add("07wi", new int[] { 0, 30, 0, 0 });
		payoutData.Add("08", new int[] { 0, 25, 0, 0 });
		payoutData.Add("08wi", new int[] { 0, 50, 0, 0 });
		payoutData.Add("a7", new int[] { 0, 70, 0, 0 });
		payoutData.Add("a7wi", new int[] { 0, 140, 0, 0 });
		payoutData.Add("09", new int[] {0, 100, 0, 0 });
		payoutData.Add("09wi", new int[] { 0, 200, 0, 0 });
		payoutData.Add("10", new int[] { 0, 300, 0, 0 });
		payoutData.Add("10wi", new int[] { 0, 600, 0, 0 });
		payoutData.Add("wi", new int[4]);
		
		symbolFamilies.Add("05", "05");
		symbolFamilies.Add("ab", "ab");
		symbolFamilies.Add("06", "ab");
		symbolFamilies.Add("07", "ab");
		symbolFamilies.Add("08", "ab");
		symbolFamilies.Add("a7", "a7");
		symbolFamilies.Add("09", "a7");
		symbolFamilies.Add("10", "a7");
		symbolFamilies.Add("wi", "wi");
		
		stairwayData = new int[][]{
			new int[]{ 2, 5, 5, 10 },
			new int[]{ 0, 3, 8, 10 },
			new int[]{ 0, 5, 10, 15 },
			new int[]{ 0, 0, 8, 10 },
			new int[]{ 0, 0, 0, 25 },
			new int[]{ 0, 0, 0, 50 }
		};
		freespinSymbolInfo = string.Empty;
		minigameSymbolInfo = "Get Wild2X on 3rd reel";
		
		// Runs after hitrateAvg is set, because the track length and step chances are derived from
		// it.
		initRace();
	}
	protected void initRace()
	{
		prize = 0;
		opponentContribute = playerContribute = 0;
		// With hitrateAvg at 0.1207, 250 × 0.1207 = 30.175 rounds to a 30-step track.
		totalSteps = System.Convert.ToInt32(System.Math.Round( 250M * hitrateAvg ));
		opponentMoved = playerMoved = opponentPosition= playerPosition= 0;
		// A pack size of 2000, for example, gives a lowWin of 100.
		lowWin = System.Math.Round( Game.base199CreditPackSize / 20M );
		
		playerLeading = true;
		playerWins = opponentWins = false;
		
		default1Segment = (totalSteps * 0.006944M / hitrateAvg - 0.002375M) / 0.01375M;
		// The one-step chance for large wins falls toward this floor, half the default.
		baseline1Segment = default1Segment * 0.5M;
	}
	
	protected int rollSegmentsFromWin( decimal winnings )
	{
		if( winnings <= 0 ) return 0;
		
		// Wins above lowWin move from default toward baseline by (lowWin/winnings)^0.25; at
		// sixteen times lowWin the factor is 0.5, giving 0.75 × default1Segment.
		decimal chancetoWinOne = (winnings < lowWin) ? default1Segment :  baseline1Segment + ( (default1Segment - baseline1Segment) * System.Convert.ToDecimal(System.Math.Pow( System.Convert.ToDouble(lowWin/winnings), 0.25)) );
		chancetoWinOne = System.Math.Round(chancetoWinOne * 1000000);
		
		// Bands for two, three and four steps are 75%, 15% and 7.5% of what is left after the
		// one-step band.
		decimal chaneceWinTwo = 0.75M * ( 1000000 - chancetoWinOne);
		decimal chaneceWinThree = 0.15M * ( 1000000 - chancetoWinOne);
		decimal chaneceWinFour = 0.075M * ( 1000000 - chancetoWinOne);
		
		// Each band is subtracted from the draw in turn, and the first one that brings it to zero
		// or below sets the count; a draw left over after all four bands gives 5.
		decimal randomed = (decimal)RandomSet.singleInRange(0, 1000000);
		if ( (randomed = (randomed - chancetoWinOne)) <= 0 )
			return 1;
		else if ( (randomed = (randomed - chaneceWinTwo)) <= 0)
			return 2;
		else if ( (randomed = (randomed - chaneceWinThree)) <= 0 )
			return 3;
		else if ( (randomed = (randomed - chaneceWinFour)) <= 0 )
			return 4;
		
		return 5;
	}
	
	protected override void AnalyzeRNGControl()
	{
		base.AnalyzeRNGControl ();
		// Players below level 3 get a counter, and once it reaches a threshold drawn fresh each
		// spin the spin is forced to hit. The counter then drops to -8, which spaces out the next
		// forced hit.
		if( App.Player.level < 3 )
		{
			SlotsRNGGod.blazingSevensFTUX++;
			if( SlotsRNGGod.blazingSevensFTUX >= rand.Next(3, 7) )
			{
				SlotsRNGGod.blazingSevensFTUX = -8;
				control |= SpinControl.GUARANTEE_HIT;
			}
		}
		// The finished race stays readable until the next spin starts, and only then is it reset
		// here.
		if(playerWins || opponentWins)
		{
			initRace ();
		}
		
		opponentSpun = false;
		opponentBet = currentPlayPrice;
		// An opponent who is ahead bets 0.75× the play price and one who is behind bets 4×, which
		// makes its stake to the prize bigger when it trails.
		if( opponentPosition > playerPosition)
			opponentBet *= 0.75M;
		if( opponentPosition < playerPosition )
			opponentBet *= 4;
		opponentPayout = 0;
		
		// The draw of 250 to 1000 puts the stake at 0.25%–1% of the price; at a price of 1000 it
		// is 2.5 to 10, and decimal rounding turns 2.5 into 2.
		playerContribute = System.Math.Round( (decimal)RandomSet.singleInRange(250, 1000) * currentPlayPrice / 10 / 10000 );
		opponentContribute = System.Math.Round( (decimal)RandomSet.singleInRange(250, 500) * opponentBet / 10 / 10000 );
		prize += playerContribute +  opponentContribute;

		// Flags and step counts describe a single spin only, so they are cleared before every
		// spin.
		opponentTookLead = playerTookLead = false;
		playerMoved = opponentMoved = 0;
	}
	protected override void TestRNGControl()
	{
		// The first check after AnalyzeRNGControl only records the current result's payout as the
		// opponent's and skips the base test; later calls go through the normal base checks.
		if(!opponentSpun)
		{
			opponentSpun = true;
			opponentPayout = this.CalcPayout();
			return;
		}
		base.TestRNGControl ();
	}
	
	protected override void ActuateResults()
	{
		base.ActuateResults ();
		
		// The player's steps come from this spin's payout, and the opponent's from the payout
		// stored in TestRNGControl.
		playerMoved = rollSegmentsFromWin(CalcPayout());
		opponentMoved = rollSegmentsFromWin(opponentPayout);
		// Positions are capped at totalSteps, so both racers can end level on the finish line.
		playerPosition = Mathf.Min(playerPosition + playerMoved, totalSteps);
		opponentPosition = Mathf.Min(opponentPosition + opponentMoved, totalSteps);
		
		// A tie changes nothing here, so the previous leader keeps the lead.
		if( playerPosition > opponentPosition )
		{
			playerTookLead = playerLeading ? false : true;
			playerLeading = true;
		}
		if( playerPosition < opponentPosition )
		{
			opponentTookLead = playerLeading;
			playerLeading = false;
		}
		// When either racer finishes, the current leader wins; if both finish together, the lead
		// from before decides it.
		if( playerPosition >= totalSteps || opponentPosition >= totalSteps )
		{
			playerWins = playerLeading;
			opponentWins = !playerLeading;
		}
	}
	protected void printRace()
	{
		string log = string.Empty;
		log += "PlPos: " +playerPosition+ "/" + totalSteps+ " (+" +playerMoved+ ")  ";
		log += "OpPos: " +opponentPosition+ "/" + totalSteps+ " (+" +opponentMoved+ ")  ";
		log += "PlLead: " + playerLeading + "  ";
		log += "PlTook: " + playerTookLead + "  ";
		log += "OpTook: " + opponentTookLead + "  ";
		log += "prize: " + prize + " (+" + playerContribute + ", +" + opponentContribute + ")";
		Debug.LogWarning(log);
	}
	
	protected override void SetNearHit()
    {
        // Only a wild in the middle row of the third reel excites the symbol.
        if (slotResults[2, 1] == SYMBOL_WILD)
		{
			excitedSymbols[2, 1] = true;
		}
    }
	
    public override void AddFreespinScatter() { }
	
    public override void AddMinigameScatter()
    {
        // Puts the wild on the last reel's middle row, the cell that SetNearHit checks.
        SetSymbol(numberOfReels - 1, 1, SYMBOL_WILD);
    }
	
	public override void AddJackpotSymbols( int count, bool isWin, decimal winFactor, bool jHit, decimal jPayout)
	{
		jackpotHit = jHit;
		RandomSet randomReel = new RandomSet();
        randomReel.addIntRange(0, numberOfReels - 1);
        // Each jackpot symbol goes in row 1 of a reel chosen through randomReel; winning
        // placements are also marked as scatter and line wins.
        for (; count > 0; count--)
        {
            int reelIndex = randomReel.roll(false);
			SetSymbol(reelIndex, 1, SYMBOL_JACKPOT);
			if (isWin)
			{
				scatterWinningSymbols[reelIndex, 1]
					= slotWinningSymbols[reelIndex, 1] = true;
			}
        }
		if (isWin)
		{
            //Remember to tally after the last change of the SlotResult
            Tally();
            // The computed value is used only when the jackpot is not hit; a hit uses jPayout
            // instead.
            jackpotCreditValue = winFactor * spinBetLevel * betBaseMult;
			if (jackpotHit)
			{
				jackpotCreditValue = jPayout;
			}
		}
		
        // Jackpot symbols are excited reel by reel, and the loop stops at the first reel without
        // one. The last reel only gets its anticipation effect if every reel before it has one.
        for( int reel=0; reel<numberOfReels; reel++)
        {
            if( reel == numberOfReels-1 )
            {
                reelSpinEffects[reel] = ReelSpinEffect.ANTICIPATE_WHEN_REACHED;
            }
            bool icon = false;
            for( int row=0; row<numberOfRows; row++)
            {
                if( slotResults[reel, row] == SYMBOL_JACKPOT)
                {
                    icon = excitedSymbols[reel, row] = true;
                }
			}
            if( !icon )
            {
                break;
            }
        }
	}
	protected override void LogSample()
	{
		if(this.spinType == SpinType.TOURNAMENT) { return; }
		if(this.spinType == SpinType.NORMAL)
		{
			sampleSpend += spinBetLevel * betBaseMult;
			sampleMG_Spins++;
			if( finalCreditPayout > 0 ) sampleMG_Hits++;
			sampleMG_Win += finalCreditPayout;
			// A finished race is counted on the spin that ends it, and its prize counts as
			// winnings only when the player was leading.
			if( playerWins || opponentWins )
			{
				sample_RaceCompletions++;
				if( playerLeading )
				{
					sample_RaceVictories++;
					sample_RaceWinnings += prize;
				}
			}
		}
		
		if(this.spinType == SpinType.NORMAL)
		{
			sampleStatSpendCount++;
			// This holds the spend of the latest normal spin and is not added up, so the ratio
			// below compares the summed result with one bet.
			sampleStatSpend = spinBetLevel * betBaseMult;
		}
		sampleStatResult += finalCreditPayout;
		// Results pile up until NextToken returns 0 on a spin that isn't a bonus. Only then are
		// they checked against the thresholds and reset.
		if( NextToken() == 0 && spinType != SpinType.BONUS )
		{
			if(sampleStatSpend > 0)
			{
				// Thresholds are assumed to ascend. Counting stops at the first threshold the
				// return-to-spend ratio misses.
				for(int i=0; i<sampleStatThresholds.Length; i++)
				{
					if(sampleStatThresholds[i] <= sampleStatResult/sampleStatSpend)
					{
						sampleStatCounts[i]++;
					}else
					{
						break;
					}
				}
				sampleStatResult = 0;
			}
		}
	}
	#endregion override
	
	public override void PrintSampling ()
	{
		int count = sampleMG_Spins;
		// Machine RTP adds race prize winnings to main game wins, both against the same spend.
		decimal totalWins = sampleMG_Win + sample_RaceWinnings;
		
		string log = "";
		log+="^v^v^v  Sampled "+count+" Spins in "+this.type.ToString()+" v^v^v^\n";
		log+="    machine RTP  --  "+this.perc(totalWins, sampleSpend)+"\n";
		log+="        MG             :  "+this.perc(sampleMG_Win, sampleSpend)+"\n";
		if(sample_RaceWinnings > 0)
		{
			log+="        Race           :  "+this.perc(sample_RaceWinnings, sampleSpend)+"\n";
		}
		log+="\n";
		log+="    Main Game\n";
		if(sampleMG_Hits>0)
		{
			log+="        hitrate        :  "+this.perc(sampleMG_Hits,sampleMG_Spins)+", every "+this.div(sampleMG_Spins, sampleMG_Hits)+"\n";
		}
		if(sample_RaceCompletions>0)
		{
			// Race frequency is measured in main game spins per finished race.
			log+="        Race finished  :  every "+this.div(sampleMG_Spins, sample_RaceCompletions)+"\n";
			log+="        Race won       :  "+this.perc(sample_RaceVictories, sample_RaceCompletions)+"\n";
		}
		Debug.LogWarning(log);
		
		log = "-=-=-=-  Stats  for "+this.sampleStatSpendCount+" spends (SpinType.NORMAL paid for)  "+this.type.ToString()+"\n";
		for( int i=0; i<sampleStatThresholds.Length; i++)
		{
			log+="[ "+this.sampleStatThresholds[i]+" ] "+this.perc(this.sampleStatCounts[i], this.sampleStatSpendCount)+"\n";
		}
		Debug.LogWarning(log);
	}
}
