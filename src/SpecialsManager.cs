/*
 * Runs a rolling queue of daily happy-hour specials kept in PlayerPrefs. "current_happy_hour"
 * holds today's special and "happy_hour_queue" is a JSON list of upcoming ones, each with an id
 * and a starting date. Every queued day gets a 09:00 local notification. IsActive is the central
 * path: it loads the current special or advances it through ProgressQueue. ProgressQueue pops
 * queue entries until it finds one dated today that suits the player's purchaser status, then tops
 * the queue up or rebuilds it through ScheduleNewHappyHours. Days match on the calendar date only,
 * and everything is off unless the game is CLASSIC_POKER.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MiniJSON;

using UnityEngine;

using pririto.plugins;

public class SpecialsManager
{
    /// <summary>
    /// The target number of queued days. ProcessExistingList tops up to it and the two scheduling
    /// methods create this many.
    /// </summary>
    public static int happyHoursInAdvance = 7;
    static int levelRequirement = 5;
    /// <summary>
    /// These ids serve both as the values stored in the queue and as the localization keys for
    /// notification text.
    /// </summary>
    public static string bonus_each_2_hours = "bonus_each_2_hours";
    public static string double_xp = "2x_xp";
    public static string triple_xp = "3x_xp";
    public static string double_bonus_collect = "2x_bonus_collect";
    public static string half_extra_on_purchase = "50percent_extra_on_purchase";
    public static string extra_bonus_spins = "5_extra_spins";
    public static string double_levelup_reward = "2x_levelup_reward";
    public static string half_price_tournament = "half_price_tournament";
    public static string double_xp_tournament = "2x_xp_tournament";
    public static string ten_xp_top_tournament = "10x_xp_tournament_top5";
    public static string double_vip_points_purchase = "2x_vip_points_with_purchase";
    public static string quarter_extra_on_purchase = "25percent_extra_on_purchase";

    /// <summary>
    /// In-memory copy of today's special, with "starting" held as a DateTime. The PlayerPrefs copy
    /// stores it as text.
    /// </summary>
    static Dictionary<string, object> currentHappyHour = null;

    /// <summary>
    /// Non-purchasers draw from regular_specials and purchasers from vip_specials. BelongsToQueue
    /// checks stored ids against the same split.
    /// </summary>
    static string[] regular_specials = {
        bonus_each_2_hours,
        triple_xp,
        double_bonus_collect,
        double_xp,
        extra_bonus_spins,
        double_levelup_reward,
        double_xp_tournament,
        ten_xp_top_tournament
    };

    static string[] vip_specials =
    {
        triple_xp,
        double_bonus_collect,
        double_xp,
        extra_bonus_spins,
        double_levelup_reward,
        double_xp_tournament,
        ten_xp_top_tournament
    };

    public static Dictionary<string, object> GetCurrentHappyHour()
    {
        if(!AllowedGame())
        {
            return null;
        }

        // half_price_tournament is in neither list, so GetRandomHH never picks it. A stored queue
        // that still contains it is regenerated.
        RetroactivelyRemoveHappyHours(half_price_tournament);
        
        if(currentHappyHour == null)
        {
            // Called only to load or advance currentHappyHour. "none" matches no id.
            IsActive("none");
            return currentHappyHour;
        }
        else
        {
            return currentHappyHour;
        }
    }

    public static bool IsActive(string hhId)
    {
        if (!AllowedGame())
        {
            return false;
        }

        if (!FeatureLocker.IsFeatureUnlocked("HAPPY HOUR"))
        {
            return false;
        }

        if (currentHappyHour != null)
        {
            // The cached special stays valid only while its starting date is today's local date.
            // Otherwise the queue advances and the check repeats.
            if (TimesMatch(System.DateTime.Now, (DateTime)currentHappyHour["starting"]))
            {
                if (hhId == currentHappyHour["id"].ToString())
                    return true;
                else
                    return false;
            }
            else
            {
                ProgressQueue();
                return IsActive(hhId);
            }
        }
        else
        {
            // The default "{}" deserializes to an empty dictionary, which sends a first run into
            // ProgressQueue.
            var list = Json.Deserialize(PlayerPrefs.GetString("current_happy_hour", "{}")) as Dictionary<string, object>;
            if (list.Keys.Count == 0)
            {
                ProgressQueue();
                return IsActive(hhId);
            }
            else
            {
                // The JSON round trip leaves "starting" as text. Parsing it back lets the
                // (DateTime) cast above succeed.
                list["starting"] = System.DateTime.Parse(list["starting"].ToString());
                currentHappyHour = list;
                return IsActive(hhId);
            }
        }
    }

    public static List<string> GetAllHappyHours()
    {
        List<string> hhList = new List<string>();
        IsActive("none");
        // The current id comes first, followed by the queued ids in order.
        hhList.Add(currentHappyHour["id"].ToString());
        var list = Json.Deserialize(PlayerPrefs.GetString("happy_hour_queue", "[]")) as List<object>;
        foreach (Dictionary<string, object> dict in list)
        {
            hhList.Add(dict["id"].ToString());
        }

        return hhList;
    }

    private static void RetroactivelyRemoveHappyHours(string hhType)
    {
        List<string> availableHHs = GetAllHappyHours();

        if(!availableHHs.Contains(hhType))
        {
            return;
        }

        ScheduleNewHappyHours();
    }

    static void ProgressQueue()
    {
        // The persisted current special is removed before a replacement is sought. It is written
        // again only when an entry for today is found.
        PlayerPrefs.DeleteKey("current_happy_hour");

        Dictionary<string, object> currentHH = null;
        var list = Json.Deserialize(PlayerPrefs.GetString("happy_hour_queue", "[]")) as List<object>;

        if (list.Count == 0)
        {
            ScheduleNewHappyHours();
        }
        else
        {
            do
            {
                // Entries are consumed from the front, and any that are not dated today or not
                // valid for the player are dropped. For example, [yesterday, today, tomorrow]
                // drops yesterday, takes today and leaves tomorrow.
                Dictionary<string, object> nextHH = list[0] as Dictionary<string, object>;
                list.RemoveAt(0); //Remove it from the list after we get the value

                if (TimesMatch(System.DateTime.Parse(nextHH["starting"].ToString()), System.DateTime.Now) && BelongsToQueue(nextHH["id"].ToString()))
                {
                    currentHH = nextHH;
                    currentHH["starting"] = System.DateTime.Parse(currentHH["starting"].ToString());
                }

            } while (currentHH == null && list.Count > 0);

            if (currentHH == null)
            {
                ScheduleNewHappyHours();
            }
            else
            {
                currentHappyHour = currentHH;
                PlayerPrefs.SetString("current_happy_hour", Json.Serialize(currentHappyHour));
                // If the queue was emptied, a fresh seven days starting tomorrow is built.
                // Otherwise the remaining entries are extended back to seven.
                if (list.Count == 0)
                    ScheduleAdvanceHappyHours();
                else ProcessExistingList(list);
                PlayerPrefs.Save();
            }
        }
    }

    private static bool AllowedGame()
    {
        if (SlotsApp.game == GlobalGameNames.GameNames.OLD_SLOTS || SlotsApp.game == GlobalGameNames.GameNames.CLASSIC_IOS_POKER)
        {
            return false;
        }

        // Only CLASSIC_POKER returns true.
        if(SlotsApp.game == GlobalGameNames.GameNames.CLASSIC_POKER)
        {
            return true;
        }
 
        return false;
    }

    static bool ListBelongsToUser(List<object> happyHours)
    {
        foreach(Dictionary<string, object> dict in happyHours)
        {
            if(!BelongsToQueue(dict["id"].ToString()))
            {
                return false;
            }
        }

        return true;
    }

    static bool BelongsToQueue(string id)
    {
        // A regular id is valid only for a non-purchaser and a vip id only for a purchaser. Ids in
        // both lists, such as triple_xp, are valid for either.
        bool is_purchaser = AdsWrapper.IsPurchaser();
        
        for (int i = 0; i < regular_specials.Length; i++)
        {
            if (id == regular_specials[i] && !is_purchaser)
            {
                return true;
            }
        }

        for (int i = 0; i < vip_specials.Length; i++)
        {
            if (id == vip_specials[i] && is_purchaser)
            {
                return true;
            }
        }

        return false;
    }


    static void ProcessExistingList(List<object> happyHours)
    {
        if (ListBelongsToUser(happyHours))
        {
            // For example, 5 remaining entries give diff 2, adding days last+1 and last+2. A count
            // of seven or more adds nothing.
            int diff = happyHoursInAdvance - happyHours.Count;
            // The list is non-empty here because ProgressQueue calls this only while entries
            // remain.
            Dictionary<string, object> lastHH = (happyHours[happyHours.Count - 1] as Dictionary<string, object>);
            for (int i = 0; i < diff; i++)
            {
                Dictionary<string, object> HH = new Dictionary<string, object>
                {
                    { "id", GetRandomHH() },
                    { "starting", System.DateTime.Parse(lastHH["starting"].ToString()).AddDays(i + 1)}
                };

                happyHours.Add(HH);
                PostNotification(HH);
            }
        }
        else
        {
            ScheduleAdvanceHappyHours();
        }

        PlayerPrefs.SetString("happy_hour_queue", Json.Serialize(happyHours));
    }

    static void ScheduleAdvanceHappyHours()
    {
        // Clears every pending VIP_FRIDAY notification, since each queued day is posted again
        // below.
        LocalNotificationsPlugin.KillNotification(NotificationType.VIP_FRIDAY);

        List<object> happyHours = new List<object>();

        for (int i = 0; i < happyHoursInAdvance; i++)
        {
            Dictionary<string, object> HH = new Dictionary<string, object>
            {
                { "id", GetRandomHH() },
                { "starting", System.DateTime.Now.AddDays(i + 1)}
            };

            happyHours.Add(HH);
            PostNotification(HH);
        }

        PlayerPrefs.SetString("happy_hour_queue", Json.Serialize(happyHours));
        PlayerPrefs.Save();
    }

    static void ScheduleNewHappyHours()
    {
        LocalNotificationsPlugin.KillNotification(NotificationType.VIP_FRIDAY);

        List<object> happyHours = new List<object>();

        for (int i = 0; i < happyHoursInAdvance; i++)
        {
            Dictionary<string, object> HH = new Dictionary<string, object>
            {
                { "id", GetRandomHH() },
                { "starting", System.DateTime.Now.AddDays(i)}
            };

            happyHours.Add(HH);
            PostNotification(HH);
        }

        PlayerPrefs.SetString("happy_hour_queue", Json.Serialize(happyHours));
        PlayerPrefs.Save();

        // ProgressQueue and this method call each other. The loop stops once an entry dated today
        // passes BelongsToQueue.
        ProgressQueue();
    }

    static void PostNotification(Dictionary<string, object> hhDefinition)
    {
        // The id is the localization key, with an empty fallback.
        string message = hhDefinition["id"].ToString().Localize(string.Empty);
        string title = "New Happy Hour!";
        DateTime notificationDateTime = (DateTime)hhDefinition["starting"];
        // Announced at 09:00 local time on the special's date, whatever time of day "starting"
        // holds.
        DateTime hhPostTime = new DateTime(notificationDateTime.Year, notificationDateTime.Month, notificationDateTime.Day, 9, 0, 0, DateTimeKind.Local);
        DateTime notificationTime = ConvertTimeToUtc(hhPostTime);

        LocalNotificationsPlugin.PostNotification(NotificationType.VIP_FRIDAY, notificationTime, title, message, null);
    }
    
    private static DateTime ConvertTimeToUtc(DateTime dateTime)
    {
        return TimeZoneInfo.ConvertTimeToUtc(dateTime);
    }

    static bool TimesMatch(DateTime previous, DateTime next)
    {
        // Compares only year, month and day, so 00:01 and 23:59 on the same date match.
        return previous.Year == next.Year
                && previous.Day == next.Day
                && previous.Month == next.Month;
    }

    static string GetRandomHH()
    {
        // The range comes from vip_specials' length but indexes whichever list fits the player:
        // 0..6 on CLASSIC_POKER, otherwise 0..3.
        int length = SlotsApp.game == GlobalGameNames.GameNames.CLASSIC_POKER ? vip_specials.Length : vip_specials.Length - 3;
        int index = UnityEngine.Random.Range(0, length);

        if (AdsWrapper.IsPurchaser())
        {
            return vip_specials[index];
        }
        else
        {
            return regular_specials[index];
        }
    }
}
