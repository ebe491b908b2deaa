// One running slot tournament: the player against simulated bots on a set of machines, with a prize pool fed by the bets; it simulates the bots over time and saves itself as a dictionary.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public class BYOCTournament
{
	/// <summary>Share of the prize pool paid to places 1, 2, 3...; places past the list get nothing.</summary>
	private static readonly decimal[] payoutShares = { 0.40m, 0.25m, 0.15m, 0.10m, 0.10m };
	/// <summary>Share of every bet that goes into the prize pool.</summary>
	private const decimal PRIZE_SHARE_OF_BETS = 0.05m;

	public string name = string.Empty;
	public List<string> machineList = new List<string>();
	public decimal prize;
	public List<BYOCBot> botList = new List<BYOCBot>();

	/// <summary>Seconds between two plays of a bot.</summary>
	public decimal botPlayRate = 5;
	/// <summary>Percent chance that a bot drops out after a play.</summary>
	public decimal botDropOutChance = 3;
	/// <summary>Seconds between two waves of new bots, how many come on average and by how many more or fewer.</summary>
	public decimal newBotInterval = 5;
	public int newBotCountBase = 1;
	public int newBotCountRange;
	public decimal baselineBetLevel;

	public DateTime lastTimestamp = DateTime.Now;
	public DateTime timeEnd = DateTime.Now;
	public decimal secondsTilBotsPlay;
	public decimal secondsTilNewBots;

	public decimal playerScore;
	public DateTime firstPlayed = DateTime.MinValue;
	public string lastMachinePlayed;
	public bool resumed;
	public bool abandoned;
	public bool prizeDoubledFromPerk;

	private List<int> botProfileWeights = new List<int>();
	private RandomSet botProfileRoller = new RandomSet();
	/// <summary>Playing time not yet turned into whole bot plays.</summary>
	private decimal botPlaySeconds;

	public BYOCTournament()
	{
	}

	public BYOCTournament(Dictionary<string, object> data)
	{
		name = Text(data, "name");
		List<object> machines = data.ContainsKey("machines") ? data["machines"] as List<object> : null;
		if (machines != null)
		{
			machineList.AddRange(machines.Select(m => m.ToString()));
		}
		prize = Number(data, "prize");
		botPlayRate = Number(data, "botPlayRate");
		botDropOutChance = Number(data, "botDropOutChance");
		newBotInterval = Number(data, "newBotInterval");
		newBotCountBase = (int)Number(data, "newBotCountBase");
		newBotCountRange = (int)Number(data, "newBotCountRange");
		baselineBetLevel = Number(data, "baselineBetLevel");
		lastTimestamp = Date(data, "lastTimestamp");
		timeEnd = Date(data, "timeEnd");
		secondsTilBotsPlay = Number(data, "secondsTilBotsPlay");
		secondsTilNewBots = Number(data, "secondsTilNewBots");
		playerScore = Number(data, "playerScore");
		firstPlayed = Date(data, "firstPlayed");
		lastMachinePlayed = data.ContainsKey("lastMachinePlayed") && data["lastMachinePlayed"] != null ? data["lastMachinePlayed"].ToString() : null;
		abandoned = data.ContainsKey("abandoned") && Convert.ToBoolean(data["abandoned"], CultureInfo.InvariantCulture);
		prizeDoubledFromPerk = data.ContainsKey("prizeDoubledFromPerk") && Convert.ToBoolean(data["prizeDoubledFromPerk"], CultureInfo.InvariantCulture);
		List<object> weights = data.ContainsKey("botProfileWeights") ? data["botProfileWeights"] as List<object> : null;
		setupBotProfileWeights(weights != null ? weights.Select(w => Convert.ToInt32(w, CultureInfo.InvariantCulture)).ToList() : new List<int>());
		List<object> bots = data.ContainsKey("bots") ? data["bots"] as List<object> : null;
		if (bots != null)
		{
			foreach (object b in bots)
			{
				Dictionary<string, object> bot = b as Dictionary<string, object>;
				if (bot == null) continue;
				BYOCBot restored = new BYOCBot(Number(bot, "score"), (int)Number(bot, "behavior"));
				restored.playsToMake = (int)Number(bot, "playsToMake");
				botList.Add(restored);
			}
		}
	}

	private static string Text(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) && data[key] != null ? data[key].ToString() : string.Empty;
	}

	private static decimal Number(Dictionary<string, object> data, string key)
	{
		return data.ContainsKey(key) && data[key] != null ? Convert.ToDecimal(data[key], CultureInfo.InvariantCulture) : 0m;
	}

	private static DateTime Date(Dictionary<string, object> data, string key)
	{
		string text = Text(data, key);
		return text.Length == 0 ? DateTime.MinValue : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}

	public Dictionary<string, object> serialize()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["name"] = name;
		data["machines"] = machineList.Cast<object>().ToList();
		data["prize"] = prize.ToString(CultureInfo.InvariantCulture);
		data["botPlayRate"] = botPlayRate.ToString(CultureInfo.InvariantCulture);
		data["botDropOutChance"] = botDropOutChance.ToString(CultureInfo.InvariantCulture);
		data["newBotInterval"] = newBotInterval.ToString(CultureInfo.InvariantCulture);
		data["newBotCountBase"] = newBotCountBase;
		data["newBotCountRange"] = newBotCountRange;
		data["baselineBetLevel"] = baselineBetLevel.ToString(CultureInfo.InvariantCulture);
		data["lastTimestamp"] = lastTimestamp.ToString("o", CultureInfo.InvariantCulture);
		data["timeEnd"] = timeEnd.ToString("o", CultureInfo.InvariantCulture);
		data["secondsTilBotsPlay"] = secondsTilBotsPlay.ToString(CultureInfo.InvariantCulture);
		data["secondsTilNewBots"] = secondsTilNewBots.ToString(CultureInfo.InvariantCulture);
		data["playerScore"] = playerScore.ToString(CultureInfo.InvariantCulture);
		data["firstPlayed"] = firstPlayed == DateTime.MinValue ? string.Empty : firstPlayed.ToString("o", CultureInfo.InvariantCulture);
		data["lastMachinePlayed"] = lastMachinePlayed;
		data["abandoned"] = abandoned;
		data["prizeDoubledFromPerk"] = prizeDoubledFromPerk;
		data["botProfileWeights"] = botProfileWeights.Cast<object>().ToList();
		data["bots"] = botList.Select(b => (object)new Dictionary<string, object>
		{
			{ "score", b.score.ToString(CultureInfo.InvariantCulture) },
			{ "behavior", b.behavior },
			{ "playsToMake", b.playsToMake }
		}).ToList();
		return data;
	}

	/// <summary>Weight of each bot behaviour, by BYOCBot.Behaviors order; with none, bots play at the baseline.</summary>
	public void setupBotProfileWeights(List<int> weights)
	{
		botProfileWeights = new List<int>(weights);
		botProfileRoller = new RandomSet();
		botProfileRoller.replacement = true;
		for (int i = 0; i < botProfileWeights.Count; i++)
		{
			if (botProfileWeights[i] > 0)
			{
				botProfileRoller.add(i, botProfileWeights[i]);
			}
		}
	}

	public void addBot()
	{
		int behavior = botProfileRoller.count() > 0 ? botProfileRoller.roll() : (int)BYOCBot.Behaviors.Baseline;
		botList.Add(new BYOCBot(0, behavior));
	}

	public int totalPlayers
	{
		get { return botList.Count + 1; }
	}

	public double getSecondsLeft()
	{
		return (timeEnd - DateTime.Now).TotalSeconds;
	}

	/// <summary>The clock has gone back before the last simulated moment.</summary>
	public bool detectTimeCheat()
	{
		return lastTimestamp > DateTime.Now.AddMinutes(1);
	}

	public void incPrize(decimal spent)
	{
		prize += Math.Round(spent * PRIZE_SHARE_OF_BETS);
	}

	/// <summary>Simulates up to maxSeconds of the time passed since the last call: queues bot plays and brings in new bots.</summary>
	public void performTime(int maxSeconds)
	{
		DateTime until = DateTime.Now < timeEnd ? DateTime.Now : timeEnd;
		decimal elapsed = (decimal)Math.Min((until - lastTimestamp).TotalSeconds, maxSeconds);
		if (elapsed <= 0)
		{
			return;
		}
		lastTimestamp = lastTimestamp.AddSeconds((double)elapsed);

		decimal before = secondsTilBotsPlay;
		secondsTilBotsPlay -= elapsed;
		if (secondsTilBotsPlay <= 0 && botPlayRate > 0)
		{
			decimal playingSeconds = Math.Min(elapsed, before > 0 ? elapsed - before : elapsed);
			botPlaySeconds += playingSeconds;
			int plays = (int)Math.Floor(botPlaySeconds / botPlayRate);
			botPlaySeconds -= plays * botPlayRate;
			foreach (BYOCBot bot in botList)
			{
				bot.playsToMake += plays;
			}
		}

		secondsTilNewBots -= elapsed;
		while (secondsTilNewBots <= 0 && newBotInterval > 0)
		{
			int count = newBotCountBase + RandomSet.singleInRange(-newBotCountRange, newBotCountRange);
			for (int i = 0; i < count; i++)
			{
				addBot();
			}
			secondsTilNewBots += newBotInterval;
		}
	}

	/// <summary>Plays the queued bot spins; their bets feed the prize pool.</summary>
	public void runBots()
	{
		decimal bets = 0;
		foreach (BYOCBot bot in botList)
		{
			bets += bot.runBot(botDropOutChance, baselineBetLevel, playerScore);
		}
		if (bets > 0)
		{
			incPrize(bets);
		}
		botList.Sort();
	}

	/// <summary>1 for first; ties go the player's way.</summary>
	public int getPlayerPlace()
	{
		return botList.Count(b => b.score > playerScore) + 1;
	}

	/// <summary>The bot at that place of the standings, counting the player.</summary>
	public BYOCBot getBotAtPlace(int place)
	{
		List<BYOCBot> sorted = botList.OrderByDescending(b => b.score).ToList();
		int index = place < getPlayerPlace() ? place - 1 : place - 2;
		if (sorted.Count == 0)
		{
			return null;
		}
		return sorted[Math.Max(0, Math.Min(index, sorted.Count - 1))];
	}

	/// <summary>The player's share of the prize pool at the current place; nothing before the first win.</summary>
	public decimal getPlayerPayout()
	{
		if (playerScore <= 0)
		{
			return 0;
		}
		int place = getPlayerPlace();
		return place <= payoutShares.Length ? Math.Round(prize * payoutShares[place - 1]) : 0;
	}
}
