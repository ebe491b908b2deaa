/*
 * Shows the VIP locked-machine timed-sale window. Refresh fills the machine sprite, description,
 * bonus credits, price and title from the current sale. RefreshTimer then updates the countdown,
 * or closes the window once the sale is no longer valid. The purchase button sends its clicks to
 * SaleWindowManager.
 */
using UnityEngine;

public class VipUnlockMachineWindow : SaleWindow
{
    public const string PurchasePricePointEvent = "OnPurchasePointClicked";

    [SerializeField] UILabel creditsAmountLabel;
    [SerializeField] UILabel saleTitleLabel;
    [SerializeField] UILabel priceLabel;
    [SerializeField] UISprite machineSprite;
    [SerializeField] GameObject purchaseButtonTwo;
    [SerializeField] GameObject badgeCountdownGroup;
    [SerializeField] GameObject extraCreditsGroup;

    protected override void Refresh()
    {
        if (currentSale == null || !currentSale.IsTimedSale) //Not supposed to happen!
        {
            return;
        }

        // extraInfo holds the machine id, used both as the sprite name and as the level key for
        // the display name.
        machineSprite.spriteName = currentSale.extraInfo;

        if (saleDescriptionLabel)
        {
            //This is a timed sale. It is by design that all texts are localized right now
            string saleDescriptionRaw = VipUnlockMachineWindow.GetDescriptionForLimitedTimeOffer(currentSale.saleType);
            string pricepointPackage = SalesHandler.GetNearestSalePackage(currentSale).LocalPrice;
            string machinename = LevelManager.Instance.GetLevelDefinition(currentSale.extraInfo).displayName;    
            // {0} receives the local price of the nearest sale package, and {1} the machine's
            // display name.
            saleDescriptionLabel.text = string.Format(saleDescriptionRaw, pricepointPackage, machinename);
        }

        if (creditsAmountLabel)
        {
            // The "##,###" format shows 1430 as "1,430" and leaves the label empty for zero.
            creditsAmountLabel.text = TimedSalesHandler.Instance.GetCreditsFromPricePointPackage(currentSale).ToString("##,###");
        }

        if (priceLabel) 
        {
            priceLabel.text = Localization.Localize("for_lower") + " " + SalesHandler.GetNearestSalePackage(currentSale).LocalPrice;
        }

        if (saleTitleLabel)
        {
            // The title is shown only for Jackpot sales and hidden for every other type.
            if (currentSale.saleType == SaleType.TimedSale1_Jackpot) { saleTitleLabel.text = Localization.Localize("unlock_the_upper"); NGUITools.SetActive(saleTitleLabel.gameObject, true); }

            else { NGUITools.SetActive(saleTitleLabel.gameObject, false); }
        }

        RefreshTimer();
    }

    protected override void RefreshTimer()
    {
        if (currentSale == null)
        {
            return;
        }

        if (!currentSale.Valid)
        {
            // An invalid sale hides the window and reports the expiry to SaleWindowManager.
            NGUITools.SetActive(gameObject, false);
            SaleWindowManager.Instance.SaleExpired();
            return;
        }

        if (countDownLabel)
        {
            // Worked example: 1 day 2 h 5 min 9 s is shown as "26:05:09".
            System.TimeSpan timeSpan = currentSale.RemainingTime;
            if (timeSpan.TotalSeconds > 0)
            {
                // Total hours, so time of a day or more is counted in the hours part.
                countDownLabel.text = string.Format("{0}:{1}:{2}", ((int)timeSpan.TotalHours).ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
            }
            else
            {
                countDownLabel.text = Localization.Localize("Expired");
            }
        }
    }

    protected override void RegisterListeners()
    {
        // The flag stops repeated calls from attaching the click handler more than once.
        if (registered)
        {
            return;
        }

        this.AddEventListener(PurchasePricePointEvent, purchaseButtonTwo, OnPurchasePointSale);

        registered = true;
    }



    protected void OnPurchasePointSale(IEventObject clickedObject)
    {
        SaleWindowManager.Instance.Purchase();
    }

    public static string GetDescriptionForLimitedTimeOffer(SaleType saleType)
    {
        switch (saleType)
        {
            // Only the VIP locked-machine type has a description; every other type gets the
            // not-implemented text.
            case SaleType.TimedSaleSS_VipLockedMachine: return Localization.Localize("time_sale_vip_machine", "Make this {0} purchase & unlock\n[FFFFFF]{1}[-] forever.");
        }

        return Localization.Localize("not_implemented_lower");
    }
}
