/*
 * Offers a discounted credit bundle after a tournament in which the player won nothing. On enable
 * it reads the last finished tournament from UIBYOCTournamentHandler, fills in the place and prize
 * text, picks a package near the timed-sale price, and finds the next cheaper and next dearer
 * packages. The up and down buttons move between these three through SwitchState, and
 * UpdatePackage publishes the shown package's sale price to TimedSalesHandler. Buying goes through
 * PurchaseProxy. When the matching purchase completes it opens the jackpot popup and deactivates,
 * and OnDisable then settles the tournament through clearAndCollect.
 */
using System;
using System.Collections.Generic;
using Com.EpixCode.Util.Events;
using UnityEngine;

public class TournamentResultSale : MonoBehaviour
{
	[SerializeField]
	private UILabel creditsAmountLabel;
	[SerializeField]
	private UILabel pricePackageLabel;
	[SerializeField]
	private UILabel placeLabel;
	[SerializeField]
	private UILabel ordinalLabel;
	[SerializeField]
	private UILabel tournamentPayoutLabel;
	[SerializeField]
	private UILabel topDetailLabel;
	[SerializeField]
	private GameObject buttonPackage;

	private PurchaseModel currentPackage;

	private bool isPurchasing;

	private PurchaseModel originalPackage;

	private PurchaseModel lowerPackage;

	private PurchaseModel upperPackage;

	[SerializeField]
	private GameObject upButton;

	[SerializeField]
	private GameObject downButton;

	private void OnEnable()
	{
		// The handler sets this in checkTournamentStatus before opening this window. Without it
		// there is nothing to show, so the window closes.
		BYOCTournament lastFinishedTournament = MonoSingleton<UIBYOCTournamentHandler>.Instance.lastFinishedTournament;
		if (lastFinishedTournament == null)
		{
			UnityEngine.Debug.LogError("[TournamentResultsPopup (BYOCTournament)] - A tournament just completed while the player is in the game scene, but the lastFinishedTournament reference is null.");
			this.CloseWindow();
			return;
		}
		int totalPlayers = lastFinishedTournament.totalPlayers;
		// Number of prize places shown in the header: 25 for up to 100 players and 50 above that,
		// e.g. 100 players gives "TOP 25" and 101 gives "TOP 50".
		int prizePlaceCount;
		if (totalPlayers <= 100)
		{
			prizePlaceCount = 25;
		}
		else
		{
			prizePlaceCount = 50;
		}
		this.topDetailLabel.text = string.Format(Localization.Localize("top_get_prizes", "TOP {0} GET PRIZES", false), (object)prizePlaceCount);
		decimal prize = lastFinishedTournament.prize;
		this.tournamentPayoutLabel.text = string.Format(Localization.Localize("tournament_sale_description", string.Empty, false), (object)prize.ToString(Game.numberFormatInt));
		this.placeLabel.text = lastFinishedTournament.getPlayerPlace().ToString();
		this.ordinalLabel.text = Ordinal.AddOrdinal(lastFinishedTournament.getPlayerPlace());
		// The timed-sale price is chosen first, and the single credit package nearest to it
		// becomes the middle option. With no package the window closes.
		float timedSalePrice = SalesHandler.ChoosePriceForTimedSale(0f);
		List<PurchaseModel> nearestPackagesToPrice = StoreController.GetNearestPackagesToPrice(Consumable.credits, timedSalePrice, 1);
		if (nearestPackagesToPrice.Count == 0)
		{
			this.CloseWindow();
			return;
		}
		this.originalPackage = nearestPackagesToPrice[0];
		// These are the nearest-priced neighbours on each side of the middle package. Either may
		// be null, which SetUpButtons uses to disable that arrow.
		this.lowerPackage = StoreController.GetNextNearestPricedPackage(Consumable.credits, nearestPackagesToPrice[0], true);
		this.upperPackage = StoreController.GetNextNearestPricedPackage(Consumable.credits, nearestPackagesToPrice[0], false);
		this.UpdatePackage(this.originalPackage);
		this.SetUpButtons(1);
	}

	private void UpdatePackage(PurchaseModel package)
	{
		this.currentPackage = package;
		// TimedSalesHandler.extraCredits is 0.3, so the shown amount is 130% of the package credits
		// before the VIP bonus, e.g. 10,000 credits become 13,000 plus whatever VipHandler adds
		// for that amount.
		decimal displayedCredits = this.currentPackage.Credits + this.currentPackage.Credits * TimedSalesHandler.extraCredits;
		displayedCredits += DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(displayedCredits, true);
		this.creditsAmountLabel.text = displayedCredits.ToString("##,##0");
		this.pricePackageLabel.text = Localization.Localize("for_lower", string.Empty, false) + " " + this.currentPackage.LocalPrice;
		// Marks the tournament sale active and records its price point. checkTournamentStatus
		// resets both when a tournament finishes.
		DefaultHandler<TimedSalesHandler>.Instance.isTournamentSaleActived = true;
		DefaultHandler<TimedSalesHandler>.Instance.tournamentPricePoint = this.currentPackage.SalePrice;
	}

