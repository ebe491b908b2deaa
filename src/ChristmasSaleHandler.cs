using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;
using UnityEngine;

/// <summary>
/// One gift slot: its price, its package, the credits paid for it, and the hidden bonus paid when
/// it is opened.
/// </summary>
public class ChristmasGift
{
	public float pricePoint;
	public int packageIndex;

	public decimal totalCreditsAmount;
	public decimal bonusCreditsAmount;

	public bool isPurchased;
	public bool isOpened;

	public override string ToString()
	{
		return string.Format("[ChristmasSaleHandler: pricePoint={0}, bonusCreditsAmount={1}, totalCreditsAmount={2}]", pricePoint, 
		                     bonusCreditsAmount, totalCreditsAmount);
	}
}

public class ChristmasSaleHandler : SeasonalSaleHandler
{
	public ChristmasSaleHandler () : base()
	{
	}

	public const int numGifts = 6;

	ChristmasGift[] gifts = null;

	/// <summary>
	/// Index of the gift whose purchase is pending, or -1 when none is.
	/// </summary>
	int currentPurchaseGiftIndex = -1;

	// bonus percent added for each purchase
	static readonly decimal bonusPerPurchase = 0.30m;
	static readonly decimal bonusSuperGift = 0.50m;

	public ChristmasGift[] Gifts
	{
		get
		{ return gifts; }
	}

	public override void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		Sale intent = SalesHandler.Instance.PurchaseIntentSale;
		if (intent.saleType != this.saleType)
			return;
		
		// Only a purchase started through PurchasePresent has a valid index here.
		if (currentPurchaseGiftIndex < 0 || currentPurchaseGiftIndex >= numGifts)
			return;

		ChristmasGift currentGift = gifts[currentPurchaseGiftIndex];

		// check to see if it's the present purchased
		if (currentPurchase.SalePrice != currentGift.pricePoint || currentGift.isPurchased)
			return;

		// add a percentage extra
		decimal bonus = Math.Round(currentPurchase.Credits * bonusPerPurchase);
		App.Player.AddCredits(bonus);
		currentPurchase.AddReward("credits", bonus);

		// add credits to total so we can do the extra at the end
		currentGift.totalCreditsAmount = currentPurchase.Credits + VipHandler.Instance.GetAdditionalAmountByAmount(currentPurchase.Credits, true);
		// The hidden bonus is 10%, 20% or 30% of the gift total, since Range with ints excludes
		// the upper bound 4.
		currentGift.bonusCreditsAmount = currentGift.totalCreditsAmount * UnityEngine.Random.Range(1, 4) * 0.10m;

		currentGift.isPurchased = true;
		gifts[currentPurchaseGiftIndex] = currentGift;

