/*
 * When the popup is enabled it looks up the Black Friday seasonal handler and shows one of two
 * child panels, chosen by whether the player's purchase level has reached the handler's completion
 * count. The in-progress panel numbers each purchase tab and marks finished steps, then fills its
 * localized labels through Refresh and RefreshTimer. The completed panel instead shows the extra
 * bonus credits. Refresh and RefreshTimer return early while the completed panel is active, so a
 * panel must be switched on before Refresh runs.
 */
using UnityEngine;

public class BlackFridayPopup : SaleWindow
{
	private const string daysformat = "{0:00}:{1:00}:{2:00}:{3:00}[-]";
	private const string format = "{0:00}:{1:00}[-]";
	
	private enum BlackFriday
	{
		IN_PROGRESS_POPUP,
		COMPLETED_POPUP
	}
	
	[SerializeField]
	private UILabel LTOSubHeaderLabel;
	
	[SerializeField]
	private UILabel eventDescriptionText;
	
	[SerializeField]
	private UILabel tabDescriptionText;
	
	[SerializeField]
	private UILabel freeCreditText;
	
	[SerializeField]
	private PurchaseTab[] tabs;
	
	[SerializeField]
	private UILabel completedSubHeaderLabel;
	
	[SerializeField]
	private UILabel completedfreeCreditText;
	
	[SerializeField]
	private GameObject inProgressPopup;
	
	[SerializeField]
	private GameObject completedPopup;
	
	private BlackFridaySaleHandler seasonalHandler;
	
	/// <summary>
	/// OnEnable runs every time the popup is shown, so the handler and the panel choice are looked
	/// up again on each display. With no handler registered, no panel is toggled.
	/// </summary>
	private void OnEnable()
	{
		seasonalHandler = SalesHandler.GetSeasonalHandler<BlackFridaySaleHandler>();
		
		if (seasonalHandler == null)
			return;
		
		if (seasonalHandler.currentPurchaseLevel < BlackFridaySaleHandler.purchasesToComplete)
			ActivatePopup(BlackFriday.IN_PROGRESS_POPUP);
		else
			ActivatePopup(BlackFriday.COMPLETED_POPUP);
	}
	
	private void ActivatePopup(BlackFriday popupType)
	{
		if (inProgressPopup == null && completedPopup == null)
			return;
		
		// Both panels are hidden first, so only the panel picked by the switch ends up active.
		inProgressPopup.SetActive(false);
		completedPopup.SetActive(false);
		switch (popupType)
		{
		case BlackFriday.IN_PROGRESS_POPUP:
			inProgressPopup.SetActive(true);
			for (int i = 0; i < tabs.Length; i++)
			{
				// Tab numbers are 1-based, but the done flag uses the 0-based index. With
				// currentPurchaseLevel 2, tabs 1 and 2 (i = 0, 1) are marked done and tab 3 is
				// not.
				tabs[i].SetupTab(i + 1, i < seasonalHandler.currentPurchaseLevel);
			}
			
			// Runs after inProgressPopup is activated and completedPopup is deactivated, so the
			// activeSelf guard in Refresh lets the labels fill.
			Refresh();
			break;
		case BlackFriday.COMPLETED_POPUP:
			completedPopup.SetActive(true);
			// "##,##0" groups thousands, so 12500 shows as "+12,500" with the current culture's
			// separator.
			if (completedfreeCreditText)
				completedfreeCreditText.text = string.Format("+{0}", seasonalHandler.extraBonusCredits.ToString("##,##0"));
			
			if (completedSubHeaderLabel)
				completedSubHeaderLabel.text = string.Format(Localization.Localize("blackfriday_completed_description", "Congrats on making {0} Purchases!\nHere are your Black Friday FREE CHIPS.", false), 6);
			
			break;
		}
	}
	
	protected override void Refresh()
	{
		if (currentSale == null)
			return;
		
		if (seasonalHandler == null)
			return;
		
		if (completedPopup.activeSelf)
			return;
		
		creditsQuantityLabel.text = seasonalHandler.GetCreditsFromPricePointPackage(currentSale).ToString("##,##0");
		saleDescriptionLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}", false), SalesHandler.GetNearestSalePackage(currentSale).LocalPrice);
		
		if (eventDescriptionText)
		{
			eventDescriptionText.text = string.Format(Localization.Localize("blackfriday_sales_description", "Make any {0} purchases &\nget an additional +{1}% FREE\nChips on those purchases", false), 6, seasonalHandler.getCompletedBonusInPercent.ToString("00"));
		}
		
		if (LTOSubHeaderLabel)
		{
			LTOSubHeaderLabel.text = string.Format(Localization.Localize("blackfriday_subheader", "UP TO +{0}% IN FREE CHIPS", false), 125);
		}
		
		if (tabDescriptionText)
		{
			tabDescriptionText.text = string.Format("+{0}%\n" + Localization.Localize("free_upper", "FREE", false), 40);
		}
		
		// Before any purchase this shows the bonus percentage, such as "+25%". After the first
		// purchase it shows the accumulated extra credits instead.
		if (freeCreditText)
			freeCreditText.text = string.Format("+{0}", (seasonalHandler.currentPurchaseLevel > 0) ? seasonalHandler.extraBonusCredits.ToString("##,##0") : seasonalHandler.getCompletedBonusInPercent.ToString("00") + "%");
		
		RefreshTimer();
	}
	
	protected override void RefreshTimer()
	{
		if (currentSale == null)
			return;
		
		if (completedPopup.activeSelf)
			return;
		
		// The base call writes the countdown into countDownLabel. That text is read back and
		// prefixed with the localized limited-time text.
		base.RefreshTimer();
		
		var daysFormat = countDownLabel.text;
		countDownLabel.text = Localization.Localize("limited_time_offer", "LIMITED TIME OFFER", false) + " " + daysFormat;

	}
	
	/// <summary>
	/// The total reward is collected before UpdatePlayerStats is posted and the popup hides.
	/// </summary>
	private void CollectAndReset()
	{
		seasonalHandler.CollectTotalReward();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		Hide();
	}
}
