using System;
using System.Collections.Generic;

/// <summary>
/// Tracks currency flows: for each accepted event it adds up the value property (e.g. "Amount"),
/// under the economy version the app runs.
/// </summary>
public class CurrencyTracker : Tracker
{
	private readonly Dictionary<string, decimal> totals = new Dictionary<string, decimal>();
	private string economyVersion = string.Empty;

	public void initEconomyVersion(string version)
	{
		economyVersion = version ?? string.Empty;
	}

	protected override void OnTracked(string eventName, Dictionary<string, object> properties, object value)
	{
		decimal amount;
		if (value == null || !decimal.TryParse(value.ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out amount))
		{
			return;
		}
		decimal total;
		totals.TryGetValue(eventName, out total);
		totals[eventName] = total + amount;
	}
}
