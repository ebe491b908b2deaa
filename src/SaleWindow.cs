/*
 * Base behaviour for one sale popup. SetCurrentSale stores a sale and fills the price, credits,
 * offer and first-purchase labels, and the countdown is then redrawn every 30th frame. When the
 * sale stops being valid, the window deactivates itself and tells SaleWindowManager, which reloads
 * the current sale. Purchase clicks arrive through a listener on the first purchase button that
 * CheckIn registers once, and they are forwarded to the manager. Enabling and disabling the window
 * toggle the manager's shared background, and disabling or destroying it posts OnSalesClosed.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

public class SaleWindow : MonoBehaviour {
	public const string PurchaseSaleEvent = "OnPurchaseClicked";
	/// <summary>
	/// Days, hours, minutes and seconds for seasonal sales; the trailing [-] closes an NGUI colour
	/// tag.
	/// </summary>
	private const string daysformat = "{0:00}:{1:00}:{2:00}:{3:00}[-]";
	private const string format = "{0:00}:{1:00}[-]";
	
	[SerializeField] protected Sale currentSale;
	[SerializeField] protected UILabel limitedTimeOfferLabel;
	[SerializeField] protected UILabel countDownLabel;
	[SerializeField] protected UILabel saleDescriptionLabel;
	[SerializeField] protected UILabel creditsQuantityLabel;
	[SerializeField] protected GameObject purchaseButtonOne;
	[SerializeField] protected string concatToLTOLabel;
	[SerializeField] protected UILabel firstPurchaseLabel;

    /// <summary>
    /// Static, so every window shares the same interval; at a steady 60 fps the timer refreshes
    /// about twice a second.
    /// </summary>
    private static int framesToSkip = 30;
    int currentFrame = 0;

	protected bool registered = false;


	/// <summary>
	/// Repeated calls add the listener only once, because RegisterListeners checks registered.
	/// </summary>
	virtual public void CheckIn () {
		RegisterListeners();
	}

	/// <summary>
	/// Marks the handler's current sale, if it has one, as seen and saves it even when no sale is
	/// assigned, so it is not auto-shown again.
	/// </summary>
	virtual public void Show() {
		if(currentSale != null) {
			NGUITools.SetActive(gameObject, true);
		}
		Sale handlerSale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
		if(handlerSale == null)
			return;
		handlerSale.seen = true;
		DefaultHandler<SalesHandler>.Instance.SaveCurrentSale();
	}

	virtual public void Hide() {
		NGUITools.SetActive(gameObject, false);
	}

	virtual public void SetCurrentSale(Sale sale){
		currentSale = sale;
		Refresh();
	}

	virtual protected void Refresh() {
		if(currentSale == null)
			return;
		if(saleDescriptionLabel) {
			saleDescriptionLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}", false), SalesHandler.GetNearestSalePackage(currentSale).LocalPrice);
		}
		if(creditsQuantityLabel) {
			// Shows the sale amount plus the VIP bonus for that amount, with group separators and
			// no decimals.
			creditsQuantityLabel.text = (currentSale.amount+DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(currentSale.amount, true)).ToString("##,##0");
		}
		if(limitedTimeOfferLabel) {
			limitedTimeOfferLabel.text = Localization.Localize("limited_time_offer", "LIMITED TIME OFFER", false)+concatToLTOLabel;
		}
		if(firstPurchaseLabel) {
			if(App.Player.TotalPurchase <= 0) {
				firstPurchaseLabel.text = Localization.Localize("your_first_purchase_is_200", "Your First purchase is\nworth +200%", false);
			} else {
				firstPurchaseLabel.text = Localization.Localize("your_next_purchase_is_200", "Your Next purchase is\nworth +200%", false);
			}
		}
		RefreshTimer();
	}

	virtual protected void RefreshTimer() {
		if(currentSale == null)
			return;
		// Checked before the label, so a sale that has expired or is no longer eligible closes the
		// window and makes the manager fetch a new sale instead of showing a zero countdown.
		if(!currentSale.Valid) {
			NGUITools.SetActive(gameObject, false);
			MonoSingleton<SaleWindowManager>.Instance.SaleExpired();
			return;
		}
		if(countDownLabel) {
			var remainingTime = currentSale.RemainingTime;
			if (remainingTime.TotalSeconds > 0) {
				if (currentSale.IsSeasonalSale) {
					countDownLabel.text = string.Format(daysformat, remainingTime.Days, remainingTime.Hours,remainingTime.Minutes,remainingTime.Seconds);
				} else {
					// Non-seasonal countdowns show minutes and seconds only; hours and days are
					// counted in the minutes, so 1h05m shows as 65:00.
					countDownLabel.text = string.Format(format, (int)remainingTime.TotalMinutes,remainingTime.Seconds);
				}
			} else {
				countDownLabel.text = Localization.Localize("Expired", string.Empty, false);
			}
		}
	}

    private void Update()
    {
        currentFrame++;

        // Resetting the counter to 0 keeps it from growing without limit, so the refresh fires
        // once every 30 frames.
        if ((currentFrame % framesToSkip) == 0)
        {
            currentFrame = 0;
            RefreshTimer();
        }
    }

	private void OnDestroy () {
        UnregisterListeners();
		Cleanup();
	}

	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset; it pulls the handler's
	/// current sale into the window.
	/// </summary>
	private void Reset() {
		SetCurrentSale(DefaultHandler<SalesHandler>.Instance.GetCurrentSale());
		Refresh();
	}

	virtual protected void OnPurchaseSale (IEventObject clickedObject) {
		Purchase();
	}

	private void OnEnable() {
		MonoSingleton<SaleWindowManager>.Instance.ShowBackground(true);
	}
	
	/// <summary>
	/// Destroying an enabled window runs OnDisable and then OnDestroy, so Cleanup and its
	/// OnSalesClosed post can happen twice for one window.
	/// </summary>
	private void OnDisable() {
		Cleanup();
	}
	
	private void Cleanup() {
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSalesClosed");
		MonoSingleton<SaleWindowManager>.Instance.ShowBackground(false);
	}
	
	virtual protected void RegisterListeners() {
		if(registered) return;
		this.AddEventListener(PurchaseSaleEvent, this.purchaseButtonOne, this.OnPurchaseSale);
		registered = true;
	}
	
	virtual protected void UnregisterListeners() {
		if(this.purchaseButtonOne != null)
			this.RemoveEventListener(PurchaseSaleEvent, this.purchaseButtonOne, this.OnPurchaseSale);
	}

	virtual protected void Purchase() {
		MonoSingleton<SaleWindowManager>.Instance.Purchase();
	}
}
