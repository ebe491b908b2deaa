/*
 * Drives a limited-time-offer sale window that lets the player step the offered price between
 * three tiers: the package nearest the sale's price, and the next packages below and above it.
 * SetCurrentSale captures the three packages, then Refresh fills the title, description, credit
 * and price labels from the sale's current price point. The up and down buttons go through
 * AdjustLTOSale and SwitchState, which rewrite the sale's pricePoint and packageIndex and redraw.
 * A purchase click sets a flag that Cleanup reads when the window is disabled: without a purchase,
 * the sale is put back on the original package's price.
 */
using UnityEngine;

public class LimitedTimeOfferWindow : SaleWindow 
{
	/*==========================CONST MEMBERS============================*/
	public const string PurchasePricePointEvent  = "OnPurchasePointClicked";
	/*==========================SERIALIZED MEMBERS=======================*/
	[SerializeField]
	private UILabel priceLabel;
	[SerializeField]
	private GameObject[] titleObject;
	[SerializeField]
	private GameObject upButton;
	[SerializeField]
	private GameObject downButton;
	[SerializeField]
	private Transform countDown_main_pos;
	[SerializeField]
	private Transform countDown_alt_pos;
	/*==========================PROTECTED MEMBERS========================*/
	PurchaseModel originalPackage;
	/// <summary>
	/// The neighbouring tiers around originalPackage. Either may be null when no such package
	/// exists, and then the button that leads to it starts disabled.
	/// </summary>
	PurchaseModel lowerPackage;
	PurchaseModel upperPackage;

	/// <summary>
	/// Once set, this stops Cleanup from resetting the price, so the tier the player bought stays
	/// on the sale.
	/// </summary>
	bool purchaseClicked;

	public override void SetCurrentSale(Sale sale)
	{
		currentSale = sale;
		// Records the price the sale arrived with before the buttons can change pricePoint.
		sale.originalPrice = sale.pricePoint; 
		originalPackage = SalesHandler.GetNearestSalePackage(sale);
		// The flag picks the direction: false gives the package stored as upper and true gives the
		// one stored as lower.
		upperPackage = SalesHandler.GetNextNearestSalePackage(sale, false);
		lowerPackage = SalesHandler.GetNextNearestSalePackage(sale, true);

		Refresh();
	}

	void Start() {
		SetUpButtons();
	}

	void SetUpButtons(int state = 1) {
		// && binds tighter than ||. In state 1 each button depends on its neighbour existing. In
		// state 0 (lower tier) only up is enabled, and in state 2 (upper tier) only down is
		// enabled, so the player can only move back toward the original tier.
		upButton.GetComponent<UIButton>().isEnabled = upperPackage != null && state == 1 || state == 0;
		downButton.GetComponent<UIButton>().isEnabled = lowerPackage != null && state == 1 || state == 2;
	}

	protected override void Refresh()
	{
		if(currentSale == null || !currentSale.IsTimedSale) return;

		string saleName = currentSale.saleType.ToString();
		// Shows only the title child whose GameObject name equals the SaleType name, for example
		// an object named "TimedSale8_2xXP"; null entries are skipped.
		for(int i = 0; i < titleObject.Length; i++) {
			if(titleObject[i] != null) titleObject[i].SetActive(titleObject[i].name == saleName);
		}

		if(countDownLabel) {
			SetCoundownPosition(currentSale.saleType);
		}

		if(saleDescriptionLabel) {
			// The localized template holds a {0} slot, which receives the local price of the
			// package nearest the current price point.
			saleDescriptionLabel.text = string.Format(GetDescriptionForLimitedTimeOffer(currentSale.saleType), SalesHandler.GetNearestSalePackage(currentSale).LocalPrice);
		}

		if(creditsQuantityLabel) {
			creditsQuantityLabel.text = TimedSalesHandler.Instance.GetCreditsFromPricePointPackage(currentSale).ToString("##,###");
		}

		if(priceLabel) priceLabel.text = Localization.Localize("for_lower") + " " + SalesHandler.GetNearestSalePackage(currentSale).LocalPrice;

		RefreshTimer();
	}

	protected override void RefreshTimer()
	{
		if (currentSale == null) return;

		if (currentSale.Valid == false)
		{
			NGUITools.SetActive(gameObject, false);
			SaleWindowManager.Instance.SaleExpired();
			return;
		}

		if (countDownLabel)
		{
			System.TimeSpan remainingTime = currentSale.RemainingTime;

			// Only the Minutes and Seconds parts are shown, so 1h 05m 30s left displays as 05:30.
			if (remainingTime.TotalSeconds > 0.0)
				countDownLabel.text = Localization.Localize("limited_time_offer_no_break_upper", "LIMITED TIME OFFER!", false) + " " + string.Format("{0}:{1}", remainingTime.Minutes.ToString("00"), remainingTime.Seconds.ToString("00"));
			else
				countDownLabel.text = Localization.Localize("Expired");
		}
	}

	/**
	 * \return None
	 * \param Void
	 * \brief This function registers the purchase listener and the onClick listeners for the up and down buttons
	 **/
	protected override void RegisterListeners()
	{
		// The registered flag keeps repeated calls from attaching the click handlers a second
		// time.
		if (registered) return;

		// Purchaseing
		this.AddEventListener(PurchasePricePointEvent, purchaseButtonOne, OnPurchasePointSale);
		UIEventListener.Get(upButton).onClick += AdjustLTOSale;
		UIEventListener.Get(downButton).onClick += AdjustLTOSale;

		registered = true;
	}

	
	protected void OnPurchasePointSale(IEventObject clickedObject)
	{
		// The flag is set before the purchase starts, so that if the window is disabled during the
		// purchase, Cleanup keeps the chosen tier.
		purchaseClicked = true;
		SaleWindowManager.Instance.Purchase();
	}

