/*
 * Shows or hides the buy-more and earn-more buttons based on purchaser status and whether the
 * video-button feature is unlocked. Check runs on Start, on enable, and on the purchase, data,
 * server-update and level-up notifications. buttonsCanBeNull picks a branch that makes the same
 * choices but checks each button for null before toggling it.
 */
using UnityEngine;

public class EarnMoreBuyMoreManager : OnDataReadySubscriber {
	public GameObject BuyMoreButton;
	public GameObject EarnMoreButton;
	
	[SerializeField]
	private bool showBuyMoreForNonPurchasers;
	
	[SerializeField]
	private bool buttonsCanBeNull;
	
	private void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerUpdate");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelUp");
	}
	
	private void Start() {
		Check ();
	}
	
	private void OnLevelUp() {
		Check();
	}
	
	private void OnServerUpdate() {
		Check();
	}
	
	private void OnEnable() {
		Check();
	}
	
	private void OnPurchaseCompleted() {
		Check();
	}
	
	private void OnDataReady() {
		Check();
	}
	
	public void Check() {
		if ( !buttonsCanBeNull ) {
			// Purchasers always see buy-more. Non-purchasers see it only when
			// showBuyMoreForNonPurchasers is set.
			if ( AdsWrapper.IsPurchaser() ) {
				NGUITools.SetActive(BuyMoreButton, true);
				NGUITools.SetActive(EarnMoreButton, false);
			}
			else if ( FeatureLocker.IsFeatureUnlocked("VIDEO BUTTON", 3) ) {
				NGUITools.SetActive(BuyMoreButton, showBuyMoreForNonPurchasers);
				NGUITools.SetActive(EarnMoreButton, true);
			}
			else {
				NGUITools.SetActive(BuyMoreButton, showBuyMoreForNonPurchasers);
				NGUITools.SetActive(EarnMoreButton, false);
			}
		}
		else {
			if ( AdsWrapper.IsPurchaser() ) {
				if ( BuyMoreButton != null ) {
					NGUITools.SetActive(BuyMoreButton, true);
				}
					
				if ( EarnMoreButton != null ) {
					NGUITools.SetActive(EarnMoreButton, false);
				}
			}
			else if ( FeatureLocker.IsFeatureUnlocked("VIDEO BUTTON", 3) ) {
				if ( BuyMoreButton != null ) {
					NGUITools.SetActive(BuyMoreButton, showBuyMoreForNonPurchasers);
				}
					
				if ( EarnMoreButton != null ) {	
					NGUITools.SetActive(EarnMoreButton, true);
				}
			}
			else {
				if ( BuyMoreButton != null ) {
					NGUITools.SetActive(BuyMoreButton, showBuyMoreForNonPurchasers);
				}
					
				if ( EarnMoreButton != null ) {	
					NGUITools.SetActive(EarnMoreButton, false);
				}
			}
		}
		
		// This runs after either branch, so an assigned earn-more button ends up hidden whatever
		// was chosen above.
		if ( EarnMoreButton != null ) {
			NGUITools.SetActive(EarnMoreButton, false);
		}
	}
}
