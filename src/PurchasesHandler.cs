using System;
using System.Collections.Generic;
using P31RestKit.Purchases;
using UnityEngine;

/// <summary>
/// App.Purchases: the game's purchase path through the platform store. It asks the store for the
/// game's products, starts one purchase at a time and, when the store answers, credits a paid
/// purchase to the player or reports the failure, telling the registered listeners either way.
/// A purchase counts only when the store reports it paid.
/// </summary>
public class PurchasesHandler
{
	private readonly List<KeyValuePair<Action<NativePurchase>, Action<NativePurchase>>> listeners = new List<KeyValuePair<Action<NativePurchase>, Action<NativePurchase>>>();
	private readonly List<Action<NativePurchase>> subscriptionListeners = new List<Action<NativePurchase>>();
	private readonly List<string> products = new List<string>();
	private readonly string subscriptionId;
	private PurchaseModel pending;
	private NativePurchase activeSubscription;

	public PurchasesHandler(string[] productIds, string subscriptionId)
	{
		this.subscriptionId = subscriptionId ?? string.Empty;
		StoreKitManager.productListReceivedEvent += OnProductList;
		StoreKitManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
		StoreKitManager.purchaseCancelledEvent += OnPurchaseCancelled;
		StoreKitManager.restoreTransactionsFinishedEvent += OnRestoreFinished;

		List<string> ids = new List<string>(productIds ?? new string[0]);
		if (this.subscriptionId.Length > 0)
		{
			ids.Add(this.subscriptionId);
		}
		StoreKitBinding.requestProductData(ids.ToArray());
	}

	/// <summary>
	/// What a product id sells, read from its name: "..._credits3" sells credits, a ticket pack
	/// event tickets, the subscription a subscription; other packs (remove ads, chests, chances)
	/// are special purchases.
	/// </summary>
	public static Consumable DeterminePackageType(string sku)
	{
		string id = (sku ?? string.Empty).ToLowerInvariant();
		if (id.Contains("subscription"))
		{
			return Consumable.subscription;
		}
		if (id.Contains("ticket"))
		{
			return Consumable.special_ticket_01;
		}
		if (id.Contains("_credits"))
		{
			return Consumable.credits;
		}
		if (id.Contains("coins"))
		{
			return Consumable.COINS;
		}
		if (id.Contains("keys"))
		{
			return Consumable.keys;
		}
		if (id.Contains("powerup"))
		{
			return Consumable.powerups;
		}
		return Consumable.special;
	}

	public void addPurchaseListener(Action<NativePurchase> onSuccess, Action<NativePurchase> onFailure)
	{
		listeners.Add(new KeyValuePair<Action<NativePurchase>, Action<NativePurchase>>(onSuccess, onFailure));
	}

	public void RemovePurchaseListeners(Action<NativePurchase> onSuccess, Action<NativePurchase> onFailure)
	{
		listeners.RemoveAll(l => l.Key == onSuccess && l.Value == onFailure);
	}

	public void addSubscriptionListener(Action<NativePurchase> onSubscribed)
	{
		if (!subscriptionListeners.Contains(onSubscribed))
		{
			subscriptionListeners.Add(onSubscribed);
		}
	}

	/// <summary>
	/// The paid subscription the store reported, or null.
	/// </summary>
	public NativePurchase GetActiveSubscription()
	{
		return activeSubscription;
	}

	/// <summary>
	/// Starts buying the package; false when the store cannot take payments or another purchase is
	/// still open.
	/// </summary>
	public bool Purchase(PurchaseModel purchase)
	{
		if (purchase == null || pending != null || !StoreKitBinding.canMakePayments())
		{
			return false;
		}
		// Callers send a model that names only the package; its prices and rewards come from the package list.
		purchase.CompleteFrom(PackagesManager.GetPackageById(purchase.Id));
		pending = purchase;
		StoreKitBinding.purchaseProduct(purchase.Id, 1);
		return true;
	}

	/// <summary>
	/// Asks the store for the purchases made before; when it is done the restore button is not
	/// offered again.
	/// </summary>
	public void RestorePreviousPurchases()
	{
		StoreKitBinding.restoreCompletedTransactions();
	}

	private void OnProductList(List<StoreKitProduct> list)
	{
		products.Clear();
		foreach (StoreKitProduct product in list)
		{
			products.Add(product.productIdentifier);
		}
	}

