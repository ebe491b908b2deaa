/*
 * Decides when to show a Friday credits gift. The player is classed as non-buyer, buyer or whale,
 * and the next gift is stored in PlayerPrefs as JSON with its target date, amount and type, with a
 * weekly local notification posted for that date. FridayGiftLogic re-checks the record at set
 * intervals in Update, on resume, after a purchase and on the OnBonusCollected and OnDataReady
 * notifications. When the target date arrives, or has passed and is newer than the last grant, it
 * shows the popup if the player's class still fits, then schedules the next gift. Setup runs
 * through AsyncExecution and completes once App.Purchases exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pririto.plugins;
using MiniJSON;

public class VipRecognitionFriday : MonoBehaviour
{
    private enum TypeOfUser
    {
        NonBuyer,
        Buyer,
        Whale
    }

    /// <summary>
    /// PlayerPrefs key for the JSON of the pending gift: target_date, amount and type.
    /// </summary>
    private static string futureGiftKey = "player_scheduled_friday_gift";
    private static string _debugString = "VIP Friday Not Initialized Yet...";
    /// <summary>
    /// simulateForceShow is set by SimulateStart and used once by Initialize. isAsyncing stays true
    /// from DoAsync until Initialize runs, and blocks OnDataReady and Update in between.
    /// </summary>
    private bool simulateForceShow, isAsyncing, isInitialized;

    /// <summary>
    /// Seconds between the periodic re-checks in Update.
    /// </summary>
    [SerializeField]
    private float updateIntervalSeconds = 30f;

    private PurchaseModel FiveDollarPackage
    {
        get
        {
            return StoreController.GetNearestPackagesToPrice(Consumable.credits, 4.5f, 1)[0];
        }
    }
    
    private int FiveDollarCredits
    {
        get
        {
            // Credits are capped at int.MaxValue before the cast, so a larger package still gives
            // int.MaxValue.
            return (int)Math.Min(FiveDollarPackage.Credits, int.MaxValue);
        }
    }

    private bool PlayerIsPurchaser
    {
        get
        {
            return AdsWrapper.IsPurchaser();
        }
    }

    public static bool IsFridayMorning
    {
        get
        {
            // Local Friday from 07:00 through 17:59, since hours 7 to 17 are both included.
            return DateTimeCheat.Now.DayOfWeek == DayOfWeek.Friday
                && DateTimeCheat.Now.Hour >= 7
                && DateTimeCheat.Now.Hour <= 17;
        }
    }

    /// <summary>
    /// Gets or sets the date the last friday gift was granted.
    /// </summary>
    /// <value>The last friday granted.</value>
    private static DateTime LastFridayGranted
    {
        get
        {
            // Stored with DateTime.ToString, so it is parsed back with the same device culture; a
            // value that no longer parses, after a culture change, counts as no record.
            var lastfriday = PlayerPrefs.GetString("last_friday_reward", string.Empty);            
            if (string.IsNullOrEmpty(lastfriday))
            {
                // Without a record, the last grant counts as 15 days ago. Any missed target in
                // that span then counts as newer than the last grant.
                return DateTimeCheat.UtcNow.AddDays(-15);
            }
            else
            {
                DateTime val;
                if (!DateTime.TryParse(lastfriday, out val))
                {
                    val = DateTimeCheat.UtcNow.AddDays(-15);
                }
                return val;
            }
        }
        set
        {
            PlayerPrefs.SetString("last_friday_reward", value.ToString());
        }
    }

    private TimeSpan TimeSinceLastGranted
    {
        get
        {
            return DateTimeCheat.UtcNow - VipRecognitionFriday.LastFridayGranted;
        }
    }

    public static void Reset()
    {
        // Clears the last-grant date and the pending gift. A live instance then schedules a new
        // gift and evaluates it at once.
        PlayerPrefs.DeleteKey("last_friday_reward");
        PlayerPrefs.DeleteKey(VipRecognitionFriday.futureGiftKey);
        PlayerPrefs.Save();

        var vipInstance = VipRecognitionFriday.FindObjectOfType<VipRecognitionFriday>();
        if (vipInstance != null)
        {
            vipInstance.ScheduleFutureGiftAndNotification();
            vipInstance.FridayGiftLogic();
        }
    }

    private void OnBonusCollected()
    {
        this.FridayGiftLogic();
    }

    #region MonoBehavior functions

    private void Start()
    {
        DoAsync();
    }

    public static void SimulateStart(bool forceShow = false)
    {
        var vipInstance = VipRecognitionFriday.FindObjectOfType<VipRecognitionFriday>();
        if (vipInstance == null)
        {
            Debug.LogWarning("CS:::null");
            return;
        }
        // If the instance is already set up, the Initialize that DoAsync triggers shows the gift
        // straight away.
        vipInstance.simulateForceShow = forceShow;
        vipInstance.DoAsync();
    }

    private void DoAsync()
    {
        // Initialize is handed to AsyncExecution with 2.5f. Until it runs, isAsyncing keeps
        // OnDataReady and Update idle.
        AsyncExecution.Instance.Async(this.Initialize, 2.5f);
        isAsyncing = true;
    }

    private void OnDataReady()
    {
        if (isAsyncing) return;
        this.Initialize();
    }

    private void Initialize()
    {
        isAsyncing = false;
        // After the first setup, each later call only runs the gift check, or the forced grant
        // once.
        if (isInitialized)
        {
            if (simulateForceShow)
            {
                this.GrantFridayAward();
                simulateForceShow = false;
            }
            else
            {
                this.FridayGiftLogic();
            }
            return;
        }

        // If App.Purchases is null, nothing is registered and isInitialized stays false, so Update
        // stays idle until Initialize runs again.
        if (App.Purchases != null)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnBonusCollected");
            
            App.Purchases.addPurchaseListener(OnPurchaseCompleted, OnPurchaseFailed);
            isInitialized = true;
        }
    }

    // Purchase was completed successfully
    private void OnPurchaseCompleted(NativePurchase purchased)
    {
        string skuPurchased = purchased.Sku;
        FridayGiftLogic();
    }

    /// <summary>
    /// Called when a purchase failed (reported by a store connector).
    /// </summary>
    /// <param name="purchaseFailed">Purchase failed.</param>
    public void OnPurchaseFailed(NativePurchase purchaseFailed)
    {
    }

    /// <summary>
    /// This gives the VIP friday award for debugging reasons.
    /// </summary>
    public void DebugHackShowFridayAward()
    {
        this.GrantFridayAward();
    }

    /// <summary>
    /// Grants the friday award. Uses 5$ credits
    /// </summary>
    private void GrantFridayAward()
    {
        ConnectionlessPopupManager.GetWindow<VIPGiftPopup>().SetData(FiveDollarCredits);
        ConnectionlessPopupManager.EnableWindow<VIPGiftPopup>(113, true);
    }

    public static void HandleCollected()
    {
        // Stamps the last grant time in UTC. FridayGiftLogic compares scheduled targets against
        // it.
        LastFridayGranted = DateTimeCheat.UtcNow;
    }

    /// <summary>
    /// Starting at -600 makes the first check run as soon as Update's gates open, since -600 + 30
    /// is already behind Time.time.
    /// </summary>
    private float LastCheckTime = -600f;

    private void Update()
    {
        // Nothing runs before setup, during the first 5 seconds, or while the delayed Initialize
        // is pending.
        if (!this.isInitialized || Time.time < 5f || this.isAsyncing) return;
        if (Time.time > this.LastCheckTime + this.updateIntervalSeconds)
        {
            this.LastCheckTime = Time.time;
            FridayGiftLogic();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // paused
        if (pauseStatus) return;

        // turns on back again        
        if(Time.time > 5f && App.Player != null)
        {
            // A resume checks at once, outside the Update interval, once the game has run 5 s and
            // a player exists.
            this.FridayGiftLogic();
        }
    }

    private void PostNotification(DateTime targetTime, NotificationInterval interval, string description, string title)
    {
        // Keeps only the target's calendar day and posts the notification at 09:00 local time.
        var postingTime = new DateTime(targetTime.Year, targetTime.Month, targetTime.Day, 9, 0, 0, DateTimeKind.Local);
        LocalNotificationsPlugin.PostNotification(NotificationType.HAPPY_HOUR, postingTime, interval, title, description);
    }

    public static string GetDebugString()
    {
        return _debugString;
    }

    /// <summary>
    /// Logic that decides grant time
    /// </summary>
    private bool FridayGiftLogic()
    {
        _debugString = "Last Friday Granted: " + LastFridayGranted.ToShortDateString()
                        + "\nCurrent Date: " + DateTimeCheat.Now.ToShortDateString();
        // With no stored gift, this pass only schedules one; nothing is granted.
        var scheduledGift = ReadCurrentGift();
        if (scheduledGift == null)
        {
            return ScheduleFutureGiftAndNotification();            
        }

        DateTime giftTargetDate = DateTime.Parse(scheduledGift["target_date"] as string);
        _debugString += "\nNext Scheduled Gift: " + DateTime.Parse(scheduledGift["target_date"] as string).ToShortDateString();
        // Example: target Friday, today Friday → due. Today Monday, target last Friday, last grant
        // the Friday before → missed and newer, so due. Either way, the gift is rescheduled
        // whether or not it is granted, so each target is used once.
        if (SameDate(DateTimeCheat.Now,  giftTargetDate) 
            || (MissedDate(giftTargetDate, DateTimeCheat.Now) && DateTime.Compare(giftTargetDate, LastFridayGranted) > 0))
        {
            if (GiftStillApplies(scheduledGift))
            {
                this.GrantFridayAward();
            }

            return this.ScheduleFutureGiftAndNotification();
        }
        else
        {
            // A gift not yet due is replaced if the player's class has changed or the gap rule no
            // longer holds.
            if (!GiftStillApplies(scheduledGift))
            {
                return this.ScheduleFutureGiftAndNotification();
            }
        }

        return false;
    }

    private bool GiftStillApplies(Dictionary<string, object> scheduledGift)
    {
        // The stored type name is parsed back and must match the player's current class.
        TypeOfUser typeInGift = (TypeOfUser)Enum.Parse(typeof(TypeOfUser), scheduledGift["type"].ToString());
        TypeOfUser currentType = FindOutTypeOfUser();

        // going back to non buyer
        if (currentType != typeInGift)
        {
            return false;
        }

        DateTime target = DateTime.Parse(scheduledGift["target_date"] as string);
        if (typeInGift == TypeOfUser.NonBuyer)
        {
            // Non-buyers qualify when the target is at least 14 days after their last daily
            // credits, e.g. day 1 → day 15 gives 14.0.
            if ((target - App.Player.last_daily_credits.ToLocalTime()).TotalDays >= 14)
            {
                return true;
            }
        }

        if (currentType == TypeOfUser.Buyer)
        {
            // Buyers qualify when the target is at least 7 days after their last purchase.
            if ((target - App.Player.last_purchase.ToLocalTime()).TotalDays >= 7)
            {
                return true;
            }
        }

        // whales change all the time, 
        if (currentType == TypeOfUser.Whale)
        {
            return true;
        }

        return false;
    }

    private bool MissedDate(DateTime targetDate, DateTime currentDate)
    {
        return DateTime.Compare(targetDate, currentDate) < 0;
    }

    private bool SameDate(DateTime dateOne, DateTime dateTwo)
    {
        // Compares calendar day only; time of day and DateTimeKind are ignored.
        return dateOne.Day == dateTwo.Day
               && dateOne.Month == dateTwo.Month
               && dateOne.Year == dateTwo.Year;
    }

    private Dictionary<string, object> ReadCurrentGift()
    {
        if (!PlayerPrefs.HasKey(futureGiftKey))
        {
            return null;
        }

        string rawGift = PlayerPrefs.GetString(futureGiftKey);
        // The as-cast gives null for JSON that is not an object, and FridayGiftLogic treats that
        // as no gift.
        return Json.Deserialize(rawGift) as Dictionary<string, object>;        
    }


    private bool ScheduleFutureGiftAndNotification()
    {
        // Removes the old notification and record first, so only one gift is ever pending.
        this.CleanupFutureGifts();

        Dictionary<string, object> upcomingGift = new Dictionary<string, object>();
        TypeOfUser typeGift = FindOutTypeOfUser();

        switch(typeGift)
        {
            case TypeOfUser.NonBuyer:
                upcomingGift.Add("target_date", this.GetNextDateWhenGiftWillApply(typeGift));
                upcomingGift.Add("amount", this.FiveDollarCredits);
                upcomingGift.Add("type", typeGift.ToString());
                break;

            case TypeOfUser.Whale:
                upcomingGift.Add("target_date", this.GetNextDateWhenGiftWillApply(typeGift));
                upcomingGift.Add("amount", this.FiveDollarCredits);
                upcomingGift.Add("type", typeGift.ToString());                
                break;

            case TypeOfUser.Buyer:                
                upcomingGift.Add("target_date", this.GetNextDateWhenGiftWillApply(typeGift));
                upcomingGift.Add("amount", this.FiveDollarCredits);                 
                upcomingGift.Add("type", typeGift.ToString());
                break;
        }

        // The notification uses the DateTime still in memory. FridayGiftLogic later reads the
        // stored value back with DateTime.Parse.
        this.PostNotification(
            (DateTime)upcomingGift["target_date"],
            NotificationInterval.WEEKLY,
            string.Empty,
            Localization.Localize("NM_DAILY_4"));

        PlayerPrefs.SetString(futureGiftKey, Json.Serialize(upcomingGift));
        PlayerPrefs.Save();
        return true;
    }

    /// <summary>
    /// Examples from a Wednesday: a non-buyer gets 9 days if that is 14 or more days after their
    /// last daily credits, otherwise 16. A buyer gets 2 days, or 9 if the last purchase was too
    /// recent (purchase 3 days ago → 3 + 2 &lt; 7 → 9). A whale gets 2.
    /// </summary>
    private DateTime GetNextDateWhenGiftWillApply(TypeOfUser userType)
    {
        DateTime returnValue;
        switch(userType)
        {
            case TypeOfUser.NonBuyer:
                DateTime now = DateTimeCheat.Now;
                returnValue = now.AddDays(this.DaysUntilNextFriday(7));
                TimeSpan result  = returnValue - App.Player.last_daily_credits;
                if (result.TotalDays >= 14)
                {
                    return returnValue;
                }

                return DateTimeCheat.Now.AddDays(this.DaysUntilNextFriday(14));

            case TypeOfUser.Buyer:
                int daysWithMinimum = this.DaysUntilNextFriday(0);
                TimeSpan timeSinceLastPurchase = DateTimeCheat.Now - App.Player.last_purchase.ToLocalTime();
                if (timeSinceLastPurchase.TotalDays + daysWithMinimum < 7)
                {
                    daysWithMinimum = this.DaysUntilNextFriday(7);
                }

                return DateTimeCheat.Now.AddDays(daysWithMinimum);

            case TypeOfUser.Whale:
                return DateTimeCheat.Now.AddDays(this.DaysUntilNextFriday());
        }

        return DateTimeCheat.Now.AddDays(this.DaysUntilNextFriday(7));
    }

    private bool IsFriday()
    {
        return DateTimeCheat.Now.DayOfWeek == DayOfWeek.Friday;
    }

    /// <summary>
    /// Counts up to the next Friday and never returns 0, so on a Friday the base is 7. minimumDays
    /// is added on top.
    /// </summary>
    private int DaysUntilNextFriday(int minimumDays = 0)
    {
        switch (DateTimeCheat.Now.DayOfWeek)
        {
            case DayOfWeek.Friday:
                return 7 + minimumDays;

            case DayOfWeek.Saturday:
                return 6 + minimumDays;

            case DayOfWeek.Sunday:
                return 5 + minimumDays;

            case DayOfWeek.Monday:
                return 4 + minimumDays;

            case DayOfWeek.Tuesday:
                return 3 + minimumDays;

            case DayOfWeek.Wednesday:
                return 2 + minimumDays;

            case DayOfWeek.Thursday:
                return 1 + minimumDays;

            default:
                return 7;
        }
    }

    private void CleanupFutureGifts()
    {
        // Kills pending notifications of the HAPPY_HOUR type, which is the type PostNotification
        // uses.
        LocalNotificationsPlugin.KillNotification(NotificationType.HAPPY_HOUR);
        PlayerPrefs.DeleteKey(futureGiftKey);
        PlayerPrefs.Save();
    }

    private TypeOfUser FindOutTypeOfUser()
    {
        // Any purchase total of zero or less means non-buyer, and this is checked before the whale
        // test.
        if (App.Player.TotalPurchase <= 0f)
        {
            return TypeOfUser.NonBuyer;
        }

        if (VipRecognitionManager.PlayerIsWhale)
        {
            return TypeOfUser.Whale;
        }

        return TypeOfUser.Buyer;
    }
    #endregion
}
