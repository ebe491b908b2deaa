// One prize tier of a limited-time game event: what must be reached, what it pays, and how far the player is.
using System;
using System.Collections.Generic;

[Serializable]
public class GameEventReward
{
	public enum Completion { NotCompleted, InProgress, Completed }

	public string name;
	/// <summary>Credits paid when the tier is closed.</summary>
	public decimal amount;
	/// <summary>Score (winnings events) or number of big wins (big-wins events) that reaches the tier.</summary>
	public decimal softCurrencyTarget;
	/// <summary>Winnings events: the tier's score requirement; big-wins events: the win that counts as big.</summary>
	public decimal extraParam;
	public Completion completion = Completion.NotCompleted;
	/// <summary>Names of the first players who reached the tier, and their avatar indexes.</summary>
	public List<string> winners = new List<string>();
	public List<decimal> avatars = new List<decimal>();
}
