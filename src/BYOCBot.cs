/*
 * Simulates tournament opponents. Each bot keeps a score, picks a bet from its behavior, and plays
 * a batch of spins whose win multipliers come from a shared weighted table. The static table is
 * filled once, when the first bot is constructed, from whichever game SlotsApp.game names at that
 * moment. runBot uses up playsToMake, adds each win to score, may switch the bot to Inactive, and
 * returns the amount wagered. CompareTo orders bots from highest score to lowest.
 */
using System;
using System.Collections.Generic;

public class BYOCBot : IComparable {
	static RandomSet winRoller = null;
	/// <summary>
	/// Multipliers indexed by the key each gets in winRoller, so a rolled key looks up its payout
	/// here.
	/// </summary>
	static List<decimal> winList = new List<decimal>();
	/// <summary>
	/// Counts every construction, giving bots 1-based numbers in creation order.
	/// </summary>
	static int numBots = 0;
	static void initRoller() {
		if(winRoller == null) {
			winRoller = new RandomSet();
			winRoller.replacement = true;
			// Keys increase with each add, keeping each winRoller key equal to the winList index
			// filled beside it.
			var roll = 0;
			
			// Both tables' weights sum to 1000; here a zero win has weight 850, in the other table
			// 580.
			if(SlotsApp.game == GlobalGameNames.GameNames.GAME_105) {
				winList.Add(0); winRoller.add(roll++, 850);
				winList.Add((decimal).1); winRoller.add(roll++, 30);
				winList.Add((decimal).2); winRoller.add(roll++, 20);
				winList.Add((decimal).3); winRoller.add(roll++, 15);
				winList.Add((decimal).4); winRoller.add(roll++, 10);
				winList.Add((decimal)1); winRoller.add(roll++, 5);
				winList.Add((decimal)1.5); winRoller.add(roll++, 5);
				winList.Add((decimal)2); winRoller.add(roll++, 5);
				winList.Add((decimal)2.5); winRoller.add(roll++, 5);
				winList.Add((decimal)3); winRoller.add(roll++, 5);
				winList.Add((decimal)4); winRoller.add(roll++, 5);
				winList.Add((decimal)5); winRoller.add(roll++, 5);
				winList.Add((decimal)6); winRoller.add(roll++, 5);
				winList.Add((decimal)8); winRoller.add(roll++, 4);
				winList.Add((decimal)10); winRoller.add(roll++, 4);
				winList.Add((decimal)12); winRoller.add(roll++, 4);
				winList.Add((decimal)15); winRoller.add(roll++, 4);
				winList.Add((decimal)20); winRoller.add(roll++, 4);
				winList.Add((decimal)25); winRoller.add(roll++, 3);
				winList.Add((decimal)30); winRoller.add(roll++, 3);
				winList.Add((decimal)35); winRoller.add(roll++, 3);
				winList.Add((decimal)40); winRoller.add(roll++, 3);
				winList.Add((decimal)50); winRoller.add(roll++, 3);
			} else {
				winList.Add(0); winRoller.add(roll++, 580);
				winList.Add((decimal).1); winRoller.add(roll++, 60);
				winList.Add((decimal).2); winRoller.add(roll++, 50);
				winList.Add((decimal).3); winRoller.add(roll++, 40);
				winList.Add((decimal).4); winRoller.add(roll++, 40);
				winList.Add((decimal).5); winRoller.add(roll++, 30);
				winList.Add((decimal).6); winRoller.add(roll++, 30);
				winList.Add((decimal).7); winRoller.add(roll++, 20);
				winList.Add((decimal).8); winRoller.add(roll++, 20);
				winList.Add((decimal).9); winRoller.add(roll++, 15);
				winList.Add((decimal)1); winRoller.add(roll++, 10);
				winList.Add((decimal)1.5); winRoller.add(roll++, 10);
				winList.Add((decimal)2); winRoller.add(roll++, 10);
				winList.Add((decimal)2.5); winRoller.add(roll++, 10);
				winList.Add((decimal)3); winRoller.add(roll++, 10);
				winList.Add((decimal)4); winRoller.add(roll++, 10);
				winList.Add((decimal)5); winRoller.add(roll++, 10);
				winList.Add((decimal)6); winRoller.add(roll++, 10);
				winList.Add((decimal)8); winRoller.add(roll++, 7);
				winList.Add((decimal)10); winRoller.add(roll++, 6);
				winList.Add((decimal)12); winRoller.add(roll++, 5);
				winList.Add((decimal)15); winRoller.add(roll++, 5);
				winList.Add((decimal)20); winRoller.add(roll++, 5);
				winList.Add((decimal)25); winRoller.add(roll++, 3);
				winList.Add((decimal)30); winRoller.add(roll++, 1);
				winList.Add((decimal)35); winRoller.add(roll++, 1);
				winList.Add((decimal)40); winRoller.add(roll++, 1);
				winList.Add((decimal)50); winRoller.add(roll++, 1);
			}
		}
	}
	