	/// <summary>
	/// state is 0 for the lower package, 1 for the middle and 2 for the upper. From the lower
	/// package only up is enabled, and from the upper only down. From the middle, each arrow is
	/// enabled only when a package exists on that side.
	/// </summary>
	private void SetUpButtons(int state = 1)
	{
		this.upButton.GetComponent<UIButton>().isEnabled = ((this.upperPackage != null && state == 1) || state == 0);
		this.downButton.GetComponent<UIButton>().isEnabled = ((this.lowerPackage != null && state == 1) || state == 2);
	}

	private void SwitchState(int state)
	{
		switch (state)
		{
		case 0:
			this.UpdatePackage(this.lowerPackage);
			this.SetUpButtons(0);
			break;
		case 1:
			this.UpdatePackage(this.originalPackage);
			this.SetUpButtons(1);
			break;
		case 2:
			this.UpdatePackage(this.upperPackage);
			this.SetUpButtons(2);
			break;
		}
	}

	/// <summary>
	/// The current tier is found by comparing sale prices with the stored packages. Up moves
	/// lower→middle→upper and down the reverse, and a press at either end matches no branch and
	/// does nothing.
	/// </summary>
	private void AdjustLTOSale(GameObject sender)
	{
		if (sender == this.upButton)
		{
			if (this.currentPackage.SalePrice == this.originalPackage.SalePrice)
			{
				this.SwitchState(2);
			}
			else if (this.currentPackage.SalePrice == this.lowerPackage.SalePrice)
			{
				this.SwitchState(1);
			}
		}
		else if (this.currentPackage.SalePrice == this.originalPackage.SalePrice)
		{
			this.SwitchState(0);
		}
		else if (this.currentPackage.SalePrice == this.upperPackage.SalePrice)
		{
			this.SwitchState(1);
		}
	}

	/// <summary>
	/// Runs after CloseWindow hides the object, as well as on any other disable. clearAndCollect
	/// then credits any payout and clears the finished tournament, and does nothing unless the
	/// handler's status is finished.
	/// </summary>
	private void OnDisable()
	{
		this.isPurchasing = false;
		if (this.currentPackage != null && MonoSingleton<UIBYOCTournamentHandler>.Instance != null)
		{
			MonoSingleton<UIBYOCTournamentHandler>.Instance.clearAndCollect();
		}
	}

	public void Awake()
	{
		// The buy button raises OnPurchaseTournamentSale through EpixEvents, and purchase results
		// arrive as OnPurchaseCompleted notifications.
		EventExtension.AddEventListener(this, "OnPurchaseTournamentSale", this.buttonPackage, new Action<IEventObject>(this.OnPurchaseSale), EpixEvents.ExecutionOrder.Normal);
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
		UIEventListener.Get(this.upButton).onClick += new UIEventListener.VoidDelegate(this.AdjustLTOSale);
		UIEventListener.Get(this.downButton).onClick += new UIEventListener.VoidDelegate(this.AdjustLTOSale);
	}

	private void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel purchaseModel = null;
		if (n != null && n.data.Contains("purchase"))
		{
			purchaseModel = (PurchaseModel)n.data["purchase"];
		}
		// Closes only for a purchase this window started, and only when its Id matches the package
		// shown now. Other purchases are ignored.
		if (this.isPurchasing && purchaseModel != null && purchaseModel.Id == this.currentPackage.Id)
		{
			this.CloseWindow();
		}
	}

	private void OnDestroy()
	{
		EventExtension.RemoveEventListener(this, "OnPurchaseTournamentSale", this.buttonPackage, new Action<EpixEvents.EventObject>(this.OnPurchaseSale));
	}

	public void OnPurchaseSale(IEventObject obj)
	{
		this.isPurchasing = true;
		PurchaseProxy.Purchase(this.currentPackage.Id);
	}

	private void CloseWindow()
	{
		// Hands the jackpot popup a zero payout with the player's place and shows it, then hides
		// this window, which triggers OnDisable.
		BYOCTournament lastFinishedTournament = MonoSingleton<UIBYOCTournamentHandler>.Instance.lastFinishedTournament;
		ConnectionlessPopupManager.GetWindow<TournamentJackpotPopUp>().SetCurrTournamentDetails(false, new decimal(0), (lastFinishedTournament != null) ? lastFinishedTournament.getPlayerPlace() : 0);
		ConnectionlessPopupManager.EnableWindow<TournamentJackpotPopUp>(128, true);
		NGUITools.SetActive(base.gameObject, false);
	}
}
