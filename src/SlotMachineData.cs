// Shared data helpers for the slot machines: reel strips, pay lines and scatter pay tables written as short strings, and prize rolls.
using System;

internal static class SlotMachineData
{
	public static string[] Strip(string symbols)
	{
		return symbols.Split(' ');
	}

	// Each word is one line: the row it crosses on each reel.
	public static int[][] Lines(string lines)
	{
		string[] words = lines.Split(' ');
		int[][] result = new int[words.Length][];
		for (int i = 0; i < words.Length; i++)
		{
			result[i] = new int[words[i].Length];
			for (int reel = 0; reel < words[i].Length; reel++)
			{
				result[i][reel] = words[i][reel] - '0';
			}
		}
		return result;
	}

	// Scatter-style pays by symbol count from two up; counts past the table pay its last entry.
	public static int[] Pays(params int[] pays)
	{
		int[] result = new int[16];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = pays[Math.Min(i, pays.Length - 1)];
		}
		return result;
	}

	/// <summary>Five different prize factors of the total bet, shuffled; the first is the one won.</summary>
	public static decimal[] RollPrizes(int[] factors, decimal spinBetLevel, decimal betBaseMult)
	{
		RandomSet picks = new RandomSet();
		picks.addIntRange(0, factors.Length - 1);
		decimal[] prizes = new decimal[5];
		for (int i = 0; i < prizes.Length; i++)
		{
			prizes[i] = factors[picks.roll()] * spinBetLevel * betBaseMult;
		}
		return prizes;
	}
}
