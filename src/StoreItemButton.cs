// <summary>
//   A store item placed in the main new store. This adds new behavior to the existing store item.
// </summary>
using UnityEngine;

public class StoreItemButton : MonoBehaviour
{
	public enum IconSize
	{
		Default,
		Small,
		Large
	}

	public IconSize iconSize = IconSize.Default;
	public ItemDisplay itemDisplay;

	public UICenterableGrid bundleItemGrid;
	public Transform bundleItemRoot;
	public ItemDisplay[] bundleItemDisplay;
	public UILabel costLabel;

	public UILabel regLabel;
	public UILabel regPriceLabel;
	public Transform saleDisplayRoot;
	public UILabel saleLabel;
	public UILabel salePriceLabel;
	public UICheckbox selectedBox;
	public bool isFreeItem = false;
	public GameObject freeDisplay;
	public GameObject priceAndSale;

	public bool showSaleDisplay = true;
	
	Consumable consumableType;
	
	string packageId = string.Empty;
	PurchaseModel purchaseItem; 
	public bool AllowClick = true;		

	/// <summary>
	/// Get store information and load the icons.
	/// </summary>
	/// <param name='purchase'>
	/// The purchase to display.
	/// </param>
	public void Setup(PurchaseModel purchase)
	{
		purchaseItem = purchase;
		packageId = purchase.Id;
		consumableType = purchase.PurchaseType;
		
		regPriceLabel.text = purchase.LocalPrice;
		salePriceLabel.text = purchase.LocalPrice;
                
        // decide how to display the sale tag
        NGUITools.SetActive(saleDisplayRoot.gameObject, purchase.IsSale && this.showSaleDisplay);
		
		string size = string.Empty;
		if(iconSize != IconSize.Default)
		{
			size = "_" + iconSize.ToString().ToLower();
		}
		
		// The name encodes type and scale, for example store_item_X_Y, and UIButtonLog events use
		// the object name.
		gameObject.name = "store_item_" + purchase.PurchaseType + "_" + purchase.PurchaseScale;

		// tell our bundle sub item to go ahead and be de-activated
		NGUITools.SetActive(bundleItemRoot.gameObject, false);		
		
		itemDisplay.SetSprite(this.consumableType, purchase.PurchaseScale);
		// The shown amount adds the VIP bonus to the base credits.
		itemDisplay.SetValue((purchase.Credits + VipHandler.Instance.GetAdditionalAmountByAmount(purchase.Credits)).ToString(Game.numberFormatInt));

		// Only the exact id FREE_PACKAGE_1 counts as free, and that hides the price and sale
		// display.
		this.DisplayFree(purchase.Id == "FREE_PACKAGE_1");
	}

	void DisplayFree( bool isFree )
	{
		this.isFreeItem = isFree;

		// Both displays are optional on the prefab, so null is skipped.
		if (null != this.priceAndSale)
		{
			NGUITools.SetActive(this.priceAndSale, (!isFree));
		}
		
		if (null != this.freeDisplay)
		{
			NGUITools.SetActive(this.freeDisplay, isFree);
		}
	}
	
	void ClickedItem()
	{
		// When clicks are disabled, the item neither redeems nor purchases.
		if(!this.AllowClick)
		{
			return;	
		}
		
		// The free package is redeemed through the store controller and never goes through
		// PurchaseProxy. Listeners receive BackupFreeRedeemed afterwards.
		if (this.purchaseItem.Id == "FREE_PACKAGE_1")
		{
			MonoSingleton<StoreController>.Instance.RedeemFreePackage( this.purchaseItem );
			NotificationCenter.DefaultCenter.PostNotification(this, "BackupFreeRedeemed");
		}
		else
		{
			PurchaseProxy.Purchase(this.packageId);
		}
	}
}
