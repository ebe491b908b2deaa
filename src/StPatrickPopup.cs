/*
 * Shows a column of bonus tiers for repeated purchases. Refresh stores the handler's level in
 * purchaseHistory and fills the labels. OnEnable rebuilds the tabs from the shown level. If the
 * level rose since it was last shown, the older level is shown first. One second later,
 * PostPurchase ticks the bottom tab, selects the one above it and slides the grid down one cell.
 */
using UnityEngine;

public class StPatrickPopup : SaleWindow
{
	[SerializeField]
	private UIGrid promoListGrid;
	[SerializeField]
	private TweenPosition promoListGridTP;
	[SerializeField]
	private StPatrickPromoTab[] promoList;

	private int purchaseHistory;
	private int prevPurchaseHistory;
	private bool initialized = false;

	void OnEnable()
	{
		StPatrickSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<StPatrickSaleHandler>();
        promoListGridTP.Reset();
        promoListGridTP.enabled = false;

		if (!initialized)
		{
			prevPurchaseHistory = purchaseHistory;
			initialized = true;
		}

        // A level of zero clears the remembered level, so the next rise from zero is animated.
        if (purchaseHistory == 0)
            prevPurchaseHistory = 0;

		int displayedPurchaseHistory = saleHandler.currentPurchaseLevel;
		if (prevPurchaseHistory < purchaseHistory)
		{
			Invoke("PostPurchase", 1f);
			displayedPurchaseHistory = prevPurchaseHistory;
			prevPurchaseHistory = purchaseHistory;
		}

		var listLength = promoList.Length;
		for (int i = 0; i < listLength; ++i)
		{
			// The top tab holds the highest round and the bottom tab the next one. For example,
			// three tabs at level 2 give rounds 5, 4 and 3. Rounds above 7 are hidden.
			int bonusRound = (displayedPurchaseHistory + (listLength - i));

			if (bonusRound > 7)
			{
				NGUITools.SetActive(promoList[i].gameObject, false);
			}
			else
			{
				decimal percentage = saleHandler.GetPercentageBonus(bonusRound);
				// The percent is truncated to an int, so 0.355 gives 35; only the bottom tab is
				// selected.
				promoList[i].SetupTab((int)(percentage * 100), i == listLength - 1, bonusRound);
				NGUITools.SetActive(promoList[i].gameObject, true);
			}
		}
	}

	/// <summary>
	/// Refresh our UI content.
	/// </summary>
	protected override void Refresh()
	{
		if (currentSale == null)
		{
			return;
		}
		
		StPatrickSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<StPatrickSaleHandler>();
		if (saleHandler == null)
		{
			return;
		}

		purchaseHistory = saleHandler.currentPurchaseLevel;

		creditsQuantityLabel.text = (saleHandler.GetCreditsFromPricePointPackage(currentSale)).ToString("##,##0");
		saleDescriptionLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}"), SalesHandler.GetNearestSalePackage(currentSale).LocalPrice);
		if (limitedTimeOfferLabel)
		{
			limitedTimeOfferLabel.text = Localization.Localize("limited_time_offer", "LIMITED TIME OFFER") + concatToLTOLabel;
		}
		RefreshTimer();
	}

	void PostPurchase()
	{
		promoList[promoList.Length - 1].TabUnlock(true);
		promoList[promoList.Length - 2].SelectedTab(true);

		promoListGridTP.from = promoListGridTP.gameObject.transform.localPosition;
		promoListGridTP.to = AddToVector(promoListGridTP.gameObject.transform.localPosition, 0f, -promoListGrid.cellHeight, 0f);
        promoListGridTP.delay = 1f;
		promoListGridTP.Reset();
        promoListGridTP.Play(true);
	}

	private Vector3 AddToVector(Vector3 vec, float x, float y, float z)
	{
		return new Vector3(vec.x + x, vec.y + y, vec.z + z);
	}
}
