/*
 * Keeps the player's limited-time perks (timed sales) as a sorted list of TimedSale entries and a
 * per-type grant counter, both saved to PlayerPrefs as JSON. Purchases come in through
 * ProcessPurchase, which may add bonus credits and then grants or extends a perk through
 * GrantSale. GiveFreePerk and UnlockAllPerks add perks without a purchase. Most changing paths
 * re-sort the list, write it with SaveTimedSales, flush PlayerPrefs and post the LTOPurchased
 * notification. Queries load state lazily when the list is null, and pausing or quitting schedules
 * a local reminder for the first active perk.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.plugins;
using UnityEngine;


public class TimedSalesHandler : DefaultHandler<TimedSalesHandler>
{
    public const int FEATURED_PERK_LOCK = 6;
    public const string LTOPurchased = "LTOPurchased";
    private static string timedSalesKey = "saved_time_sales";
    private static string timedSalesCounterKey = "saved_time_counter";
    /// <summary>
    /// Sorted by TimedSale's own ordering after each load and grant. Several queries read it from
    /// back to front.
    /// </summary>
    private List<TimedSale> activeTimedSales;
    /// <summary>
    /// Counts grants per sale type, keyed by the enum name string. It is saved separately, so it
    /// outlasts the perks themselves.
    /// </summary>
    private Dictionary<string, int> counterTimedSales;

    public bool isTournamentSaleActived { get; set; }
    /// <summary>
    /// The bonus fraction: a purchase that matches a timed or tournament price point earns 30% more
    /// credits.
    /// </summary>
    public readonly static decimal extraCredits = .3m;

    public float tournamentPricePoint { get; set; }


    /// <summary>
    /// The tournament bonus is checked first and clears itself, so it applies to one purchase only.
    /// wasSaleGiven then stops the timed-sale bonus below from paying a second 30% on the same
    /// purchase.
    /// </summary>
    public void ProcessPurchase(ref PurchaseModel currentPurchase, ref NativePurchase nativePurchase)
    {
        bool wasSaleGiven = false;
        if (isTournamentSaleActived && tournamentPricePoint > 0 && currentPurchase.PurchaseType == PurchaseModel.PurchaseTypes.ProductId && currentPurchase.SalePrice == tournamentPricePoint)
        {
            // Math.Round on a decimal rounds halves to even. 1000 credits give 300, 1005 give 302
            // (from 301.5), and 1015 give 304 (from 304.5).
            decimal creditsGiven = Math.Round(currentPurchase.Credits * extraCredits);
            App.Player.AddCredits(creditsGiven);
            currentPurchase.AddReward(PackagesManager.CREDITS, creditsGiven);

            tournamentPricePoint = 0;
            isTournamentSaleActived = false;
            wasSaleGiven = true;
        }

        // Without a timed intent sale, nothing beyond the tournament bonus happens.
        Sale intented = SalesHandler.Instance.PurchaseIntentSale;
        if (intented == null || !intented.IsTimedSale)
        {
            return;
        }

        if (intented.pricePoint > currentPurchase.SalePrice)
        {
            //we should only take timed sales into account that have a price pointless or equal our current purchase sale price
            return;
        }

        // A purchase above the sale's price point still gets the perk granted below, but the bonus
        // credits come only when the price matches exactly.
        if (currentPurchase.PurchaseType == PurchaseModel.PurchaseTypes.ProductId && currentPurchase.SalePrice == intented.pricePoint && !wasSaleGiven)
        {
            decimal creditsGiven = Math.Round(currentPurchase.Credits * extraCredits);
            App.Player.AddCredits(creditsGiven);
            currentPurchase.AddReward(PackagesManager.CREDITS, creditsGiven);
        }


        // The new or extended perk records the price actually paid, and its type name is stamped
        // on the purchase.
        TimedSale newLTO = GrantSale(intented.saleType, TimedSalesHandler.ChooseDurationForSaleType(intented.saleType));
        newLTO.pricePoint = currentPurchase.SalePrice;
        currentPurchase.LTOModifier = newLTO.saleType.ToString();

        // For this type, extraInfo holds the machine id. It is copied onto the purchase and added
        // to the player's unlocked machines, instead of opening the perks window.
        if (intented.saleType == SaleType.TimedSaleSS_VipLockedMachine)
        {
            currentPurchase.ExtraInfo = intented.extraInfo;
            App.Player.Properties.VipUnlockedMachines.Add(intented.extraInfo);
        }
        else
        {
            ConnectionlessPopupManager.EnableWindow<LimitedTimePerksWindow>();
        } 
    }

    public void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
    {
        // Only purchases flagged to process a sale qualify. The same intent and price-point checks
        // as in ProcessPurchase apply, and a match adds an instruction to show the sale after the
        // store.
        if(!failedPurchase.ContainsInstruction(PurchaseCommands.Process_Sale))
        {
            return;
        }

        Sale intented = SalesHandler.Instance.PurchaseIntentSale;

        if (intented == null || !intented.IsTimedSale)
        {
            return;
        }

        if (intented.pricePoint > failedPurchase.SalePrice)
        {
            //we should only take timed sales into account that have a price pointless or equal our current purchase sale price
            return;
        }

        failedPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
    }
    /// <summary>
    /// Grants a timed sale to the user, extending an active one of the same type if there is one.
    /// </summary>
    /// <param name="type">Type of sale to grant to user</param>
    /// <param name="minutesToGrant">Number of minutes that sale should be enabled for.</param>
    /// <param name="salePrice">Price point of a newly created sale, when greater than zero.</param>
    public TimedSale GrantSale(SaleType type, int minutesToGrant = 0, float salePrice = 0)
    {
        // Purging first means only live entries can be matched for extension.
        purgeExpired();

        List<TimedSale> matchingType = new List<TimedSale>();

        //Check if the timed sales are already in our list of active LTO: if they are, then we extend their duration instead.
        for (int i = 0; i < activeTimedSales.Count; ++i)
        {
            if (activeTimedSales[i].saleType == type)
            {
                matchingType.Add(activeTimedSales[i]);
            }
        }


        // Only the first non-VIP entry of the type is extended. When only VIP perks of the type
        // exist, a new non-VIP entry is added beside them.
        TimedSale toExtend = null;
        for (int i = 0; i < matchingType.Count; ++i)
        {
            if (!matchingType[i].isVipPerk && matchingType[i].LimitedTimeActive())
            {
                toExtend = matchingType[i];
                break;
            }
        }

        if (toExtend != null)
        {
            // Zero means the type's default duration is used. For example, a Tournament sale that
            // already has 240 minutes becomes 480.
            if (minutesToGrant == 0)
            {
                toExtend.durationInMinutes += ChooseDurationForSaleType(type);
            }
            else
            {
                toExtend.durationInMinutes += minutesToGrant;
            }
        }
        else
        {
            TimedSale newActiveSale = new TimedSale(type);
            if (minutesToGrant == 0)
            {
                newActiveSale.durationInMinutes = ChooseDurationForSaleType(type);
            }
            else
            {
                newActiveSale.durationInMinutes = minutesToGrant;
            }

            // salePrice applies only to a newly created entry; an extended entry keeps its price.
            if (salePrice > 0)
            {
                newActiveSale.pricePoint = salePrice;
            }

            activeTimedSales.Add(newActiveSale);
            toExtend = newActiveSale;
        }

        // Re-sorting is needed because an extension or a new entry can change the order.
        activeTimedSales.Sort();

        string stringType = type.ToString();
        // The counter grows on every grant, extensions included.
        if (counterTimedSales.ContainsKey(stringType))
        {
            counterTimedSales[stringType]++;
        }
        else
        {
            counterTimedSales[stringType] = 1;
        }

        SaveTimedSales();
        // SaveTimedSales only sets the keys; this call flushes them to storage.
        PlayerPrefs.Save();
        BroadcastLTOPurchased();

        // SalesHandler is reset three seconds after the grant, while the entry is returned at
        // once.
        StartCoroutine(DelayedCreateNew());

        return toExtend;
    }

    IEnumerator DelayedCreateNew()
    {
        yield return new WaitForSeconds(3f);
        SalesHandler.Instance.Reset();
    }

    public void GiveFreePerk(SaleType type, int minutes, bool isVipPerk = false)
    {
        // For a non-VIP type that is already active, minutes become whole hours by integer
        // division. So 90 minutes adds 60, and 30 minutes adds nothing.
        if (!isVipPerk && IsTimedSaleActive(type) )
        {
            ExtendLTO(minutes/60, type);
        }
        else
        {
            // A VIP perk always becomes a new entry, even when one of the same type exists, and
            // its price comes from SalesHandler. The grant counter is not touched on this path.
            TimedSale newActiveSale = new TimedSale();
            newActiveSale.saleType = type;
            newActiveSale.startDate = DateTime.UtcNow;
            newActiveSale.pricePoint = SalesHandler.ChoosePriceForTimedSale();
            newActiveSale.durationInMinutes = minutes;
            newActiveSale.isVipPerk = isVipPerk;
            activeTimedSales.Add(newActiveSale);
        }
        activeTimedSales.Sort();

        SaveTimedSales();
        PlayerPrefs.Save();
        BroadcastLTOPurchased();
    }

    public void UnlockAllPerks(float salePricePoint = 99.99f)
    {
        // Each game time-sale type gets a fresh 60-minute entry at the given price. It replaces
        // every non-VIP entry of that type instead of extending it.
        int[] gameTimeSales = SalesHandler.GameTimeSales;
        for (int i = 0; i < gameTimeSales.Length; i++)
        {
            TimedSale newActiveSale = new TimedSale();
            newActiveSale.saleType = (SaleType)gameTimeSales[i];
            newActiveSale.startDate = DateTime.UtcNow;
            newActiveSale.pricePoint = salePricePoint;
            newActiveSale.durationInMinutes = 60;

            bool result = false;

            for (int j = 0; j < activeTimedSales.Count; j++)
            {
                if (activeTimedSales[j].saleType == newActiveSale.saleType && !activeTimedSales[j].isVipPerk)
                {
                    result = true;

                    if (activeTimedSales[j].LimitedTimeActive())
                    {
                        // startDate is reset to now, so the remaining time plus 63 minutes runs
                        // from now: 20 minutes left becomes 83.
                        newActiveSale.durationInMinutes = activeTimedSales[j].GetRemainingTimeInMinutes() + 63; //Grab a few *sales* seconds just in case AND ROUND IT UP.
                    }

                    activeTimedSales[j] = newActiveSale;
                }
            }

            // Types that have no non-VIP entry are appended. The grant counter is not changed
            // here.
            if (!result) { activeTimedSales.Add(newActiveSale); }
        }


        activeTimedSales.Sort();

        SaveTimedSales();
        PlayerPrefs.Save();
        BroadcastLTOPurchased();
    }

    public float GetPricePointForLTO(SaleType saleType)
    {
        // Returns the price of the first entry of the type in sorted order, whether or not it is
        // active or VIP. 1.99 is returned when the type is absent.
        foreach (TimedSale sale in activeTimedSales)
        {
            if (sale.saleType == saleType)
            {
                return sale.pricePoint;
            }
        }

        return 1.99f;
    }

    public TimedSale[] GetTimedSalesByType(SaleType saleType)
    {
        if (activeTimedSales == null)
        {
            LoadPresentState();
        }

        List<TimedSale> timedSales = new List<TimedSale>();

        // Walking backwards returns the matches in the reverse of the stored sort order.
        for (int i = activeTimedSales.Count - 1; i >= 0; --i)
        {
            if (activeTimedSales[i].saleType == saleType)
            {
                timedSales.Add(activeTimedSales[i]);
            }
        }

        return timedSales.ToArray();
    }

    public SaleType[] GetAllNonActiveAvailableSales(int[] allowedTimeSales)
    {
        List<SaleType> availableSales = new List<SaleType>();

        for (int i = 0; i < allowedTimeSales.Length; i++)
        {
            bool result = false;

            // Any non-VIP entry of the type in the list marks the type as taken, whether or not it
            // is still active. VIP entries never block a type.
            for (int j = 0; j < activeTimedSales.Count; j++)
            {
                if (allowedTimeSales[i] == (int)activeTimedSales[j].saleType && !activeTimedSales[j].isVipPerk)
                {
                    result = true;
                }
            }

            if (!result)
            {
                availableSales.Add((SaleType)allowedTimeSales[i]);
            }
        }

        return availableSales.ToArray();
    }

    public List<SaleType> GetAllPossibleTimedSales()
    {
        List<SaleType> Sales = new List<SaleType>();

        int[] gameTimeSales = SalesHandler.GameTimeSales;
        for (int i = 0; i < gameTimeSales.Length; i++)
        {
            Sales.Add((SaleType)gameTimeSales[i]);
        }

        return Sales;
    }
    public List<TimedSale> GetAllActiveTimedSalesForCurrentMode()
    {
        List<TimedSale> availableSales = new List<TimedSale>();

        TimedSale[] nonFilteredSales = GetAllActiveTimedSales();
        for (int i = 0; i < nonFilteredSales.Length; i++)
        {
            // VIP perks are included only while high-roller mode is on; non-VIP perks are always
            // included.
            if (nonFilteredSales[i].isVipPerk && HighRollerManager.isEnabled)
            {
                availableSales.Add(nonFilteredSales[i]);
            }
            else if (!nonFilteredSales[i].isVipPerk)
            {
                availableSales.Add(nonFilteredSales[i]);
            }
        }

        return availableSales;
    }


    public TimedSale[] GetAllActiveTimedSales()
    {
        // The list is purged in place, so the returned copy holds only entries that are still
        // active.
        purgeExpired();

        return activeTimedSales.ToArray();
    }

    public int[] GetActiveTimedSalesIdOrderByRemainTime()
    {
        if (activeTimedSales == null)
        {
            LoadPresentState();
        }

        List<int> timedSales = new List<int>();

        // This is the same reverse walk as GetTimedSalesByType. It keeps only active entries and
        // returns their enum values as ints.
        for (int i = activeTimedSales.Count - 1; i >= 0; --i)
        {
            if (activeTimedSales[i].LimitedTimeActive())
            {
                timedSales.Add((int)activeTimedSales[i].saleType);
            }
        }

        int[] returnIds = new int[timedSales.Count];
        timedSales.CopyTo(returnIds);
        return returnIds;
    }

    public TimedSale[] GetActiveTimedSalesOrderByRemainTime(bool includeVipPerk = true)
    {
        if (activeTimedSales == null)
        {
            LoadPresentState();
        }

        List<TimedSale> timedSales = new List<TimedSale>();

        for (int i = activeTimedSales.Count - 1; i >= 0; --i)
        {
            if (activeTimedSales[i].LimitedTimeActive())
            {
                if (includeVipPerk || !activeTimedSales[i].isVipPerk)
                {
                    timedSales.Add(activeTimedSales[i]);
                }
            }
        }

        return timedSales.ToArray();
    }

    public decimal GetCreditsFromPricePointPackage(Sale sale)
    {
        decimal packageCredits = PackagesManager.GetCreditsAmountByIndex(PackagesManager.CREDITS, sale.packageIndex);
        // Worked example: if GetPurchasePercentByLevel returns 0.1, a 1000-credit package gives
        // 1100, and the 30% extra makes 1430.
        decimal totalCreditsWithBonusAttachments = packageCredits + (packageCredits * (decimal)VipHandler.Instance.GetPurchasePercentByLevel());
        return totalCreditsWithBonusAttachments + (totalCreditsWithBonusAttachments * extraCredits);
    }

    public TimedSale GetFirstActiveLTO(bool includeVipPerk = true)
    {
        if (activeTimedSales == null)
        {
            LoadPresentState();
        }

        // The sorted order decides which perk counts as first. With includeVipPerk false, VIP
        // perks are skipped.
        foreach (TimedSale timedSale in activeTimedSales)
        {
            if (timedSale.LimitedTimeActive())
            {
                if (includeVipPerk || !timedSale.isVipPerk)
                {
                    return timedSale;
                }
            }
        }

        return null;
    }

    public Dictionary<string, object> GetAllPerkActiveStates()
    {
        Dictionary<string, object> activeStates = new Dictionary<string, object>();

        string keyUnformatted = string.Empty;

        foreach (SaleType sale in GetAllPossibleTimedSales())
        {
            // The pattern removes every digit except 2 and every lowercase letter except x, and
            // keeps capitals and underscores. So TimedSale8_2xXP becomes TS_2xXP and
            // TimedSale3_DoubleUp becomes TS_DU. Dictionary.Add throws if two names reduce to the
            // same key.
            keyUnformatted = System.Text.RegularExpressions.Regex.Replace(sale.ToString(), "[0-1]|[3-9]|[a-w]|[y-z]*", string.Empty);
            activeStates.Add(keyUnformatted, IsTimedSaleActive(sale));
        }

        return activeStates;
    }

    public TimeSpan GetRemainingTimeForLTO(TimedSale targetActivesale)
    {
        // An entry that isn't found yields a zero TimeSpan instead of an error.
        foreach (TimedSale sale in activeTimedSales)
        {
            if (sale == targetActivesale)
            {
                return sale.GetRemainingActiveTime();
            }
        }

        return new TimeSpan();
    }

    public TimeSpan GetRemainingTimeForLTO(SaleType targetActivesale)
    {
        // Matches the first entry of the type in sorted order, VIP perks included.
        foreach (TimedSale sale in activeTimedSales)
        {
            if (sale.saleType == targetActivesale)
            {
                return sale.GetRemainingActiveTime();
            }
        }

        return new TimeSpan();
    }

    public void ExtendLTO(int hours, SaleType saleType, float pricePoint = 0)
    {
        // Only the first entry of the type grows, by hours times 60, and a price above zero
        // replaces its price point. The keys are set but not flushed, and no notification is
        // posted.
        foreach (TimedSale sale in activeTimedSales)
        {
            if (sale.saleType == saleType)
            {
                sale.durationInMinutes += (hours * 60);
                if (pricePoint > 0)
                {
                    sale.pricePoint = pricePoint;
                }
                break;
            }
        }
        SaveTimedSales();
    }


    public bool IsAnyTimedSaleActive()
    {
        if (activeTimedSales == null)
        {
            LoadPresentState();
        }

        foreach (TimedSale timedSale in activeTimedSales)
        {
            if (timedSale.LimitedTimeActive())
            {
                return true;
            }
        }

        return false;
    }

    public int GetTimeSalesPurchasedCount(string type)
    {
        if (counterTimedSales.ContainsKey(type))
        {
            return counterTimedSales[type];
        }
        return 0;
    }

    void BroadcastLTOPurchased()
    {
        // Listeners of LTOPurchased and the machine button states are refreshed after every change
        // that calls this.
        NotificationCenter.DefaultCenter.PostNotification(this, LTOPurchased);
        if (MachineStateManager_03.Instance != null)
        {
            MachineStateManager_03.Instance.OnCheckMachineButtonStates();
        }
    }

    public bool IsFeatureEnabled
    {
        get
        {
            // Perks are offered only from player level 2 upward.
            return App.Player.level > 1;
        }
    }

    public bool IsTimedSaleActive(SaleType leType)
    {
        if (activeTimedSales == null)
        {
            LoadPresentState();
        }

        bool result = false;

        // Every matching active entry is checked; a VIP one counts only in high-roller mode.
        foreach (TimedSale timedSale in activeTimedSales)
        {
            if (timedSale.saleType == leType && timedSale.LimitedTimeActive())
            {
                if (timedSale.isVipPerk && HighRollerManager.isEnabled)
                {
                    result = true;
                }
                else if (!timedSale.isVipPerk)
                {
                    result = true;
                }
            }
        }

        return result;
    }

    public bool IsTimedSaleActive(TimedSale timedSale)
    {
        if (timedSale.LimitedTimeActive())
        {
            if (timedSale.isVipPerk)
            {
                // For VIP perks, this overload asks FD.Execute instead of reading
                // HighRollerManager.isEnabled.
                return FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false);
            }
            else
            {
                return true;
            }
        }

        return false;
    }


    protected override void AwakeLogic()
    {
        base.AwakeLogic();

        LoadPresentState();

        // Tournament sale state is not saved, so it starts cleared on each launch.
        isTournamentSaleActived = false;
        tournamentPricePoint = 0f;
    }

    private void LoadPresentState()
    {
        // Expired entries are dropped during decoding, and the sort gives the queries their
        // expected order.
        activeTimedSales = DecodeSavedActiveTimedSales();
        counterTimedSales = DecodeSavedCounterTimedSales();

        activeTimedSales.Sort();
    }


    private List<TimedSale> DecodeSavedActiveTimedSales()
    {
        List<TimedSale> sales = new List<TimedSale>();

        // If there is no saved key, the result is an empty list.
        if (!PlayerPrefs.HasKey(timedSalesKey))
        {
            return sales;
        }

        string raw = PlayerPrefs.GetString(timedSalesKey, "[]");
        List<object> rawTimedSales = Json.Deserialize(raw) as List<object>;
        foreach (object rawSale in rawTimedSales)
        {
            TimedSale sale = new TimedSale();
            // Each element is itself a JSON string, so it is deserialized a second time before
            // TimedSale.Decode reads it.
            sale.Decode(Json.Deserialize(rawSale as string) as Dictionary<string, object>);
            if (sale.LimitedTimeActive())
            {
                sales.Add(sale);
            }
        }
        return sales;
    }

    private Dictionary<string, int> DecodeSavedCounterTimedSales()
    {
        Dictionary<string, int> counterSales = new Dictionary<string, int>();

        if (!PlayerPrefs.HasKey(timedSalesCounterKey))
        {
            return counterSales;
        }

        string raw = PlayerPrefs.GetString(timedSalesCounterKey, "{}");
        Dictionary<string, object> timedSalesCounter = Json.Deserialize(raw) as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> rawCounterSales in timedSalesCounter)
        {
            // Convert.ToInt32 accepts whichever numeric type the JSON parser produced for the
            // count.
            counterSales.Add(rawCounterSales.Key, Convert.ToInt32(rawCounterSales.Value));
        }
        return counterSales;
    }

    public static int ChooseDurationForSaleType(SaleType saleType)
    {
        // With difficulty fixed at 1, the results are 240 minutes for Tournament, 120 for the
        // jackpot-chance and tournament-winning types, 60 for the other listed types, and 0 for
        // any other type.
        int difficulty = 1;

        switch (saleType)
        {
            case SaleType.TimedSale2_Tournament:
                return 240 / difficulty;
            case SaleType.TimedSale1_Jackpot:
            case SaleType.TimedSale3_DoubleUp:
            case SaleType.TimedSale4_Respin:
            case SaleType.TimedSale5_UnlockMachines:
            case SaleType.TimedSale6_VipFastTrack:
            case SaleType.TimedSale8_2xXP:
            case SaleType.TimedSale9_2xQueensFavorWinning:
                return 60 / difficulty;
            case SaleType.TimedSale7_2xChanceToWinJackpot:
            case SaleType.TimedSale10_2xTournamentWinning:
                return 120 / difficulty;
        }

        return 0;
    }

    private void SaveTimedSales()
    {
        List<string> timedSalesToSave = new List<string>();
        // Only active entries are written, each encoded to its own string. Callers must call
        // PlayerPrefs.Save to flush.
        foreach (TimedSale timedSale in activeTimedSales)
        {
            if (timedSale.LimitedTimeActive())
            {
                timedSalesToSave.Add(timedSale.Encode());
            }
        }

        PlayerPrefs.SetString(timedSalesKey, Json.Serialize(timedSalesToSave));
        PlayerPrefs.SetString(timedSalesCounterKey, Json.Serialize(counterTimedSales));
    }

    public void OnApplicationQuit()
    {
        ScheduleReminderNotification();
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        // The reminder is scheduled only when going into the background, not on resume.
        if (pauseStatus)
        {
            ScheduleReminderNotification();
        }
    }

    private void ScheduleReminderNotification()
    {
        // No reminder is posted while a purchase is in progress.
        if (InAppPurchasesManager.inPurchaseIntent)
        {
            return;
        }

        bool isVIP = HighRollerManager.isEnabled;
        TimedSale firstActiveLTO = GetFirstActiveLTO(isVIP);

        if (firstActiveLTO != null)
        {
            // Five seconds are taken off and the minutes are floored at 1. For example, 12 min 40
            // s remaining gives about 12.58, shown as "13", and 20 s remaining shows "1".
            TimeSpan resultTime = firstActiveLTO.GetRemainingActiveTime().Subtract(TimeSpan.FromSeconds(5));
            string timeRemainingMinutes = (Math.Max(resultTime.TotalMinutes, 1)).ToString("##,##0");
            // The fallback text uses only {0}; the extra "perk" argument is available to localized
            // strings as {1}.
            string notificationString = string.Format(Localization.Localize("LN_PERK_REMINDER", "You still have {0} mins left to use your perk!"), timeRemainingMinutes, "perk");
            // The notification fires five seconds from now, and its extra data carries the perks
            // window name and notification type "19".
            DateTime when = DateTime.UtcNow.AddSeconds(5);
            Dictionary<string, object> extra = new Dictionary<string, object>();
            extra.Add("monolith", "LimitedTimePerksWindow");
            extra.Add("notification_type", "19");
            LocalNotificationsPlugin.PostNotification(NotificationType.GENERAL, when, notificationString, extra);
        }
    }


    public void QAHACK_resetVIPLTO()
    {
        // The i-- after RemoveAt rechecks the index that the next entry slid into.
        for (int i = 0; i < activeTimedSales.Count; i++)
        {
            if (activeTimedSales[i].isVipPerk)
            {
                activeTimedSales.RemoveAt(i);
                i--;
            }
        }
        SaveTimedSales();
        PlayerPrefs.Save();
    }
    public void QAHACK_resetNORMALLTO()
    {
        for (int i = 0; i < activeTimedSales.Count; i++)
        {
            if (!activeTimedSales[i].isVipPerk)
            {
                activeTimedSales.RemoveAt(i);
                i--;
            }
        }
        SaveTimedSales();
        PlayerPrefs.Save();
    }
    public void QAHACK_resetAllLTO()
    {
        // Only the perk list is cleared; the grant counters are kept.
        activeTimedSales = new List<TimedSale>();
        SaveTimedSales();
        PlayerPrefs.Save();
    }
    public void purgeExpired()
    {
        // Walking backwards keeps RemoveAt from shifting entries not yet visited. The list must
        // already be loaded, because there is no null check.
        for (int i = activeTimedSales.Count - 1; i >= 0; --i)
        {
            if (!activeTimedSales[i].LimitedTimeActive())
            {
                activeTimedSales.RemoveAt(i);
            }
        }
    }
}
