/*
 * Builds localized re-engagement notifications from the schedule_notifications table and hands
 * them to LocalNotificationsPlugin. scheduleLocalNotifications runs at most once per day, keyed by
 * a PlayerPrefs timestamp. It cancels pending notifications of the given type and posts twenty
 * randomly chosen messages, one per day, starting two days out. scheduleMachineNotifications posts
 * table entry 2 once per unreleased machine at that machine's release time, under its own
 * timestamp. The two Hacked methods post similar content only seconds apart. Each method formats
 * its text with GetMessageForNotification, then copies the entry's extras before adding its own
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using pririto.plugins;

public class ScheduleNotificationManager
{
    public const string UnixTimeString = "01/01/1970 00:00:00";

    /// <summary>
    /// List of notifications to be scheduled each day.
    /// Each element message type contains an array of parameters to be replaced in the notification message.
    /// Optionally, you can add a dictionary which will be sent as additional parameters in the notification.
    /// Ex:
    /// {"message",
    ///    new Dictionary&lt;string, object&gt;(){
    ///        {"key", "hello"},
    ///        {"default", "Hello {0}! Today you have {1} credits waiting for you on {2}"}
    ///    }
    /// },
    /// {"extras",
    ///    new Dictionary&lt;string, object&gt;(){
    ///        {"scene", null}
    ///    }
    /// }
    /// </summary>
    public static Dictionary<string, object>[] schedule_notifications = {
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "lol"}, {"default", "lol notification"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM_DAILY_1"}, {"default", "Bonus {0} Available! Collect Now!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_2"}, { "default", "NEW Slots released! Get Free #currency_u to play!"}}},
            {"extras", new Dictionary<string, object>(){{"credits", Game.base199CreditPackSize.ToString()}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_3"}, {"default", "NEW Event Starts today! Get in the game!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_4"}, {"default", "Your VIP GIFT is here! Thanks for playing!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_5"}, {"default", "Subscription Bonus Ready - Collect now!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_6"}, {"default", "FREE #currency_u! Collect now & win BILLIONS!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_7"}, { "params", new object[]{NotifParameter.JackpotQuantity, NotifParameter.MachineName}}, {"default", "Jackpot ${0} + in {1}!"}}},
            {"extras", new Dictionary<string, object>(){{"scene", null}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_8"}, {"params", new object[]{NotifParameter.MachineName}}, {"default", "NEW: {0} machine. Try it!"}}},
            {"extras", new Dictionary<string, object>(){{"scene", null}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_9"}, { "default", "NEW Tournament starts soon! Play NOW!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_10"}, { "default", "FREE #currency_u! Have you collected yours?"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_11"}, {"params", new object[]{NotifParameter.CreditsQuantity}}, {"default", "Get {0} FREE for 2 hours!"}}},
            {"extras", new Dictionary<string, object>(){{"credits", Game.base199CreditPackSize.ToString()}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_12"}, { "default", "Unlock ALL Machines & Get FREE #currency_u NOW!"}}},
            {"extras", new Dictionary<string, object>(){{"perk", "25"}, {"perk_duration", "1440"}, {"credits", Game.base199CreditPackSize.ToString()}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_13"}, { "default", "HELP! Your club needs you! Collect your bonus to give them a boost!"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_15"}, { "default", "200% BONUS on all Coin purchases TODAY!"}}},
            {"extras", new Dictionary<string, object>(){{"promo", 5}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_16"}, { "default", "2x TOURNAMENT WINNINGS TODAY for VIPS!"}}},
            {"extras", new Dictionary<string, object>(){{"perk", "30"}, {"perk_duration", "1440"}}}
        },
        new Dictionary<string, object>(){
            {"message", new Dictionary<string, object>(){{"key", "NM2_DAILY_17"}, {"default", "TODAY ONLY: 2x House Prize WINNINGS!"}}},
            {"extras", new Dictionary<string, object>(){{"perk", "29"}, {"perk_duration", "1440"}}}
        }
    };

    /// <summary>
    /// These are indexes into schedule_notifications. Players with TotalPurchase &gt; 0 draw from
    /// the first list and everyone else from the second, after GetAllowedIndexes drops some
    /// entries.
    /// </summary>
    private static int[] purchaserIndexes = { 6, 7, 8, 9, 10, 11, 12, 13, 15, 16 };
    private static int[] nonPurchaserIndexes = { 6, 7, 8, 9, 10, 11, 12, 14 };

    /// <summary>
    /// The first daily notification lands two days ahead, and cycles * 10 = 20 notifications
    /// follow, covering days 2 through 21.
    /// </summary>
    private static int initAtDay = 2;
    private static int cycles = 2;

    public static void scheduleLocalNotifications(NotificationType type)
    {
        int[] filteredIndexes = GetAllowedIndexes();

        // Guards ChooseRandomIndex. Random.Range(0, 0) returns 0, so indexing an empty array would
        // throw.
        if (filteredIndexes.Length == 0)
        {
            return;
        }

        // With no stored timestamp, or one that no longer parses after a change of culture, the
        // Unix epoch is used, so such a run always passes the one-day check.
        DateTime lastSchedule = Player.ParseSavedDate("notifications_lastschedule", new DateTime(1970, 1, 1));

        // TimeSpan.Days truncates, so any gap under 24 hours (for example 23h59m gives 0) returns
        // without scheduling.
        if ((DateTime.UtcNow - lastSchedule).Days < 1)
        {
            return;
        }

        // Earlier notifications of this type are cancelled first, so a rerun on a later day
        // replaces the old batch instead of adding to it.
        LocalNotificationsPlugin.KillNotification(type);

        int days = initAtDay;

        for (int i = 0; i < cycles * 10; i++)
        {
            // Draws are independent, so the same entry can appear on several days of the batch.
            int randIndex = ChooseRandomIndex(filteredIndexes);

            Dictionary<string, object> scheduleNotification = schedule_notifications[randIndex];

            // This runs before extras are copied. A MachineName parameter writes its scene into
            // the table's own extras, and the copy below then carries that scene.
            string message = GetMessageForNotification(scheduleNotification);

            // The offset is whole days from now, for example 2 * 86400 s = 48 h for the first
            // notification.
            DateTime notificationTime = DateTime.UtcNow.AddSeconds(days * 86400);

            // The copy keeps the Add calls below out of the static table. Adding notification_type
            // there directly would throw a duplicate-key exception the next time the same entry is
            // drawn.
            Dictionary<string, object> extras = scheduleNotification.ContainsKey("extras") ?
                new Dictionary<string, object>(scheduleNotification["extras"] as Dictionary<string, object>) :
                new Dictionary<string, object>();

            // Tags the notification with its table index as text, for example "7".
            extras.Add("notification_type", randIndex.ToString());

            LocalNotificationsPlugin.PostRandomizedNotification(type, notificationTime, message, extras);

            days++;
        }

        // The timestamp is written only after all twenty have been posted. A run that returned
        // early leaves the old timestamp in place.
        PlayerPrefs.SetString("notifications_lastschedule", DateTime.UtcNow.ToString());
    }

    public static void scheduleMachineNotifications()
    {
        // Uses its own key, so this method and scheduleLocalNotifications each keep a separate
        // once-a-day limit.
        DateTime lastSchedule = Player.ParseSavedDate("notifications_lastschedule_machines", new DateTime(1970, 1, 1));

        if ((DateTime.UtcNow - lastSchedule).Days < 1)
        {
            return;
        }

        // Entry 2 is the new-slots message, and its extras carry a credits value.
        Dictionary<string, object> scheduleNotification = schedule_notifications[2];

        foreach (LevelDefinition machine in LevelManager.Instance.AllMachines)
        {
            // Release time is compared in local time, which skips machines already out. It is
            // converted to UTC only when passed to the plugin.
            if (machine.releaseDateTime < DateTime.Now)
            {
                continue;
            }

            string message = GetMessageForNotification(scheduleNotification);

            DateTime machineReleaseTime = machine.releaseDateTime.ToUniversalTime();

            Dictionary<string, object> extras = scheduleNotification.ContainsKey("extras") ?
                new Dictionary<string, object>(scheduleNotification["extras"] as Dictionary<string, object>) :
                new Dictionary<string, object>();

            // "2" matches the table index used. Entry 2's extras have no scene key, so adding the
            // machine's levelName does not collide.
            extras.Add("notification_type", "2");
            extras.Add("scene", machine.levelName);

            LocalNotificationsPlugin.PostNotification(NotificationType.DAILY_REMINDER, machineReleaseTime, message, extras);
        }

        PlayerPrefs.SetString("notifications_lastschedule_machines", DateTime.UtcNow.ToString());
    }

    /// <summary>
    /// Has no once-a-day check and cancels nothing. Each call posts one message per unreleased
    /// machine.
    /// </summary>
    public static void ScheduleHackedMachinNotifications()
    {
        Dictionary<string, object> scheduleNotification = schedule_notifications[2];

        int i = 0;

        foreach (LevelDefinition machine in LevelManager.Instance.AllMachines)
        {
            if (machine.releaseDateTime < DateTime.Now)
            {
                continue;
            }

            string message = GetMessageForNotification(scheduleNotification);

            // The post-increment spaces the posts 2 s apart (20 s, 22 s, 24 s, ...), and only
            // machines that were not skipped advance i.
            DateTime notificationTime = DateTime.UtcNow.AddSeconds(20 + (i++ * 2));

            Dictionary<string, object> extras = scheduleNotification.ContainsKey("extras") ?
                new Dictionary<string, object>(scheduleNotification["extras"] as Dictionary<string, object>) :
                new Dictionary<string, object>();

            extras.Add("notification_type", "2");
            extras.Add("scene", machine.levelName);

            LocalNotificationsPlugin.PostNotification(NotificationType.DAILY_REMINDER, notificationTime, message, extras);
        }
    }

    /// <summary>
    /// Posts every allowed entry once, in list order, 2 s, 4 s, 6 s, ... from now, with no
    /// timestamp and no cancellation.
    /// </summary>
    public static void ScheduleHackedNotifications()
    {
        int[] allowedIndexes = GetAllowedIndexes();

        for (int i = 0; i < allowedIndexes.Length; i++)
        {
            int index = allowedIndexes[i];

            Dictionary<string, object> scheduleNotification = schedule_notifications[index];

            string message = GetMessageForNotification(scheduleNotification);

            DateTime notificationTime = DateTime.UtcNow.AddSeconds(2 + (i * 2));

            Dictionary<string, object> extras = scheduleNotification.ContainsKey("extras") ?
                new Dictionary<string, object>(scheduleNotification["extras"] as Dictionary<string, object>) :
                new Dictionary<string, object>();

            extras.Add("notification_type", index.ToString());

            LocalNotificationsPlugin.PostNotification(NotificationType.DAILY_REMINDER, notificationTime, message, extras);
        }
    }

    private static int[] GetAllowedIndexes()
    {
        int[] allIndexes = App.Player.TotalPurchase > 0 ? purchaserIndexes : nonPurchaserIndexes;

        List<int> filteredIndexes = new List<int>();

        // A game counts as poker if it is CLASSIC_POKER or if any BYOCTournamentManager instance
        // exists.
        bool isPokerGame = SlotsApp.game == GlobalGameNames.GameNames.CLASSIC_POKER ||
                           BYOCTournamentManager.Instance != null;

        foreach (var index in allIndexes)
        {
            // Entries 9 and 15 are tournament messages, so they are kept only for poker games.
            if (index == 9 || index == 15)
            {
                if (!isPokerGame)
                {
                    continue;
                }
            }

            // Entry 12 is never kept, whichever list is in use. For example, a non-purchaser
            // outside poker ends up with {6, 7, 8, 10, 11, 14}, and a purchaser in poker with {6,
            // 7, 8, 9, 10, 11, 13, 15, 16}.
            if (index == 12)
            {
                continue;
            }

            filteredIndexes.Add(index);
        }

        return filteredIndexes.ToArray();
    }

    private static int ChooseRandomIndex(int[] indexes)
    {
        // Random.Range with ints excludes the upper bound, so each element of the array is equally
        // likely.
        return indexes[UnityEngine.Random.Range(0, indexes.Length)];
    }

    private static string GetMessageForNotification(Dictionary<string, object> scheduleNotification)
    {
        // Every entry must have "message". "extras" is optional, and when it is absent, parameter
        // code that needs it leaves its value empty.
        Dictionary<string, object> message = scheduleNotification["message"] as Dictionary<string, object>;
        Dictionary<string, object> extras = scheduleNotification.ContainsKey("extras") ? scheduleNotification["extras"] as Dictionary<string, object> : null;

        // Localize gets the entry's key together with its default text. Entries without "params"
        // are returned as this text unchanged.
        string messageFormat = message["key"].ToString().Localize(message["default"].ToString());

        if (!message.ContainsKey("params"))
        {
            return messageFormat;
        }

        object[] messageParams = message["params"] as object[];
        string[] notificationMessageParams = new string[messageParams.Length];

        for (int i = 0; i < messageParams.Length; i++)
        {
            // Params are stored as boxed NotifParameter values and unboxed here through their int
            // value.
            NotifParameter type = (NotifParameter)(int)messageParams[i];

            // A parameter type with no matching case, or credits with no extras, leaves an empty
            // string in its slot.
            string value = string.Empty;

            switch (type)
            {
                case NotifParameter.GameName:
                    value = App.Configuration.appConfig.gameName;
                    break;
                case NotifParameter.MachineName:
                    LevelDefinition level = LevelManager.Instance.levels[UnityEngine.Random.Range(0, LevelManager.Instance.levels.Length - 1)];
                    value = level.displayName;
                    if (extras != null)
                    {
                        // Writes into the table entry's shared extras, not a copy. The chosen
                        // scene stays there until the next call overwrites it.
                        extras["scene"] = level.levelName;
                    }
                    break;
                case NotifParameter.CreditsQuantity:
                    if (extras != null)
                    {
                        // Credits are stored as a string. The format "##,##0" turns 1500000 into
                        // "1,500,000", with separators depending on the current culture, as does
                        // decimal.Parse.
                        value = decimal.Parse(extras["credits"] as string).ToString("##,##0");
                    } 
                    break;
                case NotifParameter.JackpotQuantity:
                    // Ten times the starting credits, for example 50000 becomes "500,000".
                    value = (Economy.initialCredits * 10).ToString("##,##0");
                    break;
            }
            
            notificationMessageParams[i] = value.Localize(value);
        }

        // Values fill {0}, {1} in params order. For example NM2_DAILY_7 gives "Jackpot $500,000 +
        // in <machine display name>!".
        string notificationMessage = string.Format(messageFormat, notificationMessageParams);

        return notificationMessage;
    }
}
