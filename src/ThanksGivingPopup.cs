/*
 * Shows a column of growing bonus percentages for repeated purchases. Its history fields are
 * static, so all instances share them and the tabs are built only on the first enable. Refresh
 * copies the handler's level into purchaseHistory. When a later enable finds that level above the
 * one last handled, PostPurchase slides the grid down one cell and blocks the purchase button.
 * After the slide, MoveBottomObjectToTop moves the bottom tab above the top one with the next
 * percentage.
 */
using UnityEngine;

public class ThanksGivingPopup : SaleWindow
{
	[SerializeField] private UILabel eventDescriptionText;
	[SerializeField] private UIGrid promoListGrid;
	[SerializeField] private TweenPosition promoListGridTP;
	[SerializeField] private PromoTab[] promoList;

	private decimal defaultPromoPercent = 0.3m;
	private decimal incrementalPercent = 0.1m;

    private static int purchaseHistory = 0;
    private static int prevPurchaseHistory;
	private static bool initialised = false;

	void OnEnable()
	{
		// The rise check runs before the build, so it only fires once an earlier enable has built
		// the tabs.
		if (prevPurchaseHistory < purchaseHistory && initialised)
		{
			Invoke("PostPurchase", 0.3f);
			prevPurchaseHistory = purchaseHistory;
		}

		ThanksGivingSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<ThanksGivingSaleHandler>();
		if (promoList != null && !initialised )           // To safeguard against null entry
		{
			initialised = true;

			for (int i = 0; i < promoList.Length; ++i)
			{
				// The bottom tab gets the next purchase's round. For example, four tabs at level 2
				// give rounds 6, 5, 4 and 3 from top to bottom.
				decimal percentage = saleHandler.GetPercentageBonus(saleHandler.currentPurchaseLevel + (promoList.Length - 1 - i) + 1);
				promoList[i].SetupTab((int)(percentage * 100), i == promoList.Length - 1);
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

		ThanksGivingSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<ThanksGivingSaleHandler>();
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
		if (eventDescriptionText)
		{
			eventDescriptionText.text = string.Format(Localization.Localize("thanksgiving_sales_description", "This offer grows by\n+{0}% with each {1}+\npurchase you make."), 10, SalesHandler.GetNearestSalePackage(currentSale).LocalPrice);
		}
		RefreshTimer();
	}

	void PostPurchase()
	{
        promoListGridTP.from = promoListGridTP.gameObject.transform.localPosition;
        promoListGridTP.to = AddToVector(promoListGridTP.gameObject.transform.localPosition, 0f, -promoListGrid.cellHeight, 0f);
        promoListGridTP.delay = 0f;
        promoListGridTP.Reset();
        promoListGridTP.Play(true);
        // Purchases stay blocked until the tab move finishes.
        purchaseButtonOne.collider.enabled = false;
        // Runs once the slide's duration has passed.
        Invoke("MoveBottomObjectToTop", promoListGridTP.duration);
	}

    private Vector3 AddToVector( Vector3 vec, float x, float y, float z )
    {
        return new Vector3(vec.x + x, vec.y + y, vec.z + z);
    }

    private void MoveBottomObjectToTop()
    {
        Vector3 objectToTopPosition = promoList[0].transform.localPosition;
        // One cell above the current top tab.
        objectToTopPosition.y += promoListGrid.cellHeight;
        promoList[promoList.Length - 1].transform.localPosition = objectToTopPosition;
        PromoTab tempPrevious = null;
        // Rotates the array right by one so it matches the screen order: [A, B, C, D] becomes [D,
        // A, B, C].
        for (int i = 0; i < promoList.Length; ++i)
        {
            if (i == 0)
            {
                tempPrevious = promoList[i];
                promoList[i] = promoList[promoList.Length - 1];
            }
            else
            {
                PromoTab tempLatest = promoList[i];
                promoList[i] = tempPrevious;
                tempPrevious = tempLatest;
            }
        }

        promoList[0].TabUnlock(false);
        promoList[0].SelectedTab(false);

        ThanksGivingSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<ThanksGivingSaleHandler>();
        // The moved tab shows the round above the highest one shown; for example, level 3 with
        // four tabs gives round 7.
        decimal percentage = saleHandler.GetPercentageBonus(saleHandler.currentPurchaseLevel + (promoList.Length - 1) + 1);
        promoList[0].UpdateText((int)(percentage * 100));
        // The new bottom tab is selected and ticked.
        promoList[promoList.Length - 1].SelectedTab(true);
        promoList[promoList.Length - 1].TabUnlock(true);
        purchaseButtonOne.collider.enabled = true;
    }
}
