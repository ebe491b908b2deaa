/*
 * Shows a featured-perk sale popup in one of two modes. The get mode shows a pitch text and buy
 * button when the current sale is a timed perk sale. The renew mode shows a countdown and renew
 * button when a timed sale is already active. Start picks the mode once, or hides the whole object
 * when no mode applies. In renew mode the overridden UpdateLogic hook rewrites the countdown from
 * the stored _timedSale, and any spin start hides the popup. Both texts come from localization
 * keys with English fallbacks.
 */
using UnityEngine;
using Wellezo.Zdk;

using System;

public class FeaturedPerkSalePopup : FrameSkipper
{
	/// <summary>
	/// Visible only in get mode, where ShowGetPerk fills it with the pitch text for the sale type.
	/// </summary>
	[SerializeField] UILabel limitedTimedSaleLabel = null;
	[SerializeField] UIButton getLimitedTimedSaleButton = null;
	[SerializeField] UIButton renewLimitedTimedSaleButton = null;
	/// <summary>
	/// Visible only in renew mode, where UpdateLogic keeps overwriting it with the perk text and
	/// countdown.
	/// </summary>
	[SerializeField] UILabel currentLimitedTimedSaleLabel = null;
	
	/// <summary>
	/// Set only by ShowRenewPerk. While it is null, UpdateLogic does nothing and a renew click is
	/// ignored, so get mode never runs the countdown.
	/// </summary>
	[HideInInspector]
	private TimedSale _timedSale = null;

	void Awake()
	{
		// Registers for the spin-start notification so that any spin hides the popup.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		// Only the renew button is given a click handler in this class. It is wired in Awake, so
		// the handler exists before Start chooses which button is visible.
		UIEventListener.Get(renewLimitedTimedSaleButton.gameObject).onClick += RenewTimedSale;
	}

	#region ui_visual

	void OnSpinStarted()
	{
		HidePopup();
	}
	
	protected override void UpdateLogic()
	{
		// Returns early in get mode or once no timed sale is active, and the label then keeps its
		// last text.
		if (DefaultHandler<TimedSalesHandler>.Instance.IsAnyTimedSaleActive() == false || _timedSale == null)
			return;
		
		// {0} is the perk text. The digits sit inside NGUI colour markup so they render white, for
		// example "2x XP Perk Active [ffffff]01:05:09[-]".
		String formatString = "{0} [ffffff]{1}:{2}:{3}[-]";
		
		TimeSpan remainingTime = _timedSale.GetRemainingActiveTime();
		
		String endingString = getLimitedTimedSaleRenewText(_timedSale.saleType);
		
		// Whole days are counted into the hours, so 25 hours left reads "25:00:00".
		currentLimitedTimedSaleLabel.text = string.Format(formatString, endingString,
	                              ((int)remainingTime.TotalHours).ToString("00"), 
	                              remainingTime.Minutes.ToString("00"), 
	                              remainingTime.Seconds.ToString("00"));
	}
	
	#endregion
	
	#region unity_timesale

	private void Start()
	{
		// Players below level 6, and any game-event level, never see the popup.
		if (App.Player.level <6  || LevelManager.CurrentLevel.isGameEvent)
		{
			this.HidePopup();
			return;
		}
		
		Sale sale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
		
		// A current sale that is not a perk type hides the popup at once, even if a timed sale is
		// active. The renew branch is therefore reached only with no current sale, or with a perk
		// sale that is not timed.
		if(sale != null && false == Sale.IsPerkByType(sale.saleType))
		{
			HidePopup();
			return;
		}
		
		// A timed perk sale on offer takes priority over renewing an active one.
		if(null != sale && sale.IsTimedSale)
		{
			ShowGetPerk(sale);
			return;
		}
		
		// Falls back to the first active timed sale, if any, and shows it in renew mode.
		TimedSale timedSale = DefaultHandler<TimedSalesHandler>.Instance.GetFirstActiveLTO(false);
		if (timedSale != null)
		{
			ShowRenewPerk(timedSale);
			return;
		}

		this.HidePopup();
	}
	
	private void ShowRenewPerk(TimedSale timedSale)
	{
		// Kept so that UpdateLogic can read its remaining time and RenewTimedSale can read its
		// type.
		_timedSale = timedSale;

		// The four widgets are toggled as complementary pairs, so exactly one mode's label and
		// button are visible.
		NGUITools.SetActive(limitedTimedSaleLabel.gameObject, false);
		NGUITools.SetActive(getLimitedTimedSaleButton.gameObject, false);
		NGUITools.SetActive(renewLimitedTimedSaleButton.gameObject, true);
		NGUITools.SetActive(currentLimitedTimedSaleLabel.gameObject, true);
	}
	
	/// <summary>
	/// Does not set _timedSale, so the countdown stays idle in this mode.
	/// </summary>
	private void ShowGetPerk(Sale timedSale)
	{
		limitedTimedSaleLabel.text = getLimitedTimedSaleText(timedSale.saleType);
		
		NGUITools.SetActive(limitedTimedSaleLabel.gameObject, true);
		NGUITools.SetActive(getLimitedTimedSaleButton.gameObject, true);
		NGUITools.SetActive(renewLimitedTimedSaleButton.gameObject, false);
		NGUITools.SetActive(currentLimitedTimedSaleLabel.gameObject, false);
	}

