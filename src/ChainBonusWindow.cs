/*
 * Drives the chain bonus dialog: Init copies the current figures from ChainBonusHandler.Instance
 * into the labels and the four level cards, then opens the main popup. Button handlers registered
 * in Awake switch among three child popups (main, end-chain confirmation, collect) through
 * ShowPopUp, which leaves only the requested one active. The same handlers pass purchases and
 * collection on to the handler. Init and OnEnable share the showChainAnimation flag, so the level
 * animation replays on the next enable after Init sees a new chain level. OnCollectChainBonus
 * closes the window once player stats come back.
 */
using UnityEngine;

public class ChainBonusWindow : MonoBehaviour {

    [SerializeField]
    private GameObject chainBonusPopup;
    [SerializeField]
    private GameObject chainBonusConfirmPopUp;
    [SerializeField]
    private GameObject chainBonusCollectPopUp;

    [SerializeField] private UILabel totalPurchasedCreditsLabel;
    [SerializeField] private UILabel chainBonusAmountLabel;
    [SerializeField] private UILabel extraCreditsAmountLabel;
    [SerializeField] private UILabel amountCreditsToPurchaseLabel;
    [SerializeField] private UILabel wwChainRecordLabel;
    [SerializeField] private UILabel playerChainRecordLabel;

    [SerializeField] private ChainBonusContent[] chainBonusContent;

    [SerializeField]
    private GameObject endChainButton;

    [SerializeField]
    private GameObject purchasePackageButton;

    [SerializeField]
    private UILabel purchaseForPriceLabel;

    [SerializeField]
    private UILabel unlockWithPurchaseLabel;

    [SerializeField]
    private GameObject keepGoingButton;

    [SerializeField]
    private GameObject confirmEndChainButton;

    [SerializeField] private UILabel currentBonusLabel;
    [SerializeField] private UILabel nextBonusLabel;
    
    [SerializeField] private UILabel totalCreditsCollectLabel;
    [SerializeField] private UILabel chainBonusCollectLabel;
    [SerializeField] private UILabel extraCreditsCollectLabel;

    /// <summary>
    /// Built on the first ShowPopUp call from the three serialized popups and used to switch off
    /// all but one of them.
    /// </summary>
    private GameObject[] chainBonusPopUps;

    /// <summary>
    /// World-wide record snapshot; Init refreshes it only at chain level 1, so at later levels it
    /// keeps the value taken the last time Init ran at level 1.
    /// </summary>
    private int currentWWChainRecord;
    /// <summary>
    /// Level seen by the previous Init; comparing it with the handler's current level decides
    /// whether the animation replays.
    /// </summary>
    private int currentChainLevel;

    private bool showChainAnimation = false;

    public void Init()
    {
        // For any other bonus type the labels are left untouched and no popup is shown.
        if (ChainBonusHandler.Instance.ChainBonusEnabled != ChainBonusHandler.ChainBonusType.ChainBonus)
        {
            return;
        }

        // Make sure we show chain animation if we need to
        showChainAnimation = currentChainLevel != ChainBonusHandler.Instance.CurrentChainLevel;
        currentChainLevel = ChainBonusHandler.Instance.CurrentChainLevel;
        // Bonus fraction shown as a percentage: a bonus of 0.15 becomes "15%".
        chainBonusAmountLabel.text = (ChainBonusHandler.getChainBonusOfLevel(currentChainLevel)*100).ToString()
                                      + '%';

        if (currentChainLevel == 1)
        {
          currentWWChainRecord = ChainBonusHandler.Instance.wwChainRecord;  
        }
        // "##,###" renders zero as an empty string, while "##,##0" renders "0"; 1234567 shows as
        // 1,234,567 with either format.
        totalPurchasedCreditsLabel.text = ChainBonusHandler.Instance.TotalPurchasedCredits.ToString("##,###");
        extraCreditsAmountLabel.text = ChainBonusHandler.Instance.ExtraCredits.ToString("##,##0");
        amountCreditsToPurchaseLabel.text = ChainBonusHandler.Instance.AmountOfCreditsToPurchase.ToString("##,##0");
        // Shows whichever record is higher, so a player who beats the cached world-wide value sees
        // their own record here.
        wwChainRecordLabel.text = Mathf.Max(currentWWChainRecord, ChainBonusHandler.Instance.playerChainRecord).ToString();
        playerChainRecordLabel.text = ChainBonusHandler.Instance.playerChainRecord.ToString();
        
        // The cards show the previous level, the current level and the next two levels: at level 3
        // they get 2, 3, 4 and 5. At level 1 the first card gets 0, and the array needs at least
        // four entries.
        chainBonusContent[0].setUp(currentChainLevel - 1);
        chainBonusContent[1].setUp(currentChainLevel);
        chainBonusContent[2].setUp(currentChainLevel + 1);
        chainBonusContent[3].setUp(currentChainLevel + 2);

        totalCreditsCollectLabel.text = ChainBonusHandler.Instance.TotalPurchasedCredits.ToString("##,###");
        chainBonusCollectLabel.text = (ChainBonusHandler.getChainBonusOfLevel(currentChainLevel)*100).ToString()+ '%';
        extraCreditsCollectLabel.text = ChainBonusHandler.Instance.ExtraCredits.ToString("##,###");

        // Current and next level bonuses: values of 0.1 and 0.15 read "+10%" and "+15%".
        currentBonusLabel.text = string.Format("+{0}%", (ChainBonusHandler.getChainBonusOfLevel(currentChainLevel) * 100).ToString());
        nextBonusLabel.text = string.Format("+{0}%", (ChainBonusHandler.getChainBonusOfLevel(currentChainLevel + 1) * 100).ToString());

        ShowPopUp(chainBonusPopup);
    }

