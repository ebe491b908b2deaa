/*
 * Fills the subscription offer window each time it is enabled, using SubscriptionHandler's amounts
 * with and without VIP, and forwards the subscribe button's event to SubscriptionsManager. The
 * listener added in Awake is removed in OnDestroy.
 */
using Com.EpixCode.Util.Events.EpixEvents;
using UnityEngine;

/// <summary>
/// Window that shows the subscription benefits. It has a button that triggers event
/// "OnPurchaseSubscription", which starts the subscription purchase.
/// </summary>
public class SubscriptionWindow : MonoBehaviour
{
	#region INSPECTOR_FIELDS
	[SerializeField] GameObject subscribeButton;
	[SerializeField] UILabel quantityOneLabel;
	[SerializeField] UILabel quantityTwoLabel;
	[SerializeField] UILabel quantityThreeLabel;
	[SerializeField] UILabel priceLabel;

	
	[SerializeField] UILabel eachWeekMathLabel;
	[SerializeField] UILabel signupBonusMathLabel;
	

	[SerializeField] UILabel signupResumeBonusLabel;

	[SerializeField] UILabel subscribeButtonLabel;

	[SerializeField] GameObject freeTrialUiParent;
    [SerializeField] UILabel promoValueLabel;
	#endregion
	
	#region CONSTS
	public const string PurchaseSubscription = "OnPurchaseSubscription";
	#endregion
	
	#region EVENT, UNITY LOGIC HANDLING
	void Awake()
	{
		this.AddEventListener(PurchaseSubscription, subscribeButton, OnPurchase);
	}
	
	void OnEnable()
	{
		Repaint();
	}
	
	/// <summary>
	/// True when the handler or its record is missing or the status is Never_Subscribed; Repaint
	/// uses it to choose trial or resume wording and to show the free-trial UI.
	/// </summary>
	public bool NeverSubscribed
    {
        get
        {
			if(DefaultHandler<SubscriptionHandler>.Instance == null)return true;
            if(DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription == null)return true;

            return DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription.Status == SubscriptionStatus.Never_Subscribed;
        }
    }

	void Repaint()
	{
        
		decimal initialBonus = DefaultHandler<SubscriptionHandler>.Instance.GetInitialBonus(false);
		decimal periodicAmount = DefaultHandler<SubscriptionHandler>.Instance.GetPeriodicAmount(false);
		float vipPercent = DefaultHandler<VipHandler>.Instance.GetPurchasePercentWithoutFirst() * 100;
		
		// Figures without VIP are shown next to the VIP percentage, which arrives as a fraction
		// and is scaled by 100 above.
		if(eachWeekMathLabel) eachWeekMathLabel.text = periodicAmount.ToString("$#,##0") + " + VIP (" + vipPercent.ToString() + "%)";
		if(signupBonusMathLabel) signupBonusMathLabel.text = initialBonus.ToString("$#,##0") + " + VIP (" + vipPercent.ToString() + "%)";
		
		
		decimal initialBonusWithVip = DefaultHandler<SubscriptionHandler>.Instance.GetInitialBonus();
		decimal periodicAmountWithVip = DefaultHandler<SubscriptionHandler>.Instance.GetPeriodicAmount();


		if(quantityOneLabel) quantityOneLabel.text = periodicAmountWithVip.ToString("##,##0");
		if(quantityTwoLabel) quantityTwoLabel.text = initialBonusWithVip.ToString("##,##0");
		// Total for the first month: the initial amount (four periodic) plus three more weeks, so
		// seven periodic amounts. Example: a periodic 300 gives 2100.
		if(quantityThreeLabel) quantityThreeLabel.text = (DefaultHandler<SubscriptionHandler>.Instance.GetInitialAmount()+((periodicAmountWithVip)*3)).ToString("##,##0");

		if(priceLabel) priceLabel.text = "$"+DefaultHandler<SubscriptionHandler>.Instance.GetSubscriptionPrice().ToString("##.##");

        if (NeverSubscribed)
        {
            if (signupResumeBonusLabel)
                signupResumeBonusLabel.text = Localization.Localize("subscribe_signup_bonus", "SIGNUP BONUS");

            if (subscribeButtonLabel)
                subscribeButtonLabel.text = Localization.Localize("subscribe_start_trial", "START FREE TRIAL");
        }
        else
        {
            if (signupResumeBonusLabel)
                signupResumeBonusLabel.text = Localization.Localize("subscribe_resume_bonus", "RESUME BONUS");
            
            if (subscribeButtonLabel)
                subscribeButtonLabel.text = Localization.Localize("subscribe_upper", "SUBSCRIBE");
        }
        NGUITools.SetActive(freeTrialUiParent, NeverSubscribed);

        if (promoValueLabel)
        {
			// The same seven-week total is priced in dollars through GetRegularPrice.
			promoValueLabel.text = GetRegularPrice(DefaultHandler<SubscriptionHandler>.Instance.GetInitialAmount()+((periodicAmountWithVip)*3)).ToString("$#0");
        }
	}
	
	/// <summary>
	/// Uses the sale price of the store package nearest the amount; with none, divides by credits
	/// per dollar and rounds up. Example: 2100 at 100 per dollar gives 21.
	/// </summary>
	float GetRegularPrice(decimal amount)
	{
		int convertedAmount = decimal.ToInt32(amount);
		PurchaseModel purchase = StoreController.GetNearestPackageToAmount(convertedAmount);
		if (purchase != null)
		{
			return purchase.SalePrice;
		}
		else
		{
			return Mathf.Ceil(convertedAmount/GetAmountPerDollar());
		}
	}
	
	public static float GetAmountPerDollar()
	{
		return PackagesManager.GetAmountPerUnitSpent();
	}
	
	/// <summary>
	/// Called by the subscribe button; the manager starts the store purchase.
	/// </summary>
	void OnPurchase(IEventObject obj = null)
	{
		MonoSingletonSelfGenerating<SubscriptionsManager>.Instance.PurchaseSubscription();
	}
	
	void OnDestroy()
	{
        this.RemoveEventListener(PurchaseSubscription, subscribeButton, OnPurchase);
	}
	#endregion
}
