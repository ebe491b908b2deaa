/*
 * Shows queued receipts one at a time through a single StoreReceiptDisplay. ShowStoreReceipts
 * enqueues only positive amounts and registers the window. Each Update shows the next entry
 * whenever the display is inactive, and this object hides itself once the display stays closed. If
 * the queue is empty at that point, it posts the last-receipt-closed and VIP bar notifications,
 * but only if a receipt was shown since the last post.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreReceiptQueue : MonoBehaviour
{
	[Serializable]
	public class StoreReceipt
	{
		public Consumable consumeableType;

		public float amount = 1000f;
	}

	[SerializeField]
	private StoreReceiptDisplay storeReceiptDisplay;

	[SerializeField]
	private List<ConsumableAmountPair> queue;

	private bool didShowReceipts;

	public bool DidShowReceipts
	{
		get
		{
			return didShowReceipts;
		}
		set
		{
			didShowReceipts = value;
		}
	}

	private void Update()
	{
		// The display is inactive between receipts, so closing one receipt brings up the next on
		// the following frame.
		if (queue.Count > 0 && !storeReceiptDisplay.gameObject.activeSelf)
		{
			ShowNextReceipt();
		}
		// Reached only when nothing was shown above. The object hides, and the batch ends only
		// when the queue is also empty.
		if (base.gameObject.activeSelf && !storeReceiptDisplay.gameObject.activeSelf)
		{
			NGUITools.SetActive(base.gameObject, state: false);
			if (queue.Count <= 0)
			{
				onLastReceiptClosed();
			}
		}
	}

	public void ShowNextReceipt()
	{
		if (StoreController.LogDebug)
		{
			Debug.Log("SHOW NEXT RECEIPT...");
		}
		if (queue.Count > 0)
		{
			DidShowReceipts = true;
			ShowStoreReceipt(queue[0].Key, queue[0].Value, queue[0].Scale, queue[0].ReceiptType);
			queue.RemoveAt(0);
		}
	}

	private void onLastReceiptClosed()
	{
		if (StoreController.LogDebug)
		{
			Debug.Log("Last Receipt Closed");
		}
		if (DidShowReceipts)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnLastReceiptClosed");
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");
			DidShowReceipts = false;
		}
	}

	public void ShowStoreReceipt(Consumable consumable, decimal amount, int scale = 6, ReceiptType receiptType = ReceiptType.PURCHASE)
	{
		if (StoreController.LogDebug)
		{
			Debug.Log("SHOW STORE RECEIPT " + consumable + " - " + amount + " - " + scale + " - " + receiptType);
		}
		storeReceiptDisplay.Show(consumable, amount, scale, receiptType);
	}

	public void ShowStoreReceipts(List<ConsumableAmountPair> receipts)
	{
		foreach (ConsumableAmountPair receipt in receipts)
		{
			// Zero and negative amounts are dropped and never shown.
			if (receipt.Value > 0m)
			{
				queue.Add(receipt);
			}
		}
		StoreWindowManager.Instance.Add(base.gameObject);
	}

	private void OnDisable()
	{
		if (DidShowReceipts)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		// Always closes the display so a receipt is not left open after this window hides.
		NGUITools.SetActive(storeReceiptDisplay.gameObject, state: false);
	}
}