	private void OnPurchaseSuccessful(StoreKitTransaction transaction)
	{
		NativePurchase native = new NativePurchase(transaction.productIdentifier, transaction.transactionIdentifier, Application.bundleIdentifier, true);
		if (transaction.productIdentifier == subscriptionId)
		{
			pending = null;
			activeSubscription = native;
			foreach (Action<NativePurchase> listener in subscriptionListeners.ToArray())
			{
				listener(native);
			}
			return;
		}

		PurchaseModel purchase = pending;
		pending = null;
		if (purchase == null || purchase.Id != transaction.productIdentifier)
		{
			D.LogClientError("PurchasesHandler: the store reported " + transaction.productIdentifier + ", which was not being bought");
			return;
		}
		// The receipt's tallies start from the values before the purchase.
		StoreViewUI.GetInstance().UpdateUIPrePurchase();
		CreditPurchase(ref purchase, native);
		foreach (KeyValuePair<Action<NativePurchase>, Action<NativePurchase>> l in listeners.ToArray())
		{
			if (l.Key != null)
			{
				l.Key(native);
			}
		}
		DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
		// The store shows the receipts; it is brought up when the purchase came from elsewhere.
		if (StoreController.GetInstance() != null)
		{
			StoreController.HandlePurchased(purchase);
		}
		else
		{
			D.LogClientError("PurchasesHandler: no store to show the receipt of " + purchase.Id);
		}
	}

	private void OnPurchaseCancelled(string error)
	{
		PurchaseModel purchase = pending;
		pending = null;
		if (purchase == null)
		{
			return;
		}
		NativePurchase native = new NativePurchase(purchase.Id, null, Application.bundleIdentifier, false);
		foreach (KeyValuePair<Action<NativePurchase>, Action<NativePurchase>> l in listeners.ToArray())
		{
			if (l.Value != null)
			{
				l.Value(native);
			}
		}
		DefaultHandler<TimedSalesHandler>.Instance.HandlePurchaseFailed(ref purchase);
		DefaultHandler<MultiplierWheelPurchaseHandler>.Instance.HandlePurchaseFailed();
		if (MonoSingleton<SpecialPurchaseManager>.Instance != null)
		{
			MonoSingleton<SpecialPurchaseManager>.Instance.ErrorInPurchase(error);
		}
		if (MonoSingleton<StoreController>.Instance != null)
		{
			StoreController.HandlePurchaseFailed(ref purchase);
		}
		NotificationCenter.DefaultCenter.PostNotification(null, "OnPurchaseFailed");
	}

	private void OnRestoreFinished()
	{
		PlayerPrefs.SetInt("player_restored", 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gives the player what was paid for, through the game's purchase handlers in turn (special packages, VIP bonus and points,
	/// rebuy bonus, sale, scratch card, club points, timed sale, multiplier wheel, idol bonus),
	/// and records the purchase on the player.
	/// </summary>
	private static void CreditPurchase(ref PurchaseModel purchase, NativePurchase native)
	{
		Player player = App.Player;
		player.AddCredits(purchase.Credits);
		// A special package's handler grants it and may set what the VIP bonus and the Vault make of it.
		if (purchase.PurchaseType == Consumable.special && MonoSingleton<SpecialPurchaseManager>.Instance != null)
		{
			MonoSingleton<SpecialPurchaseManager>.Instance.HandlePurchased(ref purchase);
		}
		DefaultHandler<VipHandler>.Instance.ProcessPurchase(ref purchase);
		// The rebuy window runs from the previous purchase, so it is read before this one is recorded.
		DefaultHandler<RebuyBonusHandler>.Instance.ProcessPurchase(ref purchase);
		DefaultHandler<SalesHandler>.Instance.ProcessPurchase(ref purchase);

		player.MaxItemPurchased = purchase.Id;
		player.LastItemPurchased = purchase.Id;
		player.last_purchase = DateTime.UtcNow;
		player.TotalPurchase += purchase.SalePrice;
		player.TotalRevenue += (int)(purchase.SalePrice * 100);
		player.LastPurchasePrice = purchase.SalePrice;
		player.NumPurchase++;

		ScratchCardHandler.Instance.ProcessPurchase(ref purchase);
		ClubsBonusHandler.Instance.ProcessPurchase(ref purchase);
		DefaultHandler<TimedSalesHandler>.Instance.ProcessPurchase(ref purchase, ref native);
		DefaultHandler<MultiplierWheelPurchaseHandler>.Instance.ProcessPurchase(ref purchase);
		PharaohsIdolBonusReceipt.ProcessPurchase(ref purchase);
		player.SaveState();
		DefaultHandler<TrackingHandler>.Instance.ProcessPurchase(purchase, native);
	}
}