		// Clears the pending gift so a second purchase cannot count against the same slot.
		currentPurchaseGiftIndex = -1;

		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);

		// save intermediary information
		PersistState();
	}

	public decimal GetCreditsFromPricePointGift(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return 0;

		decimal baseAmount = PackagesManager.GetCreditsAmountByIndex("credits", gifts[giftIndex].packageIndex);
		decimal returnAmount = baseAmount + baseAmount * bonusPerPurchase;
		returnAmount += VipHandler.Instance.GetAdditionalAmountByAmount(returnAmount);
		return returnAmount;
	}

	public void PurchasePresent(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return;
		
		// Forces the sale to this gift's price before the purchase is built, so the purchase id
		// and the intent sale match the gift.
		SalesHandler.Instance.ForceSpecificSale(this.saleType, gifts[giftIndex].pricePoint);
		currentPurchaseGiftIndex = giftIndex;
		
		PurchaseModel m = new PurchaseModel();
		m.Id = SalesHandler.GetPurchaseIdBySale(SalesHandler.Instance.GetCurrentSale());
		m.AddInstruction(PurchaseCommands.Do_Not_Fast_Lane);
		
		PurchaseProxy.Purchase(m);
	}

	public void OpenPresent(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return;

		// already opened
		if (gifts[giftIndex].isOpened)
			return;

		// add the reward credits
		App.Player.AddCredits(gifts[giftIndex].bonusCreditsAmount);

		// mark gift as opened
		gifts[giftIndex].isOpened = true;

		// Player credits are saved before the opened flag is persisted.
		App.Player.SaveState();

		// update state accordingly
		PersistState();
	}

	public bool IsPresentOpened(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return false;

		return gifts[giftIndex].isOpened;
	}

	public bool IsPresentPurchased(int giftIndex)
	{
		if (giftIndex < 0 || giftIndex >= numGifts)
			return false;

		return gifts[giftIndex].isPurchased;
	}

	/// <summary>
	/// Pays half of the sum of all gift totals only once all six are bought, then drops the gifts
	/// and their saved state so a new set is built.
	/// </summary>
	public void CollectSuperGiftAndReset()
	{
		decimal actualSuperGiftAmount = SuperGiftAmount;

		if (actualSuperGiftAmount == 0)
			return;

		App.Player.AddCredits(actualSuperGiftAmount * bonusSuperGift);

		gifts = null;

		saleProcessed = false; // forcing to process a new sale so in case currently displayed purchase card is the extras one it'll be updated as if there was a new sale
		UnityEngine.PlayerPrefs.DeleteKey(seasonalPrefKey);
		UnityEngine.PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns 0 if any gift is not yet bought; gifts must not be null here.
	/// </summary>
	public decimal SuperGiftAmount
	{
		get
		{
			decimal tempAmount = 0;

			for (int c = 0; c < numGifts; c++)
			{
				// all gifts have to be purchased
				if (!gifts[c].isPurchased)
					return 0;
				tempAmount += gifts[c].totalCreditsAmount;
			}

			return tempAmount;
		}
	}

	public decimal ActualLastGiftAmount
	{
		get
		{
			return SuperGiftAmount * bonusSuperGift;
		}
	}

	public override void ProcessCurrentSale (ref Sale sale)
	{
		if (sale == null) {
			return;
		}
		// Not yet
		if (DateTimeCheat.Now < sdef.startDate)
		{
			// clear currently processing sale
			sale = null;
			return;
		}

		if (saleProcessed)
			return;

		// if we already set the sale we don't want to need ot rebuild all the information
		if (gifts != null)
			return;

		// build all the present information for this sale
		gifts = new ChristmasGift[numGifts];
		for (int c = 0; c < numGifts; c++)
		{
			ChristmasGift sd = new ChristmasGift();
			sd.pricePoint = SalesHandler.ChoosePriceForTimedSale();
			sd.packageIndex = SalesHandler.GetPackageIndexForSale(sd.pricePoint);
			sd.isPurchased = false;
			sd.isOpened = false;

			gifts[c] = sd;
		}

		// persist sale
		PersistState();
		
		// confirm we already processed the sale
		saleProcessed = true;
	}

	#region load and save
	
	protected override void Decode(JsonDictionary decoded)
	{
		// Saved data with no list, or a count other than six, is ignored and leaves the gifts as
		// they were.
		object listVal = decoded.getList("ChristmasGifts");
		
		if (listVal == null)
			return;

		List<object> dictList = listVal as List<object>;
		
		if (dictList.Count != numGifts)
			return;
		
		gifts = new ChristmasGift[numGifts];
		
		for (int c = 0; c < numGifts; c++)
		{
			JsonDictionary gd = new JsonDictionary(dictList[c] as Dictionary<string, object>);
			
			ChristmasGift giftDef = new ChristmasGift();		
			giftDef.pricePoint = gd.getFloat("pricePoint", 0);
			giftDef.packageIndex = gd.getInt("packageIndex", 0);

			giftDef.totalCreditsAmount = gd.getDecimal("totalCreditsAmount", 0);
			giftDef.bonusCreditsAmount = gd.getDecimal("bonusCreditsAmount", 0);

			giftDef.isPurchased = gd.getBool("isPurchased");
			giftDef.isOpened = gd.getBool("isOpened");
			
			gifts[c] = giftDef;
		}
	}
	
	protected override Dictionary<string, object> Encode()
	{
		// turn all gifts to jsonable dicts
		Dictionary<string, object>[] gf = new Dictionary<string, object>[numGifts];
		for (int c = 0; c < numGifts; c++)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("pricePoint", gifts[c].pricePoint);
			dict.Add("packageIndex", gifts[c].packageIndex);
			
			dict.Add("totalCreditsAmount", gifts[c].totalCreditsAmount.ToString());
			dict.Add("bonusCreditsAmount", gifts[c].bonusCreditsAmount.ToString());

			dict.Add("isPurchased", gifts[c].isPurchased);
			dict.Add("isOpened", gifts[c].isOpened);
			
			gf[c] = dict;
		}
		
		Dictionary<string, object> dict1 = new Dictionary<string, object>();
		// store the Christmas gifts dict to the return dict
		dict1.Add("ChristmasGifts", gf);

		return dict1;
	}
	#endregion
}
