/*
 * Offers the VIP feedback popup after a successful purchase. Once data is ready it registers
 * purchase callbacks a single time. Each completed purchase opens VipFeedbackPopup if the player's
 * total purchases exceed 90 and no answer has been recorded yet.
 */
using UnityEngine;

public class VipRecognitionFeedback : MonoBehaviour
{
	[SerializeField] private bool debug = false; 

	private bool isInitialized = false;

	/// <summary>
	/// Stored in PlayerPrefs as 0 or 1. Any stored value of 1 or more counts as already asked.
	/// </summary>
	public static bool HasPromptedFeedback 
	{
		get
		{ 
			return PlayerPrefs.GetInt("vip_feedback", 0) >= 1;
		}

		set
		{
			int val = (value ? 1 : 0 );
            PlayerPrefs.SetInt("vip_feedback", val);       
		}
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	private void OnDataReady()
	{
		if (debug) 
		{
			Debug.LogWarning("DATA READY");
		}

		Initialize ();
	}

	private void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		App.Purchases.addPurchaseListener(OnPurchaseCompleted, OnPurchaseFailed);

		if (debug) 
		{
			Debug.LogWarning("SET PURCHASE CALLBACK");
		}

		isInitialized = true;
	}

	/// <summary>
	/// Check if we can prompt after a succesful purchase
	/// </summary>
	/// <param name="purchased"></param>
	private void OnPurchaseCompleted(NativePurchase purchased)
	{
		#pragma warning disable
		string sku = purchased.Sku;

		if (debug) 
		{
			Debug.LogWarning("CHEEEEEECK");
		}

		DoCheckFeedback();
	}

	public void OnPurchaseFailed(NativePurchase purchaseFailed)
	{
	}

	private void DoCheckFeedback()
	{
		if (VipFridayGift.PlayerIsWhale && !HasPromptedFeedback)
		{
			ConnectionlessPopupManager.EnableWindow<VipFeedbackPopup>(128, true);
		}
	}
}
