// Short forms of big numbers with metric suffixes (1.25K, 3.4M, 12B, 1T), and a colour per suffix.
using System;
using System.Globalization;
using UnityEngine;

public static class MetricSystem
{
	private static readonly string[] suffixes = { "", "K", "M", "B", "T", "Q" };
	private static readonly Color[] suffixColors = { Color.white, new Color(0.4f, 1f, 0.4f), new Color(0.4f, 0.8f, 1f), new Color(1f, 0.85f, 0.2f), new Color(1f, 0.45f, 0.9f), new Color(1f, 0.3f, 0.3f) };

	// Values below threshold keep every digit. Bigger ones keep significantDigits digits before the
	// suffix; allowDecimals lets those digits run past the point (1.25K), otherwise the part is
	// whole (1K); spaced puts a space before the suffix.
	public static string Abbreviate(decimal value, int significantDigits = 3, bool allowDecimals = true, bool spaced = false, decimal threshold = 1000m)
	{
		bool negative = value < 0;
		decimal abs = Math.Abs(value);
		if (abs < threshold || abs < 1000m)
		{
			return value.ToString("#,##0", CultureInfo.InvariantCulture);
		}
		int tier = Tier(abs);
		decimal scaled = abs / Pow1000(tier);
		int wholeDigits = scaled.ToString("0", CultureInfo.InvariantCulture).Length;
		int decimals = allowDecimals ? Math.Max(significantDigits - wholeDigits, 0) : 0;
		decimal factor = (decimal)Math.Pow(10, decimals);
		scaled = Math.Floor(scaled * factor) / factor;
		string number = scaled.ToString("0." + new string('#', Math.Max(decimals, 1)), CultureInfo.InvariantCulture);
		return (negative ? "-" : "") + number + (spaced ? " " : "") + suffixes[tier];
	}

	// The colour that marks the suffix Abbreviate gives the value.
	public static Color GetMetricColor(decimal value, int significantDigits, bool allowDecimals)
	{
		decimal abs = Math.Abs(value);
		return abs < 1000m ? suffixColors[0] : suffixColors[Tier(abs)];
	}

	private static int Tier(decimal abs)
	{
		int tier = 0;
		while (tier < suffixes.Length - 1 && abs >= Pow1000(tier + 1))
		{
			tier++;
		}
		return tier;
	}

	private static decimal Pow1000(int tier)
	{
		decimal result = 1m;
		for (int i = 0; i < tier; i++)
		{
			result *= 1000m;
		}
		return result;
	}
}
