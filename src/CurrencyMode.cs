/*
 * Counts bets by whole-credit amount for each play session and finds the most common bet,
 * weighting recent sessions more. makeCreditBet tallies into session 0, the current one. storeData
 * saves every session, so on the next load that session becomes index 1 and older ones shift back.
 * getCreditBetMode multiplies each session's counts by the weight at its index and returns the
 * amount with the largest total.
 */
using System;
using MiniJSON;
using UnityEngine;
using System.Collections.Generic;

public class CurrencyMode
{
	private static bool initialized = false;
	private static string prefkey = "Mode_CreditBetSessions";
	private static List<Dictionary<string, int>> creditBetSessions = new List<Dictionary<string, int>>();
	/// <summary>
	/// Weight for each session index, where 0 is the current session. Index 10 has weight 0, and
	/// init merges any further saved sessions into that slot, so they no longer count.
	/// </summary>
	private static int[] mults = { 5, 5, 5, 4, 4, 4, 3, 3, 2, 2, 0 };
	private static bool useExpoScale = false;
	private static bool debugOutput = false;
	private static List<decimal> expoScale = new List<decimal>();
	/// <summary>
	/// A decimal of 13 with scale 1, which is 1.3, the growth factor of the bet scale.
	/// </summary>
	private static decimal expo = new decimal(13, 0, 0, false, 1);

	private static void init()
	{
		if (initialized)
			return;

		// for easier logic, create a current session
		creditBetSessions.Add(new Dictionary<string, int>());

		if (PlayerPrefs.HasKey(prefkey))
		{
			string jsonString = PlayerPrefs.GetString(prefkey);
			var parsed = (List<object>)Json.Deserialize(jsonString);
			foreach (Dictionary<string, object> dict in parsed)
			{
				if (creditBetSessions.Count < mults.Length)
				{
					// first time for this session
					Dictionary<string, int> ses = new Dictionary<string, int>();
					foreach (string s in dict.Keys)
						ses.Add(s, Convert.ToInt32(dict[s]));
					// only acceptable if at least one new betmode
					if (ses.Count > 0)
						creditBetSessions.Add(ses);
				}
				else
				{
					// must merge
					Dictionary<string, int> ses = creditBetSessions[creditBetSessions.Count - 1];
					foreach (string s in dict.Keys)
					{
						if (ses.ContainsKey(s))
							ses[s] += Convert.ToInt32(dict[s]);
						else
							ses.Add(s, Convert.ToInt32(dict[s]));
					}
				}
			}
		}

		if (debugOutput)
		{
			Debug.Log("Loading currency mode for the previous sessions...");
			for (int i = 1; i < creditBetSessions.Count; i++)
				prettyPrint(i);
		}

		initialized = true;
	} // end init()

	public static void resetData()
	{
		PlayerPrefs.DeleteKey(prefkey);
		creditBetSessions.Clear();
		initialized = false;
		init();
	}

	public static void storeData()
	{
		if (!initialized)
			return;

		PlayerPrefs.SetString(prefkey, Json.Serialize(creditBetSessions));
	}

	public static void makeCreditBet(decimal amt)
	{
		init();
		if (useExpoScale)
			amt = snapToExpoScale(amt);
		// Bets are keyed by their truncated amount, so 2.75 and 2 share the key "2".
		string s = System.Math.Truncate(amt).ToString();
		if (!creditBetSessions[0].ContainsKey(s))
			creditBetSessions[0].Add(s, 0);
		int ct = creditBetSessions[0][s] + 1;
		creditBetSessions[0][s] = ct;
		prettyPrint(0);
	} // end makeCreditBet()

	/// <summary>
	/// Builds the scale lazily from 1, each step being round((previous + 1) * 1.3): 1, 3, 5, 8, 12
	/// and so on. It returns the largest step not above amt, so amt 7 gives 5, and any amount below
	/// 3 gives 1.
	/// </summary>
	public static decimal snapToExpoScale(decimal amt)
	{
		if (expoScale.Count == 0)
			expoScale.Add(new decimal(1));
		int index = 0;
		while (true)
		{
			while (index + 1 >= expoScale.Count)
				expoScale.Add(System.Math.Round((expoScale[expoScale.Count - 1] + new decimal(1)) * expo));
			if (expoScale[index + 1] > amt)
				break;
			index++;
		}
		return expoScale[index];
	} // end snapToExpoScale()

	public static decimal getCreditBetMode()
	{
		init();
		Dictionary<string, int> overallDict = new Dictionary<string, int>();
		int overallCt = 0;
		// Returned when no bets are recorded.
		decimal overallMode = new decimal(.1);
		for (int i = 0; i < creditBetSessions.Count; i++)
		{
			foreach (string s in creditBetSessions[i].Keys)
			{
				decimal betAmount = decimal.Parse(s, System.Globalization.NumberStyles.Any);
				if (!overallDict.ContainsKey(s))
					overallDict.Add(s, 0);
				// Example: session 0 holds 2 bets of 10 and session 1 holds 3 bets of 20, both
				// with weight 5. The totals are 10 and 15, so the mode is 20. A tie keeps the
				// first amount to reach the total.
				int decayCt = overallDict[s] + (creditBetSessions[i][s] * mults[i]);
				overallDict[s] = decayCt;
				int v = decayCt;
				if (v > overallCt) {
					overallCt = v;
					overallMode = betAmount;
				}
			}
		}
		if (debugOutput)
		{
			string output = "bet tallies\n";
			foreach (string s in overallDict.Keys)
				output += s + " - " + overallDict[s] + "\n";
			output += "mode is " + overallMode;
			Debug.Log(output);
		}
		return overallMode;
	} // end getCreditBetMode()

	private static void prettyPrint(int bucket)
	{
		if (!debugOutput)
			return;
		string s = "credit modes for bucket " + bucket + " (multiplier is " + mults[bucket] + ")\n";
		foreach (string k in creditBetSessions[bucket].Keys)
			s += k + " - " + creditBetSessions[bucket][k] + "     (" + (creditBetSessions[bucket][k] * mults[bucket]) + ")\n";
		Debug.Log(s);
	} // end prettyPrint()
}
