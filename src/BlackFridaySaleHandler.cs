using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;


public class BlackFridaySaleHandler : SeasonalSaleHandler
{
	const string currentPurchase_key = "currentPurchase";
	const string totalPurchasedCredits_key = "totalPurchasedCredits";

	public BlackFridaySaleHandler () : base()
	{
	}

	// session seasonal sale state
	public int currentPurchaseLevel { get; private set; }
	decimal totalPurchasedCredits;
	public const int purchasesToComplete = 6;

	decimal perPurchaseBonus = 0.04m;
	decimal completedBonus = 0.06m;

	public decimal extraBonusCredits 
	{
		get
		{
			// A 6% bonus on everything bought during the sale, rounded to whole credits; 10000
			// credits gives 600.
			return Math.Round(totalPurchasedCredits * completedBonus);
		}
	}

	public decimal getCompletedBonusInPercent 
	{
		get
		{
			return completedBonus * 100;
		}
	}

	public override void ProcessPurchase (ref PurchaseModel currentPurchase)
	{
		Sale intent = SalesHandler.Instance.PurchaseIntentSale;
		// Only purchases made while this sale is the purchase intent count.
		if (intent.saleType != this.saleType)
			return;

		// ignore free purchases
		if (currentPurchase.SalePrice <= 0)
			return;

		int maxPurchases = purchasesToComplete;
		
		// After six counted purchases further ones get no bonus until the total reward is
		// collected.
		if (currentPurchaseLevel >= maxPurchases)
			return;

		currentPurchaseLevel ++;

		// check to see if that purchase is the right one and add the percentage bonus
		if (intent.pricePoint == currentPurchase.SalePrice)
		{
			// add a percentage extra
			decimal extra = Math.Round(currentPurchase.Credits * perPurchaseBonus);
			App.Player.AddCredits(extra);
			currentPurchase.AddReward("credits", extra);
		}

		// add credits to total so we can do the extra at the end
		totalPurchasedCredits += currentPurchase.Credits + VipHandler.Instance.GetAdditionalAmountByAmount(currentPurchase.Credits, true);

		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);

		// save intermediary information
		PersistState();
	}

	public void CollectTotalReward()
	{
		// Pays nothing until all six purchases are counted, then clears progress so the sale can
		// be run again.
		if (currentPurchaseLevel < purchasesToComplete)
			return;

		decimal extra = Math.Round(totalPurchasedCredits * completedBonus);
		App.Player.AddCredits(extra);

		currentPurchaseLevel = 0;
		totalPurchasedCredits = 0;

		PersistState();

		saleProcessed = false; // forcing to process a new sale so in case currently displayed purchase card is the extras one it'll be updated as if there was a new sale
	}

	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{		
		decimal baseAmount = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		// Preview of the package with the 4% bonus, then the VIP amount worked out on that boosted
		// figure.
		decimal returnAmount = baseAmount + baseAmount * perPurchaseBonus;
		returnAmount += VipHandler.Instance.GetAdditionalAmountByAmount(returnAmount);			
		return returnAmount;
	}

	#region load and save

	protected override void Decode(JsonDictionary decoded)
	{
		currentPurchaseLevel = decoded.getInt(currentPurchase_key, 0);
		totalPurchasedCredits = decoded.getDecimal(totalPurchasedCredits_key, 0);
	}
	
	protected override Dictionary<string, object> Encode()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add(currentPurchase_key, currentPurchaseLevel);
		// Decimals are stored as strings so the JSON round trip keeps them exact.
		dict.Add(totalPurchasedCredits_key, totalPurchasedCredits.ToString());
		return dict;
	}
	#endregion


}
