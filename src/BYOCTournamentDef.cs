using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds one tournament definition read from settings, and builds or refreshes running tournaments
/// from it. Field defaults apply to any entry the settings omit.
/// </summary>
public class BYOCTournamentDef
{
	public string name = "Tournament";
	public int durationSeconds = 3600; //1 hour tournaments
	public int cycleStartOffset; //The tournaments start this many minutes after midnight
	public List<string> machineList = new List<string>(); //Games to include in tournament..
	public decimal initialPrize; //Prize pool starting level
	public int initialBotCountLow = 20; //How many bots should we start with?
	public int initialBotCountHigh = 30; //How many bots should we start with?
	public decimal botPlayRate = 5; //How often should bots play?
	public decimal botDropOutChance = 3; //What is the chance out of 100 for a bot to drop out after a play?
	public decimal newBotCreateRate = 5; //How often should we create new bots?
	public int newBotCreateBaseLow = 1; //How many bots should we create each time, on average?
	public int newBotCreateBaseHigh = 3;
	public int newBotCreateRange = 2; //Range (plus or minus) for new bot creation
	public List<int> botProfileWeights = new List<int>();
	public decimal baselineBetLevel = 2500000;
	
	public BYOCTournamentDef() {
	}
	
	public void loadJSON(string defstr) {
		loadDefObject((IList)MiniJSON.Json.Deserialize(defstr));
	}
	
	/// <summary>
	/// Entries are read by position, so their order must match the field order here. A shorter list
	/// keeps the remaining defaults, and a bad number throws FormatException.
	/// </summary>
	public void loadDefObject(IList defobj) {
		int idx = 0;
		
		if(idx < defobj.Count) name = defobj[idx++].ToString();
		// Clamped to at least 1 second, since the start-time loop below steps by this amount.
		if(idx < defobj.Count) durationSeconds = System.Math.Max(1, int.Parse(defobj[idx++].ToString()));
		if(idx < defobj.Count) cycleStartOffset = int.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) {
			IList machList = (IList)defobj[idx++];
			// Each entry is cast to string, so a non-string element throws. Repeated loads append
			// to the existing list.
			foreach(string x in machList) {
				machineList.Add(x);
			}
		}
		if(idx < defobj.Count) initialPrize = decimal.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) initialBotCountLow = int.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) initialBotCountHigh = int.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) botPlayRate = decimal.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) botDropOutChance = decimal.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) newBotCreateRate = decimal.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) newBotCreateBaseLow = int.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) newBotCreateBaseHigh = int.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) newBotCreateRange = int.Parse(defobj[idx++].ToString());
		if(idx < defobj.Count) {
			IList weightList = (IList)defobj[idx++];
			// Entries are parsed from their text, so a bad number throws FormatException.
			foreach(object x in weightList) {
				botProfileWeights.Add(int.Parse(x.ToString()));
			}
		}
		if(idx < defobj.Count) baselineBetLevel = decimal.Parse(defobj[idx++].ToString());
	}
	
	public BYOCTournament createTourney() {
		BYOCTournament tourney = new BYOCTournament();
		
		tourney.name = name;
		
		tourney.machineList.AddRange(machineList);
		tourney.prize = initialPrize;
		tourney.setupBotProfileWeights(botProfileWeights);
		
		int botcount = RandomSet.singleInRange(initialBotCountLow, initialBotCountHigh);
		
		while(--botcount>=0) {
			tourney.addBot();
		}
		
		tourney.botPlayRate = botPlayRate;
		tourney.botDropOutChance = botDropOutChance;
		
		tourney.newBotInterval = newBotCreateRate;
		tourney.newBotCountBase = RandomSet.singleInRange(newBotCreateBaseLow, newBotCreateBaseHigh);
		tourney.newBotCountRange = newBotCreateRange;
		
		tourney.baselineBetLevel = baselineBetLevel;
		
		var now = System.DateTime.Now;
		// Midnight today plus the offset. With a 60 minute offset and 3600 seconds, a call at
		// 03:20 moves start to 03:00.
		var start = now.Subtract(now.TimeOfDay).AddMinutes(cycleStartOffset);
		// Steps whole durations forward until start is within one duration of now. If the offset
		// is still ahead of now, start stays in the future.
		while(now.Subtract(start).TotalSeconds > durationSeconds)
			start = start.AddSeconds(durationSeconds);
		
		tourney.lastTimestamp = start;
		// Five seconds of grace past the nominal end.
		tourney.timeEnd = start.AddSeconds(durationSeconds+5);
		// Zero or negative once the cycle has started, and positive when start is still ahead.
		tourney.secondsTilBotsPlay = (decimal)((int)start.Subtract(now).TotalSeconds);
		tourney.secondsTilNewBots = tourney.secondsTilBotsPlay + newBotCreateRate;
		
		return tourney;
	}
	
	public void updateTourney(BYOCTournament tourney) {
		// Only refreshes a tournament built from this definition, matched by name. Prize, bots and
		// timing are left alone.
		if(tourney.name != name) return;
		
		tourney.machineList.Clear();
		tourney.machineList.AddRange(machineList);
		tourney.setupBotProfileWeights(botProfileWeights);
		tourney.botPlayRate = botPlayRate;
		tourney.botDropOutChance = botDropOutChance;
		
		tourney.newBotInterval = newBotCreateRate;
		tourney.newBotCountBase = RandomSet.singleInRange(newBotCreateBaseLow, newBotCreateBaseHigh);
		tourney.newBotCountRange = newBotCreateRange;
		tourney.baselineBetLevel = baselineBetLevel;
	}
}
