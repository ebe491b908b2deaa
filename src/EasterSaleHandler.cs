/*
 * Runs an Easter sale of three purchases at one price point that is kept across sessions, then
 * pays a jackpot. ProcessCurrentSale fixes the price once, saving it with a jackpot worth three
 * times the package's credits, and later forces every sale back to that saved price.
 * ProcessPurchase counts purchases toward the three, and CollectTotalReward pays the jackpot and
 * clears the saved state.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;
using UnityEngine;

public class EasterSaleHandler : SeasonalSaleHandler
{
	const string currentPurchase_key = "currentPurchase";
	public const int purchasesToComplete = 3;


	decimal perPurchaseBonus = 0.03m;	
	public float savedPricePoint = 0f;
	const string jackpotBonusCredits_key = "jackpotBonusCredits";
	const string savedPricePoint_key = "savedPricePoint";

	public EasterSaleHandler () : base()
	{
		// this ensures we never show an outdated package besides the specified minimum
		this.minPackagePrice = 9.99f;
	}

	// session seasonal sale state
	public int currentPurchaseLevel { get; private set; }

	/// <summary>
	/// Zero means no price point has been fixed yet, which makes ProcessCurrentSale choose and save
	/// one.
	/// </summary>
	public decimal jackpotBonusCredits { get; private set; }


	public override void ProcessPurchase (ref PurchaseModel currentPurchase)
	{
		Sale intent = SalesHandler.Instance.PurchaseIntentSale;
		if (intent.saleType != this.saleType)
			return;
		
		// ignore free purchases
		if (currentPurchase.SalePrice <= 0)
			return;

		int maxPurchases = purchasesToComplete;

		// Purchases past the third are ignored, so the level never goes above purchasesToComplete.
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
		
		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		
		// save intermediary information
		PersistState();
		
		SaleWindowManager.Instance.CloseCurrentWindow ();
	}

	public void CollectTotalReward()
	{
		if (currentPurchaseLevel < purchasesToComplete)
			return;

		// The jackpot was fixed when the price point was chosen, not summed from what was bought.
		App.Player.AddCredits(jackpotBonusCredits);
		
		currentPurchaseLevel = 0;

		jackpotBonusCredits = 0;

		savedPricePoint = 0;

		PersistState();
		
		// With the jackpot now zero, the next ProcessCurrentSale fixes a fresh price point and
		// jackpot.
		saleProcessed = false;	
	}
	
	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{		
		decimal baseAmount = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		decimal returnAmount = baseAmount + baseAmount * perPurchaseBonus;
		returnAmount += VipHandler.Instance.GetAdditionalAmountByAmount(returnAmount, true);
		return returnAmount;
	}
	
	public override void ProcessCurrentSale (ref Sale sale)
	{
		// The base either nulls the sale (before the start date) or, once per session, picks a new
		// price, which the saved price then overrides below.
		base.ProcessCurrentSale (ref sale);

		if (sale == null)
			return;

		if (jackpotBonusCredits == 0)
		{
			// add the permanent values
			this.savedPricePoint = sale.pricePoint;
			// Example: 1000 base credits give 1000 + 30 = 1030, plus the VIP extra on 1030, and
			// that total times three is the jackpot.
			this.jackpotBonusCredits = 3 * GetCreditsFromPricePointPackage (sale);
			PersistState();
		}
		else
		{
			// overwrite all info from the session with saved session sale
			sale.pricePoint = this.savedPricePoint;
			// Only the price point is persisted, so the package index is looked up again from it.
			sale.packageIndex = SalesHandler.GetPackageIndexForSale(sale.pricePoint);
		}
		
	}

	public override void ResetSale ()
	{
		base.ResetSale ();
		this.currentPurchaseLevel = 0;
		this.jackpotBonusCredits = 0;
		this.savedPricePoint = 0;
	}

	#region load and save
	
	protected override void Decode(JsonDictionary decoded)
	{
		currentPurchaseLevel = decoded.getInt(currentPurchase_key, 0);
		jackpotBonusCredits = decoded.getDecimal(jackpotBonusCredits_key, 0);
		savedPricePoint = decoded.getFloat(savedPricePoint_key, 0);
	}
	
	protected override Dictionary<string, object> Encode()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add(currentPurchase_key, currentPurchaseLevel);
		dict.Add(jackpotBonusCredits_key, jackpotBonusCredits.ToString());
		dict.Add(savedPricePoint_key, savedPricePoint);
		return dict;
	}
	#endregion

}
