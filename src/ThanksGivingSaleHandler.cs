/*
 * Shared lifecycle for seasonal sales, plus a Thanksgiving sale whose bonus grows with each
 * purchase. Init sets the sale type and its PlayerPrefs key, then loads state through the
 * subclass's Decode. ProcessCurrentSale hides the sale before its start date or after completion,
 * and otherwise picks a price once per session. Subclasses save through PersistState, which stores
 * Encode's dictionary as JSON, and ResetSale deletes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;


public abstract class SeasonalSaleHandler
{
	protected string seasonalPrefKey;
	/// <summary>
	/// Stops ProcessCurrentSale from choosing a new price until ResetSale or a subclass clears it.
	/// </summary>
	protected bool saleProcessed = false;

	private bool _showSaleWindow = false;

	public SaleType saleType { get; private set; }

	public SeasonalSaleHandler ()
	{
	}

	public virtual void Init(SeasonalSaleDefinition def)
	{
		this.saleType = def.type;
		// Each sale type gets its own key, so different seasonal sales do not overwrite each
		// other's saved state.
		this.seasonalPrefKey = "seasonal_sale_" + this.saleType.ToString();
	
		this.sdef = def;

		LoadState();
	}

	protected float minPackagePrice = 0f;
	protected bool saleCompleted = false;

	protected SeasonalSaleDefinition sdef;

	public SeasonalSaleDefinition saleDefinition
	{
		get { return sdef; }
	}
	
	public virtual void ProcessCurrentSale(ref Sale sale)
	{
		// Clearing the ref argument below hands null back to the caller.
		if (sale == null) {
			return;
		}
		// Not yet
		if (DateTimeCheat.Now < sdef.startDate || saleCompleted)
		{
			// clear currently processing sale
			sale = null;
			return;
		}

		if (saleProcessed)
			return;

		sale.pricePoint = SalesHandler.ChoosePriceForTimedSale(minPackagePrice);

		sale.packageIndex = SalesHandler.GetPackageIndexForSale(sale.pricePoint);

		saleProcessed = true;

	}

	public virtual void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
	}

	public virtual void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
	{
		// A failed purchase still asks for the sale to be shown again after the store.
		failedPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
	}

	public virtual void ResetSale()
	{
		// The next LoadState finds no key, and clearing saleProcessed lets a new price be chosen.
		PlayerPrefs.DeleteKey(seasonalPrefKey);
		PlayerPrefs.Save();
		saleProcessed = false;	
	}
	
	#region load and save
	
	public void PersistState()
	{
		Dictionary<string, object> dict = Encode();
		
		if (dict == null)
			return;
		
		var s = Json.Serialize(dict);

		PlayerPrefs.SetString(seasonalPrefKey, s);

		PlayerPrefs.Save();
	}

	public void LoadState()
	{
		if (PlayerPrefs.HasKey(seasonalPrefKey)) 
		{
			string savedState = PlayerPrefs.GetString(seasonalPrefKey, "{}");
			Dictionary<string, object> de = Json.Deserialize(savedState) as Dictionary<string, object>;	
			
			// internal decoding
			this.Decode(new pririto.storage.JsonDictionary(de));
		}
	}

	protected virtual void Decode(JsonDictionary decoded)
	{
	}

	protected virtual Dictionary<string, object> Encode()
	{
		return null;
	}
	#endregion
}

public class ThanksGivingSaleHandler : SeasonalSaleHandler
{
	const string currentPurchaseLevel_key = "currentPurchaseLevel";
	
	public ThanksGivingSaleHandler () : base()
	{
		// Purchases priced below this raise no level and earn no bonus.
		this.minPackagePrice = 19.99f;
	}
	
	// session seasonal sale state
	public int currentPurchaseLevel { get; protected set; }

	protected decimal initialPercentageBonus = 0.3m;
	protected decimal incrementalPercentageBonus = 0.1m;
	
	public override void ProcessPurchase (ref PurchaseModel currentPurchase)
	{
		Sale intent = SalesHandler.Instance.PurchaseIntentSale;
		if (intent.saleType != this.saleType)
			return;
		
		// ignore purchases below min
		if (minPackagePrice > currentPurchase.SalePrice)
			return;

		// The level rises on any qualifying purchase, but the bonus is paid only when the price
		// matches the offered price point.
		currentPurchaseLevel ++;
		
		// check to see if that purchase is the right one and add the percentage bonus
		if (intent.pricePoint == currentPurchase.SalePrice)
		{
			// add a percentage extra
			decimal extra = Math.Round(currentPurchase.Credits * GetPercentageBonus(currentPurchaseLevel));
			// Example: at level 2, 1000 credits earn 0.3 + 0.1 = 0.4, so 400 extra.
			App.Player.AddCredits(extra);
			currentPurchase.AddReward("credits", extra);
		}

		currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		
		// save intermediary information
		PersistState();
	}
	
	public decimal GetCreditsFromPricePointPackage(Sale sale)
	{		
		decimal baseAmount = PackagesManager.GetCreditsAmountByIndex("credits", sale.packageIndex);
		// The preview uses the next level's rate: at level 0 that is 30%, so 1000 base credits
		// show as 1300 plus the VIP extra.
		decimal returnAmount = baseAmount + baseAmount * GetPercentageBonus(currentPurchaseLevel + 1);
		returnAmount += VipHandler.Instance.GetAdditionalAmountByAmount(returnAmount, true);
		return returnAmount;
	}
	
	public decimal GetPercentageBonus(int purchaseLevel)
	{

		if (purchaseLevel <= 0)
			return 0;
		// Linear: level 3 gives 0.3 + 2 × 0.1 = 0.5 with the defaults.
		return initialPercentageBonus + (purchaseLevel - 1) * incrementalPercentageBonus;
	}

	#region load and save
	
	protected override void Decode(JsonDictionary decoded)
	{
		currentPurchaseLevel = decoded.getInt(currentPurchaseLevel_key, 0);
	}
	
	protected override Dictionary<string, object> Encode()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add(currentPurchaseLevel_key, currentPurchaseLevel);
		return dict;
	}
	#endregion
}