	public decimal score = 0;
	public int behavior;
	public int botNumber = 1;
	public int playsToMake;
	/// <summary>
	/// Each spin costs bet times lineCount, so a bet of 2 on 30 lines wagers 60.
	/// </summary>
	public int lineCount = 30;
	
	
	public BYOCBot(decimal score, int behavior) {
		numBots++;
		botNumber = numBots;
		initRoller();
		this.score = score;
		this.behavior = behavior;
	}
	
	public decimal runBot(decimal dropch, decimal baselineBet, decimal playerScore) {
		// Each boost threshold reached adds one percentage point of drop chance, so a boost of 9
		// adds 3.
		if(BYOCTournamentManager.tourneyBoost >= 5) dropch += 1;
		if(BYOCTournamentManager.tourneyBoost >= 7) dropch += 1;
		if(BYOCTournamentManager.tourneyBoost >= 9) dropch += 1;
		if(BYOCTournamentManager.tourneyBoost >= 12) dropch += 1;
		if(BYOCTournamentManager.tourneyBoost >= 15) dropch += 1;
		
		decimal totalBet = 0;
		decimal bet = baselineBet;
		// Records baselineBet as the player's bet when none is set yet, so Doppel bots have a bet
		// to copy.
		if(BYOCTournamentManager.playerBet == 0) BYOCTournamentManager.playerBet = baselineBet;
		// A behavior matched by none of these checks, such as Baseline, keeps baselineBet.
		if(behavior == (int)Behaviors.Min) bet = Economy.getBet(0);
		// With 10 bet levels, Low uses index 2, Median index 5 and Max index 9.
		if(behavior == (int)Behaviors.Low) bet = Economy.getBet(Economy.getBetCount()/4);
		if(behavior == (int)Behaviors.Median) bet = Economy.getBet(Economy.getBetCount()/2);
		if(behavior == (int)Behaviors.Max) bet = Economy.getBet(Economy.getBetCount()-1);
		if(behavior == (int)Behaviors.Rand) bet = Economy.getBet(RandomSet.singleInRange(0, Economy.getBetCount()-1));
		if(behavior == (int)Behaviors.Doppel) bet = BYOCTournamentManager.playerBet;
		if(behavior == (int)Behaviors.Doppel2x) bet = BYOCTournamentManager.playerBet*2;
		if(behavior == (int)Behaviors.Doppel5x) bet = BYOCTournamentManager.playerBet*5;
		if(behavior == (int)Behaviors.Doppel10x) bet = BYOCTournamentManager.playerBet*10;
		if(behavior == (int)Behaviors.Pacekeeper) {
			int bid = Economy.getBetCount()-1;
			while(bid > 0 && Economy.getBet(bid)*lineCount > playerScore-score) bid--;
			bet = Math.Max(Economy.getBet(bid), baselineBet);
		}
		
		
		// An Inactive bot, or one with no plays left, returns 0 without changing score.
		while(behavior != (int)Behaviors.Inactive && playsToMake>0) {
			totalBet += lineCount*bet;
			decimal payout = winList[winRoller.roll()];
			score += payout*bet*lineCount;
			
			// Compares against dropch in hundredths of a percent: a dropch of 3 gives a threshold
			// of 300.
			if(RandomSet.singleInRange(0, 9999) < dropch*100) behavior = (int)Behaviors.Inactive;
			
			//If we're doing 10 plays at a time, run the extra 9 plays as well
			if(playsToMake>=10) {
				// The nine extra plays reuse the single payout drawn above, while each of them
				// still gets its own drop check. With playsToMake at 25, two passes of ten leave 5
				// single plays.
				totalBet += lineCount*bet*9;
				score += payout*bet*lineCount*9;
				for(int i=0; i<9; i++) {
					if(RandomSet.singleInRange(0, 9999) < dropch*100) behavior = (int)Behaviors.Inactive;
				}
				playsToMake -= 9;
			}
			
			playsToMake--;
		}
		
		return totalBet;
	}
	
	public int CompareTo(object obj) {
		// The higher score sorts first. An argument that is not a BYOCBot throws
		// InvalidCastException.
		if(((BYOCBot)obj).score > score) return 1;
		if(((BYOCBot)obj).score < score) return -1;
		return 0;
	}
	
	//Terminology-wise, "play" refers to doing a single spin.
	//These behaviors have a specific target bet that it uses
	public enum Behaviors {
		/// <summary>
		/// behavior holds these values as plain ints, so reordering the members changes what stored
		/// numbers mean.
		/// </summary>
		Inactive, //Bot will not play if they are Inactive
		Baseline, //Bot will always play at the baseline bet
		Doppel, //Bot will always play at the same bet as the user
		Doppel2x, //Doubles the user's bet. Use for major bots!
		Doppel5x, //Exponentially higher = Exponentially more money
		/// <summary>
		/// Bets ten times the player's bet.
		/// </summary>
		Doppel10x,
		Pacekeeper, //Tries to stay just under the user's score
		Rand, //Random bet size
		Min, //Minimum bet
		Low, //1/4 of bet options
		Median, //1/2 of bet options
		Max, //Max bet
	}
}
