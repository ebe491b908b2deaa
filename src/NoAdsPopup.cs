/*
 * Offers a remove-ads purchase bundled with the credit package priced nearest 4.99. It shows that
 * package's local price and its credit amount including the VIP extra. A buy click starts at most
 * one purchase until a completion or failure notification arrives. Completion closes the popup,
 * and closing reopens the settings window when Source says the popup came from there.
 */
using UnityEngine;

public class NoAdsPopup : MonoSingleton<NoAdsPopup>
{
    public enum SourceContext
    {
        None,
        SettingsWindow
    }

    [SerializeField] private UILabel mainDescription;
    [SerializeField] private UILabel buttonDescription;
    [SerializeField] private UILabel creditValue;
    [SerializeField] private UIButton buyButton;

    private PurchaseModel fourNinetyNine;

    public SourceContext Source;

    private bool isInPurchase;

    private void Awake()
    {
        UIEventListener.Get(buyButton.gameObject).onClick += handleBuyClicked;
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseFailed");

        // Needs the store to return at least one package. The first one, the nearest to 4.99, is
        // used both for display and for the purchase.
        fourNinetyNine = StoreController.GetNearestPackagesToPrice(Consumable.credits, 4.99f, 1)[0];
    }

    private void OnEnable()
    {
        string costText = fourNinetyNine.LocalPrice;
        // Example: 1000 package credits plus a VIP extra of 200 are shown as 1200.
        decimal amountWithVip = fourNinetyNine.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(fourNinetyNine.Credits, true);

        mainDescription.text = string.Format(Localization.Localize("Purchase_Remove_Ads_Get_Chips", "Remove all ads for {0}\nand get {1} FREE CHIPS", false), costText, amountWithVip.ToString(Game.numberFormatInt));
        buttonDescription.text = Localization.Localize("Remove_Ads_upper", "REMOVE ADS", false).Replace("\n", " ") + "\n" + costText; // for some reason there is a newline in the localized text, so get rid of it
        creditValue.text = amountWithVip.ToString(Game.numberFormatInt);
    }
    
    private void handleBuyClicked(GameObject sender)
    {
        // Ignores repeated clicks while a purchase is in progress.
        if(isInPurchase)
        {
            return;
        }

        isInPurchase = true;

        PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Remove_Ads;
        PurchaseProxy.PurchaseRemoveAds(fourNinetyNine.Id);
    }

    private void OnPurchaseCompleted()
    {
        // Source is cleared before hiding, so OnDisable does not reopen the settings window after
        // a purchase.
        Source = SourceContext.None;

        if(gameObject.activeSelf)
        {
            NGUITools.SetActive(gameObject, false);
        }

        isInPurchase = false;
    }

    private void OnPurchaseFailed()
    {
        isInPurchase = false;
    }

    /// <summary>
    /// Returns to the settings window when the popup was opened from it, then clears Source for the
    /// next opening.
    /// </summary>
    private void OnDisable()
    {
        if(Source == SourceContext.SettingsWindow)
        {
            ConnectionlessPopupManager.EnableWindow<SettingsWindow>(1, true);
        }
        
        Source = SourceContext.None;
    }

    private void OnDestroy()
    {
        UIEventListener.Get(buyButton.gameObject).onClick -= handleBuyClicked;
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPurchaseCompleted");
    }
}
