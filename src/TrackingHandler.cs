// Reports completed purchases to the analytics trackers: the transaction, its price band, the credits
// bought and whether the buyer is new or returning.
using System.Collections.Generic;
using System.Globalization;

public class TrackingHandler : DefaultHandler<TrackingHandler>
{
	/// <summary>
	/// Exact sale prices that also get a "Purchase &lt;price&gt;" event; a price not listed, such
	/// as 3.49, gets only the other events.
	/// </summary>
	private static readonly float[] priceBands = { 1.99f, 2.99f, 4.99f, 5.99f, 9.99f, 14.99f, 19.99f, 24.99f, 29.99f, 34.99f, 49.99f, 69.99f, 99.99f, 149.99f, 199.99f };

	public void ProcessPurchase(PurchaseModel purchase, NativePurchase nativePurchase)
	{
		if (purchase == null)
		{
			return;
		}
		// Invariant culture with two decimals, so 4.99 always reads "4.99", never "4,99"; the same
		// text goes into the transaction and the band event name.
		string price = purchase.SalePrice.ToString("0.00", CultureInfo.InvariantCulture);
		Dictionary<string, object> transaction = new Dictionary<string, object>();
		transaction.Add("sku", purchase.Id);
		transaction.Add("price", price);
		transaction.Add("purchase_point", purchase.TrackerPurchasePoint.ToString());
		transaction.Add("token", nativePurchase != null ? nativePurchase.Token : string.Empty);
		if (!string.IsNullOrEmpty(purchase.LTOModifier))
		{
			transaction.Add("lto", purchase.LTOModifier);
		}
		// Queued without a flush; the next track call, which flushes by default, prints it along
		// with its own event.
		App.Tracker.track(Events.TRANSACTION, transaction, false);

		foreach (float band in priceBands)
		{
			if (purchase.SalePrice == band)
			{
				App.Tracker.track("Purchase " + price);
				break;
			}
		}
		if (purchase.Credits > 0)
		{
			App.Tracker.track(Events.PURCHASE_CREDITS, "Amount", purchase.Credits.ToString(CultureInfo.InvariantCulture));
		}
		// A purchase count of 0 or 1 reports a first-time buyer, 2 or more a repeat purchaser.
		App.Tracker.track(App.Player.NumPurchase <= 1 ? Events.FIRST_TIME_BUYER : Events.REPEAT_PURCHASER, "sku", purchase.Id);
		App.Tracker.flush();
	}
}
