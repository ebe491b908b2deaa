/*
 * Tracks one slot-game session in static counters and reports them as a single analytics event.
 * GameSessionStarted clears the counters; OnSpin, CreditsSpentOnSpin, CreditsGainedFromSpin and
 * CreditsEarnedDeduct add to them during play; GameSessionComplete then builds a dictionary of
 * totals, averages and RTP and sends it through App.Tracker. All state is static, so only one
 * session is tracked at a time, and the counters keep accumulating if GameSessionStarted is not
 * called between sessions.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotsGameSessionEventTracker
{
	static private decimal creditsSpent; // Amount of credits spent in this session
	static private decimal creditsEarned; // Amount of credits earned in this session
    static decimal betOnFirstSpin;
    static decimal betOnLastSpin;

    public static LevelDefinition lastLevel = null;

	static private int numberOfSpins = 0; // Total spins in session
    static int paidSpins;



	public static void GameSessionStarted()
	{
		creditsSpent = 0; // Amount of credits spent in this session
		creditsEarned = 0; // Amount of credits earned in this session
        // betOnFirstSpin must be cleared here because CreditsSpentOnSpin only fills it while it is
        // 0.
        betOnFirstSpin = 0;
        betOnLastSpin = 0;

        numberOfSpins = 0;
        paidSpins = 0;
	}

    public static void OnSpin(bool paidSpin)
    {
        numberOfSpins++;
        if (paidSpin)
        {
            paidSpins++;
        }
    }

	/// <summary>
	/// A zero cost leaves betOnLastSpin unchanged. betOnFirstSpin stays 0 until the first nonzero
	/// cost arrives, because a zero cost writes 0 over 0.
	/// </summary>
	public static void CreditsSpentOnSpin(decimal creditsCost)
	{
        if (creditsCost != 0)
        {
            betOnLastSpin = creditsCost;
        }
        if (betOnFirstSpin == 0)
        {
            betOnFirstSpin = creditsCost;
        }
		creditsSpent += creditsCost;
	}

	public static void CreditsGainedFromSpin(decimal creditsGain)
	{
		creditsEarned += creditsGain;
	}
	
	/// <summary>
	/// Lowers the earned total, and so the reported RTP; the total can go below zero.
	/// </summary>
	public static void CreditsEarnedDeduct(decimal creditsDeduct)
	{	
		creditsEarned -= creditsDeduct;
	}
	

	public static void GameSessionComplete()
	{
		Dictionary<string, object> sessionCompleteData = new Dictionary<string, object>();

		sessionCompleteData.Add("Credits Spent", creditsSpent);
		sessionCompleteData.Add("Credits Earned", creditsEarned);
        sessionCompleteData.Add("Number of Spins", numberOfSpins);
        sessionCompleteData.Add("Paid Spins", paidSpins);
        // Average over paid spins only, e.g. 50 spent over 4 paid spins gives 12.5; with no paid
        // spins the divisor becomes 1, so the average equals creditsSpent.
        sessionCompleteData.Add("Avg Bet", decimal.Round(creditsSpent / ((paidSpins == 0) ? 1 : paidSpins), 4));
        sessionCompleteData.Add("Bet on 1st Spin", betOnFirstSpin);
        sessionCompleteData.Add("Bet on Last Spin", betOnLastSpin);

        // RTP is a plain ratio, not a percentage: 45 earned on 50 spent gives 0.9. With nothing
        // spent the divisor is 1, so the value equals creditsEarned.
        decimal percent = creditsEarned / ((creditsSpent == 0) ? 1 : creditsSpent);
        decimal percentRTP = decimal.Round(percent, 4);
		sessionCompleteData.Add("RTP", percentRTP);
		
        // lastLevel is not cleared by GameSessionStarted, so once set it keeps being reported
        // until something else assigns it.
        if (lastLevel == null)
        {
            lastLevel = LevelManager.LastLevel;
        }

        sessionCompleteData.Add("Machine Name", lastLevel.levelName);
        sessionCompleteData.Add("Math Type", GetNiceTypeDescriptionForLevel(lastLevel));
 

		App.Tracker.track("Slot Game Session Complete", sessionCompleteData, false);
	}

    /// <summary>
    /// Shared nice logging description of each machine so that spin results and sessions can be compared accross levels correctly.
    /// </summary>
    public static string GetNiceTypeDescriptionForLevel(LevelDefinition level)
    {
        string niceTypeDescription = level.machineType.ToString();
        // Only BlazingFactory machines get a suffix, giving "BlazingFactory:" followed by the
        // factory mode name; other types are just the enum name.
        if (level.machineType == SlotMachine.MachineType.BlazingFactory)
        {
            niceTypeDescription += ":" + level.factoryMode.ToString();
        }

        return niceTypeDescription;
    }
}