	private void SwitchState(int state) {
		// 0 selects the lower package, 1 the original and 2 the upper. Any other value leaves
		// pricePoint as it was, and the buttons and labels are still redrawn.
		switch(state) {
		case 0:
			currentSale.pricePoint = lowerPackage.SalePrice;
			currentSale.packageIndex = SalesHandler.GetPackageIndexForSale(currentSale.pricePoint);
			break;
		case 1:
			currentSale.pricePoint = originalPackage.SalePrice;
			currentSale.packageIndex = SalesHandler.GetPackageIndexForSale(currentSale.pricePoint);
			break;
		case 2:
			currentSale.pricePoint = upperPackage.SalePrice;
			currentSale.packageIndex = SalesHandler.GetPackageIndexForSale(currentSale.pricePoint);
			break;
		}

		currentSale.packageIndex = SalesHandler.GetPackageIndexForSale(currentSale.pricePoint);

		SetUpButtons(state);
		Refresh();
	}

	private void AdjustLTOSale(GameObject sender) {
		// The tiers form a ladder: lower, original, upper. Up moves original to upper or lower to
		// original, and any other sender counts as down. A click that matches no case does
		// nothing, for example up while already on the upper price.
		if(sender == upButton) {
			if(currentSale.pricePoint == originalPackage.SalePrice) {
				SwitchState(2);
			} else if(currentSale.pricePoint == lowerPackage.SalePrice) {
				SwitchState(1);
			}
		} else {
			if(currentSale.pricePoint == originalPackage.SalePrice) {
				SwitchState(0);
			} else if (currentSale.pricePoint == upperPackage.SalePrice) {
				SwitchState(1);
			}
		}
	}

	private void SetCoundownPosition(SaleType saleType) {
		switch(saleType) {
		case SaleType.TimedSale1_Jackpot:
		case SaleType.TimedSale2_Tournament:
		case SaleType.TimedSale3_DoubleUp:
		case SaleType.TimedSale4_Respin:
		case SaleType.TimedSale5_UnlockMachines:
		case SaleType.TimedSale6_VipFastTrack:
		case SaleType.TimedSale7_2xChanceToWinJackpot:
		case SaleType.TimedSale8_2xXP:
			// The label's parent is moved, not the label itself. Types 9 and 10 use the
			// alternative anchor and every other type uses the main one.
			countDownLabel.transform.parent.position = countDown_main_pos.position;
			break;
		case SaleType.TimedSale9_2xQueensFavorWinning:
		case SaleType.TimedSale10_2xTournamentWinning:
			countDownLabel.transform.parent.position = countDown_alt_pos.position;
			break;
		default:
			countDownLabel.transform.parent.position = countDown_main_pos.position;
			break;
		}
	}

	/// <summary>
	/// Returns a format template with a {0} price slot. Types 1–5 have no fallback text, and
	/// unknown types get the "not_implemented_lower" string.
	/// </summary>
	public static string GetDescriptionForLimitedTimeOffer(SaleType saleType) {
		switch(saleType) {
		case SaleType.TimedSale1_Jackpot:
			return Localization.Localize("time_sale_1_loc");
		case SaleType.TimedSale2_Tournament:
			return Localization.Localize("time_sale_2_loc");			
		case SaleType.TimedSale3_DoubleUp:
			return Localization.Localize("time_sale_3_loc");
		case SaleType.TimedSale4_Respin:
			return Localization.Localize("time_sale_4_loc");
		case SaleType.TimedSale5_UnlockMachines:
			return Localization.Localize("time_sale_5_loc");
		case SaleType.TimedSale6_VipFastTrack:
			return Localization.Localize("time_sale_6_loc", "Make any {0}+ purchase to unlock\n2x VIP Point on all purchases for 1 hour!");
		case SaleType.TimedSale7_2xChanceToWinJackpot:
			return Localization.Localize("time_sale_7_loc", "Make any {0}+ purchase to unlock\n2x chance to win Jackpot for 2 hours!");
		case SaleType.TimedSale8_2xXP:
			return Localization.Localize("time_sale_8_loc", "Make any {0}+ purchase to unlock\n2x XP for 1 hour. Level Up 2x quicker!");
		case SaleType.TimedSale9_2xQueensFavorWinning:
			return Localization.Localize(QueensFavorManager.GetLocalizationKey("Timed_Sale_Text"), "Make any {0}+ purchase to unlock\n2x House Prize Winnings for 1 hour!");
		case SaleType.TimedSale10_2xTournamentWinning:
			return Localization.Localize("time_sale_10_loc", "Make any {0}+ purchase to unlock\n2x Tournament Winnings for 2 hour!");
		default:
			return Localization.Localize("not_implemented_lower");
		}
	}

	private void OnDisable() {
		Cleanup();
	}

	private void Cleanup() {
		// Without a purchase, the sale's price and package index go back to the original tier, so
		// stepping the price does not carry over to the next time the sale is shown.
		if(currentSale != null && !purchaseClicked) {
			currentSale.pricePoint = originalPackage.SalePrice;
			currentSale.packageIndex = SalesHandler.GetPackageIndexForSale(currentSale.pricePoint);
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "OnSalesClosed");

		SaleWindowManager.Instance.ShowBackground(false);
	}
}
