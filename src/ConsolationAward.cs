/*
 * Keeps a pending credit award for heavy spenders and shows it once. After data is ready it
 * listens for purchases, and it stores a quarter of the last purchase's credits in PlayerPrefs
 * when that beats the stored value. GetReadyToGrantLowCreditAward sets a flag so the next spin end
 * shows the award. TryShowConsolation opens the popup and zeroes the stored amount. The spin-end
 * listener is registered only when no OOCFlow instance exists at Awake.
 */
using UnityEngine;
using System.Globalization;

public class ConsolationAward : MonoBehaviour 
{
	private bool isInitialized = false; 

	private float consolationAwardPercentage = 0.25f;
	private static bool waitingToShowAtSpinEnd = false;

	private static bool PlayerIsWhale {get {return App.Player.TotalPurchase > 90f;}}


	// hacky method for gleaning player purchaes, from before we had access
	// to player receipts
	// This value is used to determine the consolation amount
	private static float EstimatedCreditsPurchased 
	{
		get 
		{
			return  App.Player.TotalPurchase * PackagesManager.GetAmountPerUnitSpent();
		}
	}

	/// <summary>
	/// Stored as a string so the decimal survives restarts. A missing key reads as 0, which means
	/// nothing is pending.
	/// </summary>
	private static decimal StoredLowCreditsAward
	{
		get
		{
			return decimal.Parse(PlayerPrefs.GetString("locred_award", "0"), NumberStyles.Any);
		}

		set
		{
			PlayerPrefs.SetString("locred_award", value.ToString());
			PlayerPrefs.Save();
		}
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");

		if(OOCFlow.Instance == null)
			NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	private void OnDataReady()
	{
		Initialize();
	}

	private void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		App.Purchases.addPurchaseListener(PurchaseSuccess, PurchaseFailed);

		isInitialized = true;
	}

	private void PurchaseSuccess(NativePurchase purchaseSuccess)
	{
		PurchaseModel purchase = StoreController.FindLastPurchase();
		if(purchase == null)
			return;
		decimal creditsAmount = purchase.Credits;
		decimal creditsToGive = creditsAmount * 0.25m;

		// Keeps only the largest pending award. After purchases of 400 and then 200 credits the
		// store holds 100, not 150.
		if (creditsToGive > StoredLowCreditsAward)
		{
			StoredLowCreditsAward = creditsToGive;
		}
	}

	private void PurchaseFailed(NativePurchase purchaseFailed)
	{
	}

	public static bool GetReadyToGrantLowCreditAward ()
	{
		if (StoredLowCreditsAward <= 0)
		{
			return false;
		}
		
		waitingToShowAtSpinEnd = true;
		return true;
	}

	private void OnSpinEnded(Notification notification)
	{
		if (!waitingToShowAtSpinEnd)
		{
			return;
		}
		TryShowConsolation();
		waitingToShowAtSpinEnd = false;
	}
	public static bool TryShowConsolation()
	{
		if (!PlayerIsWhale)
		{
			return false;
		}

		if (StoredLowCreditsAward <= 0)
		{
			return false;
		}
		ConnectionlessPopupManager.GetWindow<ConsolationAwardPopup>().Show(StoredLowCreditsAward);
		StoredLowCreditsAward = 0;
		return true;
	}

	void OnDestroy()
	{
		if (App.Purchases != null)
		{
			App.Purchases.RemovePurchaseListeners(PurchaseSuccess, PurchaseFailed);
		}
	}
}
