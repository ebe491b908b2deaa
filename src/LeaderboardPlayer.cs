/*
 * Simulates a leaderboard competitor's credit total deterministically. The random seed comes from
 * the current period counter times 20 plus the player's index, so the same player in the same
 * period replays the same sequence. The constructor works out how many minutes of the current
 * period have passed and credits them at once. update then adds further minutes, capped at the
 * leaderboard's length.
 */
using System;

public class LeaderboardPlayer
{
    private int _index;
    private int _seed;
    private LeaderboardData _leaderboard;
    private System.Random _rand;
    private int _credits;
    private int _minutes;

    public LeaderboardPlayer(int index, LeaderboardData leaderboard)
    {
        _index = index;
        _leaderboard = leaderboard;
        // Used when the leaderboard name is not hourly, daily or weekly.
        _seed = 54321;
        if (leaderboard.name == "hourly")
        {
            // Example: hoursSinceDawn 100 and index 3 give seed 2003.
            _seed = int.Parse((LeaderboardLogic.hoursSinceDawn * 20 + index).ToString());
        }
        else if (leaderboard.name == "daily")
        {
            _seed = int.Parse((LeaderboardLogic.daysSinceDawn * 20 + index).ToString());
        }
        else if (leaderboard.name == "weekly")
        {
            _seed = int.Parse((LeaderboardLogic.weeksSinceDawn * 20 + index).ToString());
        }

        _rand = new System.Random(_seed);
        _credits = 0;
        if (leaderboard.name == "hourly")
        {
            _minutes = int.Parse(LeaderboardLogic.currentMinute.ToString());
        }
        else if (leaderboard.name == "daily")
        {
            _minutes = int.Parse((LeaderboardLogic.currentHour * 60 + LeaderboardLogic.currentMinute).ToString());
        }
        else if (leaderboard.name == "weekly")
        {
            // Weekly example: day 2, hour 5, minute 10 gives 53 hours, so _minutes is 53 * 60 + 10
            // = 3190.
            int hours = int.Parse((LeaderboardLogic.currentDay * 24 + LeaderboardLogic.currentHour).ToString());
            _minutes = hours * 60 + int.Parse(LeaderboardLogic.currentMinute.ToString());
        }

        // Catches up on every minute already elapsed in the period.
        gainCredits(_minutes);
    }

    public int seed
    {
        get
        {
            return _seed;
        }
    }

    public int credits
    {
        get
        {
            return _credits;
        }
    }

    public void gainCredits(int minutes)
    {
        // Scales with index: index 0 gives 0.5, index 10 gives 0.75, index 20 gives 1.0.
        float vipCreditBonus = 0.5f + 0.5f * (_index / 20f);
        // Per-minute bounds are the thresholds spread over the leaderboard's minutes. Random.Next
        // excludes its upper bound, so maxSample + 1 lets maxSample itself be drawn.
        int minSample = UnityEngine.Mathf.FloorToInt((float)_leaderboard.lowThreshold / (float)_leaderboard.minutes);
        int maxSample = UnityEngine.Mathf.FloorToInt((float)_leaderboard.highThreshold / (float)_leaderboard.minutes);
        for (int i = 0; i < minutes; i++)
        {
            int sampleEstimate = _rand.Next(minSample, maxSample + 1);
            _credits += UnityEngine.Mathf.FloorToInt(sampleEstimate * vipCreditBonus);
        }
    }

    public void update(int minutes)
    {
        // Example: leaderboard minutes 60 and _minutes 55, so update(10) adds only 5 minutes.
        int maxMinutes = _leaderboard.minutes - _minutes;
        minutes = System.Math.Min(minutes, maxMinutes);
        gainCredits(minutes);
        _minutes += minutes;
    }
}
