/*
 * Drives the pyramid bonus dialog, which has three popups: the main offer, a leave confirmation
 * and a collect screen. Init fills the offer, the reward text and the percentage labels from
 * ChainBonusHandler.Instance, VipHandler and SalesHandler, then opens the main popup; OnEnable
 * refreshes only the price-based labels. Buttons registered in Awake move between popups through
 * ShowPopUp or hand purchase and collection to the handler. OnCollectPyramidBonus closes the
 * window after player stats return. The reward texts count toward level 3 for the currency bonus
 * and level 5 for all perks.
 */
using System;
using UnityEngine;


public class PyramidBonusWindow : MonoBehaviour
{

    [SerializeField]
    private GameObject pyramidBonusPopup;
    [SerializeField]
    private GameObject pyramidBonusConfirmPopUp;
    [SerializeField]
    private GameObject pyramidBonusCollectPopUp;

    [Header("Pyramid Bonus Popup")]
    [SerializeField]
    private UILabel AmountCreditsToPurchaseLabel;
    [SerializeField]
    private UILabel extraCreditsCollectLabel;
    [SerializeField]
    private UILabel includeVipLabel;
    [SerializeField]
    private UILabel morePerksLabel;
    [SerializeField]
    private UILabel purchaseForPriceLabel;
    [SerializeField]
    private UILabel[] unlockWithThreePurchasesLabels;
    [SerializeField]
    private UILabel[] unlockWithFivePurchasesLabels;
    [SerializeField]
    private UILabel[] percentLabels_plusOnPurchases;
    [SerializeField]
    private UILabel percentLabel_plusFreeCurrency;
    [SerializeField]
    private UILabel[] percentLabels_collectPurchases;
    [SerializeField]
    private UILabel percentLabel_collectDescription;
    [Header("Pyramid bonus Confirmation")]
    [SerializeField]
    private UILabel rewardDescriptionLabel;
    [Header("Pyramid Bonus Collect")]
    [SerializeField]
    private UILabel collectExtraCreditsLabel;

    [SerializeField]
    private GameObject purchasePackageButton;

    [SerializeField]
    private GameObject leavePyramidButton;

    [SerializeField]
    private GameObject unlockAllPerksButton;

    [SerializeField]
    private GameObject backToThePyramidButton;

    [SerializeField]
    private GameObject confirmEndButton;

    /// <summary>
    /// Filled on the first ShowPopUp call; only the requested popup stays active.
    /// </summary>
    private GameObject[] pyramidBonusPopUps;

    /// <summary>
    /// Level captured by Init and reused by OnConfirmFinish, so that handler acts on the level that
    /// was displayed rather than one read at click time.
    /// </summary>
    private int currentChainLevel;

