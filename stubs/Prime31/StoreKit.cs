// Stand-in for Prime31's StoreKit plugin: lists the products asked for, every purchase ends cancelled and restore finds nothing; events arrive on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace P31RestKit.Purchases
{
	public class StoreKitProduct
	{
		public string productIdentifier;
		public string title;
	}

	public class StoreKitTransaction
	{
		public string productIdentifier;
		public string transactionIdentifier;
		public int quantity;
	}

	public static class StoreKitBinding
	{
		/// <summary>
		/// Always true here; the real binding asks StoreKit whether the device is allowed to make
		/// payments.
		/// </summary>
		public static bool canMakePayments() { return true; }

		public static void requestProductData(string[] productIdentifiers)
		{
			List<StoreKitProduct> products = new List<StoreKitProduct>();
			foreach (string id in productIdentifiers)
				products.Add(new StoreKitProduct { productIdentifier = id, title = id });
			StoreKitManager.Post(() => StoreKitManager.Raise(StoreKitManager.productListReceivedEvent, products));
		}

		public static void purchaseProduct(string productIdentifier, int quantity)
		{
			Debug.Log("StoreKit: purchase of " + productIdentifier + " cancelled");
			StoreKitManager.Post(() => StoreKitManager.Raise(StoreKitManager.purchaseCancelledEvent, "Purchase cancelled"));
		}

		public static void restoreCompletedTransactions()
		{
			Debug.Log("StoreKit: restore found no purchases");
			StoreKitManager.Post(() => { if (StoreKitManager.restoreTransactionsFinishedEvent != null) StoreKitManager.restoreTransactionsFinishedEvent(); });
		}
	}

	// Receives the store's answers on a hidden object and raises them as events, one frame after the call.
	public class StoreKitManager : MonoBehaviour
	{
		public static Action<List<StoreKitProduct>> productListReceivedEvent;
		public static Action<StoreKitTransaction> purchaseSuccessfulEvent;
		public static Action<string> purchaseCancelledEvent;
		public static Action restoreTransactionsFinishedEvent;

		static StoreKitManager instance;
		static readonly List<Action> pending = new List<Action>();

		internal static void Raise<T>(Action<T> handler, T value) { if (handler != null) handler(value); }

		internal static void Post(Action action)
		{
			if (instance == null)
			{
				GameObject holder = new GameObject("StoreKitManager");
				holder.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<StoreKitManager>();
			}
			pending.Add(action);
		}

		void Update()
		{
			Action[] actions = pending.ToArray();
			pending.Clear();
			foreach (Action action in actions)
				action();
		}
	}
}
