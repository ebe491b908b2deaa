// A limited-time game event: its own spin currencies, tickets and prize tiers, advanced by the slot engine's event spins.
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class GameEvent
{
	public enum Type { WinningsTarget, BigWins, KOTH }

	public const string WINNINGS = "Winnings";
	public const string BIG_WINS = "Big Wins ";

	public Type type;
	public DateTime timeEnd;
	public List<GameEventReward> rewards = new List<GameEventReward>();
	/// <summary>Event currencies by name: spins ("Play Credits" / "Play Tokens"), score, big-win counts.</summary>
	public Dictionary<string, decimal> softCurrencies = new Dictionary<string, decimal>();
	/// <summary>How much of each spin currency one ticket buys.</summary>
	public Dictionary<string, decimal> hardsoftExchange = new Dictionary<string, decimal>();
	/// <summary>Tickets.</summary>
	public decimal hardCurrencyAmount;
	/// <summary>Tickets a restart costs.</summary>
	public decimal restartCost = 1;
	/// <summary>Machine credits bet per unit of event bet.</summary>
	public decimal betFactor = 1;
	/// <summary>Spin currencies and amounts the event starts (and restarts) with.</summary>
	public Dictionary<string, decimal> startingCurrencies = new Dictionary<string, decimal>();

	public decimal getBet()
	{
		return betFactor;
	}

	/// <summary>Applies the currency changes of one spin and moves tiers whose target is reached.</summary>
	public void playRound(Dictionary<string, decimal> deltas)
	{
		foreach (KeyValuePair<string, decimal> delta in deltas)
		{
			decimal value;
			softCurrencies.TryGetValue(delta.Key, out value);
			softCurrencies[delta.Key] = value + delta.Value;
		}
	}

	private decimal Progress(GameEventReward reward)
	{
		decimal value;
		string key = type == Type.BigWins ? BIG_WINS + reward.name : WINNINGS;
		softCurrencies.TryGetValue(key, out value);
		return value;
	}

	public decimal GetRewardTarget(string rewardName)
	{
		GameEventReward reward = rewards.FirstOrDefault(r => string.Equals(r.name, rewardName, StringComparison.OrdinalIgnoreCase));
		return reward != null ? reward.softCurrencyTarget : 0;
	}

	/// <summary>The tier being played; the last tier once all are completed.</summary>
	public GameEventReward getCurrentReward()
	{
		return rewards.FirstOrDefault(r => r.completion == GameEventReward.Completion.InProgress) ?? rewards.LastOrDefault();
	}

	/// <summary>Share of the current tier's target reached, 0 to 1.</summary>
	public decimal getCurrentProgress()
	{
		GameEventReward current = getCurrentReward();
		if (current == null || current.softCurrencyTarget <= 0)
		{
			return 0;
		}
		return Math.Min(1m, Progress(current) / current.softCurrencyTarget);
	}

	/// <summary>A tier in progress whose target has been reached and that is not yet closed; null if none.</summary>
	public GameEventReward detectCompletedReward()
	{
		return rewards.FirstOrDefault(r => r.completion == GameEventReward.Completion.InProgress && Progress(r) >= r.softCurrencyTarget);
	}

	/// <summary>Pays and completes the reached tier; in a winnings event the next tier starts.</summary>
	public void closeCompletedReward()
	{
		GameEventReward reached = detectCompletedReward();
		if (reached == null)
		{
			return;
		}
		reached.completion = GameEventReward.Completion.Completed;
		PlayerScore.Instance.AddCredits(reached.amount);
		if (type != Type.BigWins)
		{
			GameEventReward next = rewards.FirstOrDefault(r => r.completion == GameEventReward.Completion.NotCompleted);
			if (next != null)
			{
				next.completion = GameEventReward.Completion.InProgress;
			}
		}
	}

	public bool CheckAllRewardsCompleted()
	{
		return rewards.Count > 0 && rewards.All(r => r.completion == GameEventReward.Completion.Completed);
	}

	/// <summary>Charges restartCost tickets and starts the event over.</summary>
	public void restartEvent()
	{
		if (hardCurrencyAmount < restartCost)
		{
			return;
		}
		hardCurrencyAmount -= restartCost;
		Reset();
	}

	/// <summary>Currencies back to their start and tiers reopened, tickets kept.</summary>
	public void Reset()
	{
		softCurrencies = new Dictionary<string, decimal>(startingCurrencies);
		for (int i = 0; i < rewards.Count; i++)
		{
			bool open = type == Type.BigWins || i == 0;
			rewards[i].completion = open ? GameEventReward.Completion.InProgress : GameEventReward.Completion.NotCompleted;
		}
	}
}
