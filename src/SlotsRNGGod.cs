/*
 * Keeps static, process-wide player state that other code reads to decide payout boosts, and
 * stores the date-based parts in PlayerPrefs so they survive restarts. Several features share this
 * state. There is a master switch from server knobs, first-time-user windows based on player
 * level, a four-hour session reset, a daily engagement rating, a 25-spin "precog" roll, a
 * once-a-day lucky-day roll, and a long-session timer that grants boosted spins. The load* and
 * init* methods read and write PlayerPrefs, and per-spin methods advance counters. The debug*
 * methods rewind stored timestamps so the date rules can be triggered at once.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

using UnityEngine;

public class SlotsRNGGod
{
    private static bool ENABLED = true;
    private static bool KNOBS_LOADED = false;

    public static System.Random rand = new System.Random();

    public static int earlySessionSpins = 0;
    public static int blazingSevensFTUX = 0;
    public static int maxFTUXLevel = 6;
    public static int maxFTUXDropoffLevel = 12;
    public static int boostedSpins = 0;
    public static int extraFTUXSpins = 0;
    public static int fifthBoostedSpins = 0;
    public static bool returningUserBonusWheelBoost = false;
    public static string lastAppVersion = string.Empty;
    public static int incentiveDay = 0;
    public static int engagementRating = 0;
    public static bool engagementBigWin = false;
    public static int engagementBigWinSpins = 0;
    public static bool engagementWheelJackpot = false;
    public static bool engagement10XFreespin = false;
    public static bool precogActive = false;
    protected static int spinsToPrecog = 25;
    public static bool isLuckyDay = false;
    public static int luckySpins = 0;
    public static bool longSessionEnable = false;
    public static int longSessionState = 0;
    protected static DateTime longSessionTarget;
    public static bool longSessionGained = false;

    /// <summary>
    /// The knob is read only once; afterwards ENABLED keeps whatever value it has, including one
    /// set by enableRNG. If enableRNG runs before the first load, the knob value replaces it.
    /// </summary>
    private static void loadKnobs()
    {
        if (KNOBS_LOADED)
        {
            return;
        }

        ENABLED = SlotsApp.Data.getKnobs().IsRNGGodEnabled();
        KNOBS_LOADED = true;
    }

    public static bool isMasterEnabled()
    {
        loadKnobs();
        return ENABLED;
    }

    public static void enableRNG(bool state)
    {
        ENABLED = state;
    }

    /// <summary>
    /// Unlike isMasterEnabled this never loads knobs, so it returns the initial true until a load
    /// or enableRNG changes it.
    /// </summary>
    public static bool isEnabled()
    {
        return ENABLED;
    }

    public static bool isInFTUX
    {
        // With maxFTUXLevel 6, levels 1 to 6 count as first-time use, and any level does while
        // extraFTUXSpins is above 0.
        get { return (App.Player.level <= maxFTUXLevel || extraFTUXSpins > 0); }
    }

    public static bool isInFTUXDropoff
    {
        get { return App.Player.level <= maxFTUXDropoffLevel; }
    }

    public static void setReturningUser(TimeSpan timeSinceLastLogin)
    {
    }

    public static void setPlayerSession()
    {
        // On first run the stamp is set to now, so the four-hour check below does not fire.
        if (!PlayerPrefs.HasKey("player_last_session"))
        {
            PlayerPrefs.SetString("player_last_session", DateTime.UtcNow.ToString());
        }

        DateTime lastSessionTime = Player.ParseSavedDate("player_last_session", DateTime.UtcNow);

        // The stamp only moves when a gap of at least four hours is found, so it marks the start
        // of the current session rather than the last activity.
        if (DateTime.UtcNow.Subtract(lastSessionTime).TotalHours >= 4.0)
        {
            PlayerPrefs.SetString("player_last_session", DateTime.UtcNow.ToString());
            earlySessionSpins = 20;
            incrementEngagement(1);
        }
    }

    public static void checkNewAppVersion()
    {
        string version = DeviceIdPlugin.GetClientVersion();
		// lastAppVersion receives the version stored on the previous run (empty on first run)
		// before the current version replaces it.
		lastAppVersion = PlayerPrefs.GetString("last_app_version", string.Empty);
        PlayerPrefs.SetString("last_app_version", version);
    }

    public static void debugSetNewAppVersion()
    {
        PlayerPrefs.SetString("last_app_version", "debugOverride");
        checkNewAppVersion();
    }

    public static void loadPlayerEngagement()
    {
        if (!PlayerPrefs.HasKey("player_last_engaged"))
        {
            PlayerPrefs.SetString("player_last_engaged", DateTime.UtcNow.ToString());
        }

        if (!PlayerPrefs.HasKey("player_last_incentive"))
        {
            PlayerPrefs.SetString("player_last_incentive", DateTime.UtcNow.ToString());
        }

        engagementRating = PlayerPrefs.GetInt("player_engagement_rating", 0);
        DateTime lastEngaged = Player.ParseSavedDate("player_last_engaged", DateTime.UtcNow);
        DateTime lastIncentive = Player.ParseSavedDate("player_last_incentive", DateTime.UtcNow);

        // At most once per day, incentiveDay is set to the whole days since the player was last
        // engaged (3.7 days gives 3) and the rating starts over at 0. Otherwise incentiveDay keeps
        // its in-memory value.
        if (DateTime.UtcNow.Subtract(lastIncentive).TotalDays >= 1.0)
        {
            incentiveDay = (int)Math.Truncate(DateTime.UtcNow.Subtract(lastEngaged).TotalDays);
            PlayerPrefs.SetString("player_last_incentive", DateTime.UtcNow.ToString());
            PlayerPrefs.SetInt("player_engagement_rating", engagementRating = 0);
        }
    }

    public static void debugAddDayForEngagement()
    {
        DateTime lastEngaged = Player.ParseSavedDate("player_last_engaged", DateTime.UtcNow);
        DateTime lastIncentive = Player.ParseSavedDate("player_last_incentive", DateTime.UtcNow);
        // Moving both stamps back a day makes the daily branch of loadPlayerEngagement fire on the
        // reload below.
        lastEngaged = lastEngaged.AddDays(-1);
        lastIncentive = lastIncentive.AddDays(-1);
        PlayerPrefs.SetString("player_last_engaged", lastEngaged.ToString());
        PlayerPrefs.SetString("player_last_incentive", lastIncentive.ToString());
        loadPlayerEngagement();
    }

    public static void incrementEngagement(int count = 2)
    {
        engagementRating += count;
        // A single-point step that lands on an even number below 120 jumps straight to 120. From
        // 0, two session starts give 1 and then 2, which becomes 120, while the default step of 2
        // needs 60 calls.
        if (count == 1 && engagementRating < 120 && engagementRating % 2 == 0)
        {
            engagementRating = 120;
        }

        PlayerPrefs.SetInt("player_engagement_rating", engagementRating);
        // Reaching 120 stamps both dates, which restarts the one-day wait before
        // loadPlayerEngagement resets the rating.
        if (engagementRating >= 120)
        {
            PlayerPrefs.SetString("player_last_engaged", DateTime.UtcNow.ToString());
            PlayerPrefs.SetString("player_last_incentive", DateTime.UtcNow.ToString());
        }
    }

    public static void advancePrecog()
    {
        // The roll happens on every 25th call. It can only switch precogActive on, and only
        // outside the early-session, first-time-user and boosted-spin states; resetPrecog turns it
        // off.
        if (--spinsToPrecog <= 0)
        {
            spinsToPrecog = 25;
            if (RandomSet.singleInRange(0, 99) < 35 && earlySessionSpins <= 0 && App.Player.level > maxFTUXLevel && boostedSpins <= 0)
            {
                precogActive = true;
            }
        }
    }

    public static void resetPrecog()
    {
        spinsToPrecog = 25;
        precogActive = false;
    }

    public static void loadLuckyDay()
    {
        if (!PlayerPrefs.HasKey("lucky_day_last_roll"))
        {
            // Defaulting the last roll to 100 days ago makes the first loadLuckyDay call roll
            // right away.
            PlayerPrefs.SetString("lucky_day_last_roll", DateTime.UtcNow.AddDays(-100).ToString());
        }

        if (!PlayerPrefs.HasKey("lucky_day_chance"))
        {
            PlayerPrefs.SetInt("lucky_day_chance", 16);
        }

        if (!PlayerPrefs.HasKey("lucky_day_active"))
        {
            PlayerPrefs.SetInt("lucky_day_active", 0);
        }

        if (!PlayerPrefs.HasKey("lucky_day_spins"))
        {
            PlayerPrefs.SetInt("lucky_day_spins", 0);
        }

        if (!PlayerPrefs.HasKey("lucky_day_purchaser"))
        {
            PlayerPrefs.SetInt("lucky_day_purchaser", 0);
        }

        DateTime lastRoll = Player.ParseSavedDate("lucky_day_last_roll", DateTime.UtcNow.AddDays(-100));
        isLuckyDay = PlayerPrefs.GetInt("lucky_day_active", 0) > 0;
        int chance = PlayerPrefs.GetInt("lucky_day_chance", 16);
        luckySpins = PlayerPrefs.GetInt("lucky_day_spins", 0);

        if (DateTime.UtcNow.Subtract(lastRoll).TotalDays > 1.0)
        {
            // The odds change only after a lucky day. For a purchaser the divisor halves with a
            // floor of 4 (16 becomes 8, 6 becomes 4); otherwise it doubles (16 becomes 32), making
            // the next lucky day rarer.
            if (isLuckyDay)
            {
                if (PlayerPrefs.GetInt("lucky_day_purchaser", 0) > 0)
                {
                    chance = Math.Max(chance/2, 4);
                }
                else
                {
                    chance = chance * 2;
                }
                isLuckyDay = false;
                luckySpins = 0;
            }

            // A lucky day is a roll of 1 between 1 and chance; it grants 100 lucky spins.
            isLuckyDay = RandomSet.singleInRange(1, chance) == 1;
            if (isLuckyDay)
            {
                luckySpins = 100;
            }

            PlayerPrefs.SetString("lucky_day_last_roll", DateTime.UtcNow.ToString());
            PlayerPrefs.SetInt("lucky_day_chance", chance);
            PlayerPrefs.SetInt("lucky_day_active", isLuckyDay ? 1 : 0);
            PlayerPrefs.SetInt("lucky_day_spins", luckySpins);
            // The purchaser flag only affects the roll that follows it, so it is cleared on every
            // roll.
            PlayerPrefs.SetInt("lucky_day_purchaser", 0);
        }
    }

    public static bool hasLuckySpins()
    {
        return isLuckyDay && luckySpins > 0;
    }

    public static void deductLuckySpin()
    {
        if (!isLuckyDay || luckySpins <= 0)
        {
            return;
        }

        luckySpins--;
        PlayerPrefs.SetInt("lucky_day_spins", luckySpins);
    }

    public static void luckyDayPurchaseMade()
    {
        // Purchases count only while a lucky day is active; the flag is read at the next day's
        // roll.
        if (isLuckyDay)
        {
            PlayerPrefs.SetInt("lucky_day_purchaser", 1);
        }
    }

    public static void debugTryNextLuckyDay()
    {
        PlayerPrefs.SetString("lucky_day_last_roll", DateTime.UtcNow.AddDays(-100).ToString());
        loadLuckyDay();
    }

    public static void debugMakeLuckyDay()
    {
        // Each attempt rewinds the roll date and rolls again; the odds stay the same while no
        // lucky day has come up.
        while (!isLuckyDay)
        {
            debugTryNextLuckyDay();
        }
    }

    public static void initLongSession()
    {
        longSessionTarget = DateTime.UtcNow;
        longSessionState = 0;
        string json = PlayerPrefs.GetString("gameplay", "{}");
        Dictionary<string, object> gameplayData = Json.Deserialize(json) as Dictionary<string, object>;
        if (gameplayData != null && gameplayData.ContainsKey("LongSessionEnable"))
        {
            // The flag is accepted as a boolean string or an integer, where any nonzero value
            // enables it. Any other value leaves longSessionEnable as it was.
            string input = gameplayData["LongSessionEnable"].ToString();
            bool output = false;
            int outputInt = 0;
            if (Boolean.TryParse(input, out output))
            {
                longSessionEnable = output;
            }
            else if (Int32.TryParse(input, out outputInt))
            {
                longSessionEnable = (outputInt != 0);
            }
        }
    }

    public static void longSessionSpinStart()
    {
        if (!longSessionEnable)
        {
            return;
        }

        // The timer states are 0 idle, 1 counting down to a reward and 2 cooldown. The first spin
        // starts a countdown by halving a roll between 12 and 16, which puts the target 6 to 8
        // minutes ahead.
        if (longSessionState == 0)
        {
            longSessionState = 1;
            double delta = RandomSet.singleInRange(12, 16)*.5;
            longSessionTarget = DateTime.UtcNow.AddMinutes(delta);
        }
        else
        {
            // This is the time elapsed past the target, positive once the target has passed, so
            // transitions happen only on a spin after that moment.
            double timeLeft = DateTime.UtcNow.Subtract(longSessionTarget).TotalSeconds;
            if (timeLeft > 0)
            {
                // Passing the countdown target adds 12 to 22 boosted spins and starts a two-minute
                // cooldown measured from the old target. Passing the cooldown returns the state to
                // 0, so the next spin starts a new countdown.
                if (longSessionState == 1)
                {
                    boostedSpins += RandomSet.singleInRange(12, 22);
                    longSessionTarget = longSessionTarget.AddMinutes(2);
                    longSessionGained = true;
                }
                longSessionState = (longSessionState+1)%3;
            }
        }
    }

    public static string longSessionTimerStr()
    {
        if (longSessionState == 0 || longSessionTarget.Subtract(DateTime.UtcNow).TotalSeconds < 0)
        {
            return "0:00";
        }

        TimeSpan delta = longSessionTarget.Subtract(DateTime.UtcNow);
        // A target 65 seconds away in state 1 shows "1:05", and in state 2 it shows "cooldown
        // 1:05". Only the minutes field is used, so any hours would not show.
        return ((longSessionState == 2) ? "cooldown " : string.Empty) + delta.Minutes + ":" + delta.Seconds.ToString("00");
    }

    public static void debugLongSessShortTimer()
    {
        if (longSessionState == 0)
        {
            return;
        }
        // Only an active timer is shortened, to 10 seconds, so the next transition can be tested
        // quickly.
        longSessionTarget = DateTime.UtcNow.AddSeconds(10);
    }

    public static void debugLongSessEnable()
    {
        if (!longSessionEnable)
        {
            longSessionEnable = true;
        }
        else
        {
            // Turning the feature off also puts the timer back to idle.
            longSessionEnable = false;
            longSessionTarget = DateTime.UtcNow;
            longSessionState = 0;
        }
    }
}
