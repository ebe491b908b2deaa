/*
 * Sells a credit pack that adds challenge time. On enable it prices a pack from the player's last
 * purchase, then re-targets the purchase with a more-time instruction. When a purchase carrying
 * that instruction completes, it waits for the store to close, then hides itself, resets the
 * challenge timer and resumes the challenge. Closing without buying opens the out-of-time prompt
 * again.
 */
using System;
using UnityEngine;

public class FastFortuneGetChips : MonoBehaviour 
{
	[SerializeField]
	private UILabel chipLabel;
	[SerializeField]
	private UILabel priceLabel;
	[SerializeField]
	private UILabel progressLabel;
	[SerializeField]
	private GameObject purchaseButton;
	[SerializeField]
	private GameObject closeButton;

	[SerializeField]
	private UISlider[] sliders = new UISlider[2];

	private PurchaseModel targetPackage;

	private bool purchaseSuccess = false;
	/// <summary>
	/// Seconds of challenge time granted per purchase.
	/// </summary>
	private int moreTime = 60;

	#region Unity Callbacks
	private void Awake()
	{
		UIEventListener.Get(purchaseButton).onClick	+= OnPurchaseButtonClicked;
		UIEventListener.Get(closeButton).onClick	+= OnCloseButtonClicked;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}

	private void OnEnable()
	{
		targetPackage = StoreController.GetTargetPackageToPrice(Consumable.credits, App.Player.LastPurchasePrice);
		// Labels are filled from the catalogue package before it is replaced below; the shown
		// credits include the VIP bonus for that amount.
		chipLabel.text = "+" + (targetPackage.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(targetPackage.Credits)).ToString(Game.numberFormatInt);
		// "$0.##" drops trailing zeros: 5 shows "$5" and 4.99 shows "$4.99".
		priceLabel.text = targetPackage.SalePrice.ToString("$0.##");

		PurchaseModel purchase = new PurchaseModel();
		purchase.Id = targetPackage.Id;
		purchase.AddInstruction(PurchaseCommands.FastFortuneChallenge_More_Time);
		purchase.TrackerPurchasePoint = TrackerPurchasePoints.Fast_Fortune;
		// The replacement carries only the Id, the more-time instruction and the tracking point;
		// OnPurchaseCompleted looks for that instruction.
		targetPackage = purchase;

		SetSliders();
	}

	private void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPurchaseCompleted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnStoreClose");
	}
	#endregion

	#region UI Events Callbacks
	private void OnCloseButtonClicked (GameObject sender)
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneOutOfTimePrompt>();
		NGUITools.SetActive(this.gameObject, false);
	}

	private void OnPurchaseButtonClicked(GameObject sender)
	{
		PurchaseProxy.Purchase(targetPackage);
	}
	#endregion

	private void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel purchase = null;
		//Check if this is a Fast Fortune Purchase
		if (n != null && n.data.Contains("purchase"))
		{
			purchase = (PurchaseModel) n.data["purchase"];
		}

		// Other purchases are ignored, and the store-close observer is added only here, so closing
		// the store after no such purchase does nothing.
		if (purchase != null && purchase.ContainsInstruction(PurchaseCommands.FastFortuneChallenge_More_Time))
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
			purchaseSuccess = true;
		}
	}

	private void OnStoreClose()
	{
		if (!purchaseSuccess) return;

		purchaseSuccess = false;

		NGUITools.SetActive(this.gameObject, false);

		// Sets a new end time from now; Continue then clears gameOver and resumes with the
		// collected wins kept.
		MonoSingleton<FastFortuneChallenge>.Instance.SetTimer(moreTime);
		MonoSingleton<FastFortuneChallenge>.Instance.Continue();
	}

	private void SetSliders()
	{
		float p = MonoSingleton<FastFortuneChallenge>.Instance.ProgressPercent;

		for (int i = 0; i < sliders.Length; i++)
		{
			sliders[i].sliderValue = p;
		}

		// The percent is truncated: 0.657 shows "65%".
		progressLabel.text = Math.Truncate(p * 100).ToString() + "%";
	}
}