    public void Init()
    {
        // Unless the pyramid bonus type is active, this returns without touching the labels or
        // showing a popup.
        if (ChainBonusHandler.Instance.ChainBonusEnabled != ChainBonusHandler.ChainBonusType.PyramidBonus)
        {
            return;
        }
        currentChainLevel = ChainBonusHandler.Instance.CurrentChainLevel;

        // "##,##0" makes a zero amount show as 0.
        AmountCreditsToPurchaseLabel.text = ChainBonusHandler.Instance.AmountOfCreditsToPurchase.ToString("##,##0");
        decimal freeCurrency = ChainBonusHandler.Instance.ExtraCredits;
        // With no extra credits yet, the offer previews 30% of purchased credits: 10,000 purchased
        // shows 3,000.
        if (freeCurrency == 0)
        {
            freeCurrency = ChainBonusHandler.Instance.TotalPurchasedCredits*.3m;
        }
        extraCreditsCollectLabel.text = freeCurrency.ToString("##,##0");
        // The collect popup shows the actual ExtraCredits, not the preview.
        collectExtraCreditsLabel.text = ChainBonusHandler.Instance.ExtraCredits.ToString("##,##0");

        // Rounded to one decimal and then scaled: 0.34 becomes 0.3 and shows as 30.
        int vipPurchasePercent = (int)(Math.Round(VipHandler.Instance.GetPurchasePercentByLevel(-1), 1) *100);
        includeVipLabel.text = string.Format(Localization.Localize("includes_vip_bonus_pyramid", "Inlcudes VIP Bonus (+{0}%)", false), vipPurchasePercent);
        // Four sales are subtracted from the count: seven sales give "... and 3 more!", and fewer
        // than four give a negative number.
        morePerksLabel.text = string.Format(Localization.Localize("and_n_more", "... and {0} more!", false), SalesHandler.GameTimeSales.Length-4);
                                            
        // Levels 0 and 1 use the plural currency text (3 or 2 purchases left) and level 2 the
        // singular one. Level 3 uses the perks text with 2 purchases left, and level 4 and above
        // the singular perks text.
        if (currentChainLevel < 3)
        {
            if (currentChainLevel == 2)
            {
                // Price formatted with two decimals and thousands separators, so 1234.5 shows as
                // 1,234.50.
                rewardDescriptionLabel.text = string.Format(Localization.Localize("confirm_pyramid_currency_singular", "You are only a ${0} purchase away from unlocking +{1}% FREE #currency on all your pyramid purchases (including ones already made).", false), 
                                            ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00")
                                            , (ChainBonusHandler.getPyramidBonusOfLevel(3)*100).ToString("0"));
                    
            }
            else
            {
                rewardDescriptionLabel.text = string.Format(Localization.Localize("confirm_pyramid_currency", "You are only {0} ${1} purchases away from unlocking +{2}% FREE #currency on all your pyramid purchases (including ones already made).", false), 
                                            3 - currentChainLevel, 
                                            ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00")
                                            , (ChainBonusHandler.getPyramidBonusOfLevel(3)*100).ToString("0"));
            }

        }
        else if (currentChainLevel < 4)
        {
            // 5 - currentChainLevel is always 2 here, since this branch runs only at level 3.
            rewardDescriptionLabel.text = string.Format(Localization.Localize("confirm_pyramid_perks", "You are only {0} ${1} purchases away from unlocking ALL PERKS for 1 hour.", false), 
                5 - currentChainLevel, ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));
        }
        else
        {
            rewardDescriptionLabel.text = string.Format(Localization.Localize("confirm_pyramid_perks_singular", "You are only ${0} purchase away from unlocking ALL PERKS for 1 hour.", false), 
                 ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));
        }

        // Every percentage label uses the level-3 pyramid bonus with no decimals: 0.3 shows as 30.
        for (int i = 0; i < percentLabels_plusOnPurchases.Length; i++)
        {
            percentLabels_plusOnPurchases[i].text = string.Format(Localization.Localize("30_currency_pyramid", "+{0}% #currency on all Pyramid purchases", false), 
                                                        (ChainBonusHandler.getPyramidBonusOfLevel(3)*100).ToString("0"));
        }
        
        percentLabel_plusFreeCurrency.text = string.Format(Localization.Localize("30_free_currency", "+{0}% FREE #currency_u", false), (ChainBonusHandler.getPyramidBonusOfLevel(3)*100).ToString("0"));
        
        for (int i = 0; i < percentLabels_collectPurchases.Length; i++)
        {
          percentLabels_collectPurchases[i].text = string.Format(Localization.Localize("collect_30_pyramid_purchases", "+{0}% Pyramid Purchases", false), 
                                                       (ChainBonusHandler.getPyramidBonusOfLevel(3)*100).ToString("0")); 
        }
        
        percentLabel_collectDescription.text = string.Format(Localization.Localize("collect_30_pyramid_description", "You unleashed the +{0}% FREE #currency_u\npower of the All-perks Pyramid", false), 
                                                    (ChainBonusHandler.getPyramidBonusOfLevel(3)*100).ToString("0"));

        ShowPopUp(pyramidBonusPopup);
    }

    public void Awake()
    {
        // Each listener added here is removed in OnDestroy under the same name, button and
        // handler, so the two lists must be kept in step.
        EventExtension.AddEventListener(this, "OnPurchasePackage", purchasePackageButton,
            OnPurchasePackage, EventExtension.EventStrength.STRONG);
        EventExtension.AddEventListener(this, "OnLeavePyramid", leavePyramidButton,
            OnLeavePyramid, EventExtension.EventStrength.STRONG);
        EventExtension.AddEventListener(this, "OnBackToPyramid", backToThePyramidButton,
            OnBackToPyramid, EventExtension.EventStrength.STRONG);
        EventExtension.AddEventListener(this, "OnConfirmFinish", confirmEndButton,
            OnConfirmFinish, EventExtension.EventStrength.STRONG);        
        EventExtension.AddEventListener(this, "OnUnlockAllPerksAndCollect", unlockAllPerksButton,
            OnUnlockAllPerksAndCollect, EventExtension.EventStrength.STRONG);
    }

    private void OnDestroy()
    {
        EventExtension.RemoveEventListener(this, "OnPurchasePackage", purchasePackageButton,
            OnPurchasePackage);
        EventExtension.RemoveEventListener(this, "OnLeavePyramid", leavePyramidButton,
            OnLeavePyramid);
        EventExtension.RemoveEventListener(this, "OnBackToPyramid", backToThePyramidButton,
            OnBackToPyramid);
        EventExtension.RemoveEventListener(this, "OnConfirmFinish", confirmEndButton,
            OnConfirmFinish);
        EventExtension.RemoveEventListener(this, "OnUnlockAllPerksAndCollect", unlockAllPerksButton,
            OnUnlockAllPerksAndCollect);
    }

    public void OnPurchasePackage(IEventObject clickedObject)
    {
        // Purchases go through the same handler call that the chain bonus window uses.
        ChainBonusHandler.Instance.PurchaseBonusPackage();
    }

    public void OnLeavePyramid(IEventObject clickedObject)
    {
        ShowPopUp(pyramidBonusConfirmPopUp);
    }

    public void OnBackToPyramid(IEventObject clickedObject)
    {
        ShowPopUp(pyramidBonusPopup);
    }

    public void OnConfirmFinish(IEventObject clickedObject)
    {
        // Collection is requested first. The collect popup appears only from level 3, the level
        // the currency reward text counts toward; below that the window closes.
        ChainBonusHandler.Instance.CloseAndCollectBonusChain();
        if (currentChainLevel >= 3)
        {
            ShowPopUp(pyramidBonusCollectPopUp);
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
    }

    public void OnUnlockAllPerksAndCollect(IEventObject clickedObject)
    {
        ChainBonusHandler.Instance.CloseAndCollectBonusChain();
        // Unlike OnConfirmFinish, this always shows the collect popup, whatever the level.
        ShowPopUp(pyramidBonusCollectPopUp);
    }

    /// <summary>
    /// The parameter hides Component.gameObject, so the comparison below uses the popup passed in,
    /// not this window's own object.
    /// </summary>
    private void ShowPopUp(GameObject gameObject)
    {
        if (pyramidBonusPopUps == null)
        {
            pyramidBonusPopUps = new GameObject[] { pyramidBonusPopup, pyramidBonusConfirmPopUp, pyramidBonusCollectPopUp };
        }

        for (int i = 0; i < pyramidBonusPopUps.Length; i++)
        {
            NGUITools.SetActive(pyramidBonusPopUps[i], pyramidBonusPopUps[i] == gameObject);
        }
    }

    void OnEnable()
    {
        // Labels that depend only on the price point are refreshed on every enable, independently
        // of Init.
        purchaseForPriceLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}", false), ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));

        for (int i = 0; i < unlockWithThreePurchasesLabels.Length; i++)
        {
            unlockWithThreePurchasesLabels[i].text = string.Format(Localization.Localize("unlock_with_3_purchases", "UNLOCK WITH 3\n${0} PURCHASES ", false), ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));
        }
        
        for (int i = 0; i < unlockWithFivePurchasesLabels.Length; i++)
        {
         unlockWithFivePurchasesLabels[i].text = string.Format(Localization.Localize("unlock_with_5_purchases", "UNLOCK WITH 5 \n${0} PURCHASES ", false), ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));   
        }
    }

    // hit when receiving playerstats response
    public void OnCollectPyramidBonus()
    {
        // update currencies in the lobby
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        NGUITools.SetActive(gameObject, false);
    }

}
