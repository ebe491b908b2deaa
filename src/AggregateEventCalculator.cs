// Keeps a running total for one tracked event across sessions, so each event can report the sum so far.
using System.Globalization;
using UnityEngine;

public class AggregateEventCalculator
{
	private const string KEY = "aggregate_event_";

	private readonly string eventName;

	public decimal Aggregate { get; private set; }

	public AggregateEventCalculator(string eventName)
	{
		this.eventName = eventName;
		decimal saved;
		decimal.TryParse(PlayerPrefs.GetString(KEY + eventName, "0"), NumberStyles.Number, CultureInfo.InvariantCulture, out saved);
		Aggregate = saved;
	}

	/// <summary>Adds the amount to the total; with store the new total is kept for later sessions.</summary>
	public decimal Calculate(decimal amount, bool store)
	{
		Aggregate += amount;
		if (store)
		{
			PlayerPrefs.SetString(KEY + eventName, Aggregate.ToString(CultureInfo.InvariantCulture));
		}
		return Aggregate;
	}
}
