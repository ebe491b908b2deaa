/*
 * Holds award receipts in a static list sorted by priority and shows them one award at a time.
 * QueueStoreAwardReceipts drops awards whose ids were queued before. It wraps the rest with a
 * priority, re-sorts ascending and asks the popup manager to enable this handler. Each activation,
 * and each "OnLastReceiptClosed" notification, shows the first award of the first wrapper, cashes
 * it out on the server and removes it. The handler deactivates when nothing is left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreReceiptTrigger : DefaultHandler<StoreReceiptTrigger>
{
	public class RewardWrapper
	{
		public List<Award> RewardList;

		public int RewardPriority;

		public bool ShowStoreAfter;

		public RewardWrapper(List<Award> rewardList, int rewardPriority, bool showStoreAfter = false)
		{
			RewardList = new List<Award>(rewardList);
			RewardPriority = rewardPriority;
			ShowStoreAfter = showStoreAfter;
		}
	}

	public static List<RewardWrapper> OrderedRewards = new List<RewardWrapper>();

	/// <summary>
	/// Every id ever queued; the code here never removes entries, so an award id is accepted at
	/// most once per process.
	/// </summary>
	private static List<string> existingIds = new List<string>();

	public static void QueueStoreAwardReceipts(List<Award> rewardList, int receiptPriority, bool showStoreAfter = false, int windowPriority = 111)
	{
		if (rewardList.Count <= 0)
		{
			return;
		}
		List<Award> list = new List<Award>(rewardList);
		List<Award> newAwards = new List<Award>();
		for (int i = 0; i < list.Count; i++)
		{
			if (!existingIds.Contains(list[i].id))
			{
				newAwards.Add(list[i]);
			}
		}
		if (newAwards.Count <= 0)
		{
			return;
		}
		RewardWrapper item = new RewardWrapper(newAwards, receiptPriority, showStoreAfter);
		for (int j = 0; j < newAwards.Count; j++)
		{
			existingIds.Add(newAwards[j].id);
		}
		OrderedRewards.Add(item);
		// OrderBy is a stable sort, so wrappers with equal priority keep their queue order; lower
		// values are shown first.
		OrderedRewards = OrderedRewards.OrderBy((RewardWrapper reward) => reward.RewardPriority).ToList();
		ConnectionlessPopupManager.EnableWindow<StoreReceiptTrigger>(windowPriority, doQueue: true);
	}

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLastReceiptClosed");
	}

	private void OnEnable()
	{
		ShowAward();
	}

	private void ShowAward()
	{
		// Needs at least one wrapper holding at least one award; wrappers are removed below as
		// soon as their last award is shown.
		Award award = OrderedRewards[0].RewardList[0];
		ConsumableAmountPair item = AwardController.GeneratePairFromAward(award);
		List<ConsumableAmountPair> receipts = new List<ConsumableAmountPair> { item };
		StoreViewUI.GetInstance().ShowReceipts(receipts, OrderedRewards[0].ShowStoreAfter);
		DefaultHandler<ServerHandler>.Instance.CashOutAward(award.id);
		// One award per call; the next one waits for the receipt queue to report its last receipt
		// closed.
		OrderedRewards[0].RewardList.RemoveAt(0);
		if (OrderedRewards[0].RewardList.Count <= 0)
		{
			OrderedRewards.RemoveAt(0);
		}
		MonoSingleton<StoreViewUI>.Instance.QueueStoreTrigger();
		App.Player.SaveState();
	}

	private void OnLastReceiptClosed()
	{
		if (OrderedRewards.Count > 0)
		{
			ShowAward();
		}
		else
		{
			NGUITools.SetActive(base.gameObject, state: false);
		}
	}
}
