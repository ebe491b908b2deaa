/*
 * Keeps one win-streak jackpot record per tournament name in a static list, and the static methods
 * look each record up by name and forward to the matching instance method. Wins add to a truncated
 * prize pool and record finishing positions, up to three. A first loss flags the jackpot as lost
 * and a second one resets it, while updateStreakTime clears the flag and drops the latest
 * position. collect pays prizePool times prizeMult once the streak reaches three and then resets.
 * The whole list round-trips through MiniJSON as a list of positional arrays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BYOCTourneyJackpot
{
    /// <summary>
    /// Counts wins since the last reset; collect pays out only when this reaches 3.
    /// </summary>
    public int winStreak;
    public Decimal prizePool;
    public int prizeMult;
    public DateTime lastStreakTime;
    /// <summary>
    /// Holds at most three entries, because addWin and addLost both refuse to add once the count is
    /// 3.
    /// </summary>
    public List<int> prevPositions = new List<int>();
    public bool purchasedExtention;
    public bool jackpotLost;
    public string tourneyName = String.Empty;

    public BYOCTourneyJackpot() { }

    /// <summary>
    /// get and create add at most one record per name, but deserializeFeature replaces the list
    /// without checking for duplicate names; lookups return the first match.
    /// </summary>
    public static List<BYOCTourneyJackpot> jackpots = new List<BYOCTourneyJackpot>();

    public static BYOCTourneyJackpot get(string name)
    {
        foreach (BYOCTourneyJackpot jack in jackpots)
        {
            if (jack.tourneyName == name) return jack;
        }
        // A miss creates and stores a fresh record, so any static call with a new name registers
        // that tournament.
        return create(name);
    }

    public static BYOCTourneyJackpot create(string name)
    {
        // create repeats the lookup, so calling it with an existing name returns the stored record
        // instead of adding a second one.
        foreach (BYOCTourneyJackpot jack in jackpots)
        {
            if (jack.tourneyName == name) return jack;
        }

        BYOCTourneyJackpot jackpot = new BYOCTourneyJackpot();
        jackpot.init(name);
        jackpots.Add(jackpot);
        return jackpot;
    }

    public static void reset(string name)
    {
        get(name).reset();
    }

    public static void updateStreakTime(string name, DateTime time)
    {
        get(name).updateStreakTime(time);
    }

    public static void addWin(string name, decimal prize, DateTime time, int pos)
    {
        get(name).addWin(prize, time, pos);
    }

    public static void addLost(string name, int pos)
    {
        get(name).addLost(pos);
    }

    public static bool canStreak(string name, DateTime newTime, int durationSeconds)
    {
        return get(name).canStreak(newTime, durationSeconds);
    }

    public static void collect(string name)
    {
        get(name).collect();
    }

    public static void loadFeatureJSON(string serstr)
    {
        deserializeFeature((IList)MiniJSON.Json.Deserialize(serstr));
    }

    public static void deserializeFeature(IList defobj)
    {
        // Clearing first means the loaded data fully replaces every record in memory.
        jackpots.Clear();
        foreach (IList j in defobj)
        {
            BYOCTourneyJackpot jack = new BYOCTourneyJackpot();
            jack.deserialize(j);
            jackpots.Add(jack);
        }
    }

    public static string getFeatureJSON()
    {
        return MiniJSON.Json.Serialize(serializeFeature());
    }

    public static IList serializeFeature()
    {
        IList serobj = new List<object>();
        foreach (BYOCTourneyJackpot jack in jackpots)
        {
            serobj.Add(jack.serialize());
        }
        return serobj;
    }

    public void init(string name)
    {
        tourneyName = name;
        reset();
    }

    public void reset()
    {
        winStreak = 0;
        jackpotLost = false;
        prizePool = 0;
        // Each reset draws a new multiplier from RandomSet between 1 and 3, so a payout's
        // multiplier can differ from the one before.
        prizeMult = RandomSet.singleInRange(1, 3);
        // MinValue makes canStreak's elapsed-time test fail until addWin or updateStreakTime sets
        // a real time.
        lastStreakTime = DateTime.MinValue;
        prevPositions.Clear();
        purchasedExtention = false;
    }

    public void updateStreakTime(DateTime time)
    {
        lastStreakTime = time;
        // Removes the most recently recorded position, for example the one addLost just added,
        // then clears jackpotLost so the streak carries on.
        prevPositions.RemoveAt(prevPositions.Count - 1);
        purchasedExtention = true;
        jackpotLost = false;
    }

    public void addWin(decimal prize, DateTime time, int pos)
    {
        if (prevPositions.Count >= 3)
        {
            Debug.LogError("Attempting to add a win to already full list of tourney jackpot positions.");
            return;
        }
        prizePool += prize;
        // Truncation drops any fraction from the pool, e.g. 10 + 2.75 = 12.75 becomes 12.
        prizePool = Math.Truncate(prizePool);
        winStreak++;
        lastStreakTime = time;
        prevPositions.Add(pos);
    }

    public void addLost(int pos)
    {
        if (jackpotLost)
        {
            // A second loss while already flagged as lost discards the whole streak and pool.
            reset();
        }
        else
        {
            if (prevPositions.Count >= 3)
            {
                Debug.LogError("Attempting to add a loss to already full list of tourney jackpot positions.");
                return;
            }
            prevPositions.Add(pos);
            jackpotLost = true;
        }
    }

    public bool canStreak(DateTime newTime, int durationSeconds)
    {
        // Because && binds tighter than ||, this is true for an active, unlost streak, or whenever
        // less than twice the duration has passed since lastStreakTime; e.g. duration 3600 and
        // 5000 s elapsed gives 5000 < 7200, true.
        return winStreak > 0 && !jackpotLost || newTime.Subtract(lastStreakTime).TotalSeconds < durationSeconds * 2;
    }

    public void collect()
    {
        if (winStreak >= 3)
        {
            // For example a pool of 120 with prizeMult 2 credits 240; below three wins nothing is
            // paid and nothing resets.
            App.Player.AddCredits(prizePool * prizeMult);
            reset();
        }
    }

    public void loadJSON(string serstr)
    {
        deserialize((IList)MiniJSON.Json.Deserialize(serstr));
    }

    /// <summary>
    /// Fields are read by position in the order serialize writes them; a shorter list leaves the
    /// remaining fields unchanged. lastStreakTime is saved with the current culture; one that no
    /// longer parses, after a change of culture, reads as DateTime.MinValue, as after reset.
    /// </summary>
    public void deserialize(IList defobj)
    {
        int index = 0;
        if (index < defobj.Count) { tourneyName = defobj[index++].ToString(); }
        if (index < defobj.Count) { winStreak = Int32.Parse(defobj[index++].ToString()); }
        if (index < defobj.Count) { prizePool = Decimal.Parse(defobj[index++].ToString()); }
        if (index < defobj.Count) { prizeMult = Int32.Parse(defobj[index++].ToString()); }
        if (index < defobj.Count) { DateTime.TryParse(defobj[index++].ToString(), out lastStreakTime); }
        if (index < defobj.Count)
        {
            IList json = (IList)defobj[index++];
            foreach (object pos in json)
            {
                // Each position is parsed from its text, so whatever numeric type the JSON reader
                // returns becomes an int.
                prevPositions.Add(Int32.Parse(pos.ToString()));
            }
        }
        if (index < defobj.Count) { purchasedExtention = Boolean.Parse(defobj[index++].ToString()); }
        if (index < defobj.Count) { jackpotLost = Boolean.Parse(defobj[index++].ToString()); }
    }

    public string getJSON()
    {
        return MiniJSON.Json.Serialize(serialize());
    }

    public IList serialize()
    {
        IList serobj = new List<object>();
        serobj.Add(tourneyName);
        serobj.Add(winStreak);
        // prizePool is written as text so Decimal.Parse reads it back without loss; the booleans
        // are written as "True"/"False" for Boolean.Parse.
        serobj.Add(prizePool.ToString());
        serobj.Add(prizeMult);
        serobj.Add(lastStreakTime.ToString());
        // The list itself is stored and serialized as a nested array, which deserialize casts back
        // to IList.
        serobj.Add(prevPositions);
        serobj.Add(purchasedExtention.ToString());
        serobj.Add(jackpotLost.ToString());
        return serobj;
    }
}