    public void Awake()
    {
        // Each registration here has a matching removal in OnDestroy that uses the same name,
        // button and handler, so the two lists must be kept in step.
        EventExtension.AddEventListener(this, "OnEndChainBonusPopUp", endChainButton,
            OnEndChainBonusPopUp, EventExtension.EventStrength.STRONG);
        EventExtension.AddEventListener(this, "OnPurchasePackage", purchasePackageButton,
            OnPurchasePackage, EventExtension.EventStrength.STRONG);        
        EventExtension.AddEventListener(this, "OnEndChainConfirmPopUp", confirmEndChainButton,
            OnEndChainConfirmPopUp, EventExtension.EventStrength.STRONG);       
        EventExtension.AddEventListener(this, "OnBackChainConfirmPopUp", keepGoingButton,
            OnBackChainConfirmPopUp, EventExtension.EventStrength.STRONG);
    }

    private void OnDestroy()
    {
        EventExtension.RemoveEventListener(this, "OnEndChainBonusPopUp", endChainButton,
            OnEndChainBonusPopUp);
        EventExtension.RemoveEventListener(this, "OnPurchasePackage", purchasePackageButton,
            OnPurchasePackage);
        EventExtension.RemoveEventListener(this, "OnEndChainConfirmPopUp", confirmEndChainButton,
            OnEndChainConfirmPopUp);
        EventExtension.RemoveEventListener(this, "OnBackChainConfirmPopUp", keepGoingButton,
            OnBackChainConfirmPopUp);
    }

    public void OnPurchasePackage(IEventObject clickedObject)
    {
        ChainBonusHandler.Instance.PurchaseBonusPackage();
    }

    public void OnEndChainBonusPopUp(IEventObject clickedObject)
    {
        ShowPopUp(chainBonusConfirmPopUp);
    }

    public void OnEndChainConfirmPopUp(IEventObject clickedObject)
    {        
        // ExtraCredits is read before CloseAndCollectBonusChain is called, so the choice uses the
        // amount as it stood before collecting. With extra credits the collect popup is shown;
        // otherwise the whole window closes.
        if (ChainBonusHandler.Instance.ExtraCredits > 0)
        {
            ShowPopUp(chainBonusCollectPopUp);
        }
        else
        {
            NGUITools.SetActive(gameObject, false);
        }
        
        ChainBonusHandler.Instance.CloseAndCollectBonusChain();
    }

    public void OnBackChainConfirmPopUp(IEventObject clickedObject)
    {
        ShowPopUp(chainBonusPopup);
    }

    private void ShowPopUp(GameObject popup)
    {
        if (chainBonusPopUps == null)
        {
            // Built lazily so the serialized references are already in place; any popup that does
            // not match the argument is deactivated.
            chainBonusPopUps = new GameObject[] { chainBonusPopup, chainBonusConfirmPopUp, chainBonusCollectPopUp };
        }

        for (int i = 0; i < chainBonusPopUps.Length; i++)
        {
            NGUITools.SetActive(chainBonusPopUps[i], chainBonusPopUps[i] == popup);
        }
    }

    void OnEnable()
    {
        // Price shown with two decimals and thousands separators, so 1234.5 appears as 1,234.50.
        purchaseForPriceLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}", false), ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));
        unlockWithPurchaseLabel.text = string.Format(Localization.Localize("unlock_w_purchase", "UNLOCK W/{0} PURCHASE", false), ChainBonusHandler.Instance.activationPricePoint.ToString("#,##0.00"));

        // Init sets the flag only when the level changed, and clearing it here means the animation
        // replays once per change, on the first enable after that Init.
        if (showChainAnimation)
        {
            showChainAnimation = false;
            ResetChainAnimation();
        }
    }

    // hit when receiving playerstats response
    public void OnCollectChainBonus()
    {
        // update currencies in the lobby
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        NGUITools.SetActive(gameObject, false);
    }
    
    private void ResetChainAnimation()
    {
        // Only components under the main popup are touched.
        UITweener[] tweeners = chainBonusPopup.GetComponentsInChildren<UITweener>();
        
        SetAlphaOnEnable[] scripts = chainBonusPopup.GetComponentsInChildren<SetAlphaOnEnable>();
        // SetAlpha runs on every SetAlphaOnEnable under the main popup before any tweener is
        // restarted.
        for (int i = 0; i < scripts.Length; i++)
        {
            scripts[i].SetAlpha();
        }
        for (int i = 0; i < tweeners.Length; i++)
        {
            UITweener t = tweeners[i];
            // Only tween group 1 is reset and replayed; tweeners in other groups keep their
            // current state.
            if (t.tweenGroup == 1)
            {
                // Reset the tweener
                t.Reset();
                // Re-enable the tweener
                t.enabled = true;
            }
        }
    }
}
