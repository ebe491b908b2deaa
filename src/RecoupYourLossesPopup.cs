/*
 * Offers the player a one-time purchase that refunds the coins lost on the current machine since
 * the last recoup. ShowRecoupYourLossesPopup decides visibility from the loss amount. OnEnable
 * computes the loss and picks the store package priced nearest below it, and BuyLosses buys the
 * recoup package with that price. The recoup packages come from the currency prefix of the first
 * store package, and a purchase-completed notification closes the popup when the purchase matches
 * one of them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using prime31;
using P31RestKit;
using FacebookMini;

public class RecoupYourLossesPopup : MonoBehaviour 
{	
	
	private const float COMPARE_PRIZE_BASE = 1.99f;
	private const float COMPARE_PRIZE_BASE_HIGH = 199.99f;
	
	[SerializeField]
	private UILabel lossesLabel;
	
	[SerializeField]
	private UILabel descriptionLabel;
	
	[SerializeField]
	private GameObject buyButton;
	
	[SerializeField]
	private UILabel buyCoinsLabel;
	
	[SerializeField]
	private UILabel buyAmountLabel;
	
	[SerializeField]
	private GameObject closeButton;
	
	/// <summary>
	/// Losses since the last recoup, taken each time the popup is enabled; shown as the coin amount
	/// and read by SetPrice.
	/// </summary>
	private decimal totalMachineLosses;
	
	private PurchaseModel purchase;
	
	private List<Dictionary<string, object>> recoupEconomyPackages = new List<Dictionary<string, object>>();	
	
	//--------------------------------------
	// PRIVATE METHODS
	//--------------------------------------
	
	private void Awake()
	{
		UIEventListener.Get(buyButton).onClick += BuyLosses;
		UIEventListener.Get(closeButton).onClick += ClosePopup;
		// The currency is the text before "_credits" in the first configured package id; the
		// recoup purchase handler derives it the same way.
		string currency = App.Configuration.storeConfig.purchasePackages[0].Substring(0, App.Configuration.storeConfig.purchasePackages[0].IndexOf("_credits"));
		recoupEconomyPackages = PackagesManager.GetRecoupYourLossesPackages(currency);
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}
	
	private void OnEnable()
	{
		// Subtracting the baseline leaves only the losses since the last recoup purchase, which
		// resets that baseline.
		totalMachineLosses = SlotsEngine.Instance.totalMachineSessionLosses - SlotsEngine.Instance.totalMachineSessionLossesBeforeRecoup;
		SetLabels();
		SetPrice();

	}
	
	private void SetLabels()
	{
		lossesLabel.text = buyCoinsLabel.text = totalMachineLosses.ToString( Game.numberFormatInt );
		descriptionLabel.text = string.Format(Localization.Localize("recoup_your_losses", "You spent [ffffff]{0}[-] Coins in [ffffff]{1}[-]. Recoup your Coins for this one time only low price!"), 
												totalMachineLosses.ToString( Game.numberFormatInt ), 
												LevelManager.CurrentLevel.displayName);
	}
	
	private void SetPrice()
	{
		// When no package is found, purchase is null and the price label keeps its previous text.
		purchase = StoreController.GetNearestPackageBelowAmountWithVIP(totalMachineLosses);
		
		if (purchase != null)
		{
			buyAmountLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}"), purchase.LocalPrice);
		}
	}
	
	private void BuyLosses( GameObject sender )
	{
		int indexNearestPackage;
		
		// Finds the recoup package whose price equals the sale price of the store package chosen
		// in SetPrice.
		for( indexNearestPackage = 0; indexNearestPackage < recoupEconomyPackages.Count; indexNearestPackage++ )
		{
			if( float.Parse(recoupEconomyPackages[ indexNearestPackage ][ "price" ].ToString()) == purchase.SalePrice )
			{
				break;
			}
		}
		
		PurchaseProxy.Purchase( recoupEconomyPackages[ indexNearestPackage ][ "id" ].ToString() );
		
	}
	
	private void ClosePopup( GameObject sender )
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "LeaveGameScene");
		NGUITools.SetActive(gameObject, false);
	}
	
	private void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel purchased = null;
		
		if (n != null && n.data.Contains("purchase"))
		{
			purchased = (PurchaseModel)n.data["purchase"];
			
			foreach( Dictionary<string, object> package in recoupEconomyPackages )
			{
				// This uses Contains rather than equality, so a purchased id that embeds the
				// package id still closes the popup.
				if( purchased.Id.Contains( package[ "id" ].ToString() ) )
				{
					NGUITools.SetActive (gameObject, false);
					break;
				}
			}
		}
	}
	
	public bool ShowRecoupYourLossesPopup()
	{
		
		PurchaseModel firstPack = StoreController.GetNearestPackagesToPrice(Consumable.credits, COMPARE_PRIZE_BASE, 1)[0];
		PurchaseModel secondPack = StoreController.GetNearestPackagesToPrice(Consumable.credits, COMPARE_PRIZE_BASE_HIGH, 1)[0];
		
		// Shown only when losses exceed the credits plus VIP extra of the pack nearest 1.99 and
		// stay under twice those of the pack nearest 199.99. Example, ignoring VIP: with 10,000
		// and 2,000,000 credit packs, losses of 50,000 qualify.
		if( (( SlotsEngine.Instance.totalMachineSessionLosses - SlotsEngine.Instance.totalMachineSessionLossesBeforeRecoup > ( firstPack.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(firstPack.Credits, false)) ) && 
			 ( SlotsEngine.Instance.totalMachineSessionLosses - SlotsEngine.Instance.totalMachineSessionLossesBeforeRecoup < ( (secondPack.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(secondPack.Credits, false)) * 2) )) )
		{
			NGUITools.SetActive(gameObject, true);
			return true;
		}
		
		NGUITools.SetActive(gameObject, false);
		return false;
	}
}