	/// <summary>
	/// The optional sender lets this method act as the UIEventListener click delegate. It opens the
	/// sale window for the stored sale's type, but only after ShowRenewPerk has run and when a
	/// SaleWindowManager instance exists.
	/// </summary>
	private void RenewTimedSale(GameObject sender = null)
	{
		
		if (_timedSale != null && MonoSingleton<SaleWindowManager>.Instance != null)
			MonoSingleton<SaleWindowManager>.Instance.SetSaleAndShow(_timedSale.saleType, false, 110, 0f, string.Empty);
	}
	#endregion

	#region data_helper

	private void HidePopup()
	{
		// Deactivates the whole GameObject. After a spin start the popup stays hidden until
		// something else reactivates it.
		NGUITools.SetActive(this.gameObject, false);
	}
	private string getLimitedTimedSaleRenewText(SaleType type)
	{
		string key = string.Empty;
		string defaultValue = string.Empty;

		// Types outside the listed cases fall through with both the key and the fallback left
		// empty.
		switch (type)
		{
		case SaleType.TimedSale1_Jackpot:
			key = "featured_perk_pu_5xjackpot";
			defaultValue = "5x Jackpot Perk Active";
			break;

		case SaleType.TimedSale2_Tournament:
			key = "featured_perk_pu_tournamentrenew";
			defaultValue = "50% off Tournament Entry Active";
			break;

		case SaleType.TimedSale3_DoubleUp:
			key = "featured_perk_pu_doubleup";
			defaultValue = "2nd Chance for Double Up Perk Active";
			break;

		case SaleType.TimedSale4_Respin:
			key = "featured_perk_pu_respins";
			defaultValue = "Respin Freespins Perk Active";
			break;

		case SaleType.TimedSale5_UnlockMachines:
			key = "featured_perk_pu_unlockmachine";
			defaultValue = "Unlock All Machines Perk Active";
			break;

		case SaleType.TimedSale6_VipFastTrack:
			key = "featured_perk_pu_vipfasttrack";
			defaultValue = "VIP Fast track Perk Active";
			break;

		case SaleType.TimedSale7_2xChanceToWinJackpot:
			key = "featured_perk_pu_2xjackpot";
			defaultValue = "2x Chance to Win Jackpot Perk Active";
			break;

		case SaleType.TimedSale8_2xXP:
			key = "featured_perk_pu_2xxp";
			defaultValue = "2x XP Perk Active";
			break;

		case SaleType.TimedSale9_2xQueensFavorWinning:
	              // The same sale type is worded as a House Prize perk or a Queen's Favor perk,
	              // depending on QueensFavorManager.IsHousePrize.
	              if (QueensFavorManager.IsHousePrize)
			{
				key = "featured_perk_pu_houseprize";
				defaultValue = "2x on House Prize Winnings Perk Active";
			}
			else
			{
				key = "featured_perk_pu_queensfavor";
				defaultValue = "2x on Queen’s Favor Winnings Perk Active";
			}
			break;

		case SaleType.TimedSale10_2xTournamentWinning:
			key = "featured_perk_pu_tournament";
			defaultValue = "2x Tournament Winnings Perk Active";
			break;
		}
		
		// Looks up the key and falls back to the English default text.
		return Localization.Localize(key, defaultValue, false);
	}
	
	/// <summary>
	/// Gives the get-mode pitch text. It covers the same sale types and House Prize split as the
	/// renew text, but uses its own keys.
	/// </summary>
	private string getLimitedTimedSaleText(SaleType type)
	{

		string key = string.Empty;
		string defaultValue = string.Empty;

		switch (type)
		{
		case SaleType.TimedSale1_Jackpot:
			key = "featured_perk_jackpot";
			defaultValue = "Chasing the Jackpot? Get the 5x Jackpot Perk!";
			break;

		case SaleType.TimedSale2_Tournament:
			key = "featured_perk_tournament";
			defaultValue = "Ready to enter a Tournament? Make sure you get 50% off Tournament Entry Perk!";
			break;

		case SaleType.TimedSale3_DoubleUp:
			key = "featured_perk_doubleup";
			defaultValue = "Need another Double Up Chance? Get it and DOUBLE your winnings!";
			break;

		case SaleType.TimedSale4_Respin:
			key = "featured_perk_respin";
			defaultValue = "Want to win MORE on Free Spins? Get the Respin Perk!";
			break;

		case SaleType.TimedSale5_UnlockMachines:
			key = "featured_perk_unlockmachine";
			defaultValue = "Want to see what the NEW machines are like? Get the Unlock Machines Perk!";
			break;

		case SaleType.TimedSale6_VipFastTrack:
			key = "featured_perk_vipfasttrack";
			defaultValue = "Close to the next VIP level? Get the VIP Fast track Perk and get there faster!";
			break;

		case SaleType.TimedSale7_2xChanceToWinJackpot:
			key = "featured_perk_2xchancetowinjackpot";
			defaultValue = "Chasing the Jackpot? Get the Perk for a 2X change of winning!";
			break;

		case SaleType.TimedSale8_2xXP:
			key = "featured_perk_2xxp";
			defaultValue = "Trying to level up? Get the 2x XP points Perk to level up fast!";
			break;

		case SaleType.TimedSale9_2xQueensFavorWinning:
                if (QueensFavorManager.IsHousePrize)
			{
				key = "featured_house_prize";
				defaultValue = "2x on House Prize Winnings!";
			}
			else
			{
				key = "featured_queens_favor";
				defaultValue = "2x on Queen’s Favor Winnings!";
			}
			break;
			    
		case SaleType.TimedSale10_2xTournamentWinning:
			key = "featured_2x_tournament";
			defaultValue = "2x Tournament Winnings!";
			break;
		}
		
		return Localization.Localize(key, defaultValue, false);
	}
	#endregion
}
