/*
 * Shows a VIP reminder sale with the VIP bonus applied to the nearest package's credits. The bonus
 * percentage is filled in both when the window is enabled and on each Refresh.
 */
using UnityEngine;

public class ReminderVipSaleWindow : SaleWindow 
{
	/*==========================SERIALIZED MEMBERS=======================*/
	[SerializeField]
	protected UILabel otherCreditsQuantityLabel;
	[SerializeField]
	protected UILabel descriptionVipCredits;

	void OnEnable()
	{
		if(descriptionVipCredits)
		{
			// The handler's value is multiplied by 100 before it goes into the {0}% slot.
			var percent = VipHandler.Instance.GetPurchasePercentByLevel(-1) * 100;
			descriptionVipCredits.text = string.Format(Localization.Localize("includes_vip_bonus", "Includes your \n+{0}% VIP Bonus", false), percent);
		}
	}
	
	protected override void Refresh()
	{
		if(currentSale == null) return;

		//get the correct package
		PurchaseModel purchaseModel = SalesHandler.GetNearestSalePackage(currentSale);
		
		// nothing to do
		if(purchaseModel == null) return;
			
		if(descriptionVipCredits)
		{
			var percent = VipHandler.Instance.GetPurchasePercentByLevel(-1) * 100;
			descriptionVipCredits.text = string.Format(Localization.Localize("includes_vip_bonus", "Includes your \n+{0}% VIP Bonus", false), percent);
		}

		if(saleDescriptionLabel)
		{
			saleDescriptionLabel.text = purchaseModel.LocalPrice;
		}
		
		if(creditsQuantityLabel)
		{
			var realCred = purchaseModel.Credits;
			// The main label shows the base credits plus the VIP bonus, while the other label
			// shows the base credits alone. For example, 10000 base credits with 2500 bonus gives
			// "12,500" and "10,000"; the "##,##0" format prints zero as "0".
			var bonus = VipHandler.Instance.GetAdditionalAmountByAmount(realCred, false);
			var total = realCred + bonus;
			creditsQuantityLabel.text = total.ToString("##,##0");
		}

		if(otherCreditsQuantityLabel)
		{
			otherCreditsQuantityLabel.text = purchaseModel.Credits.ToString("##,##0");
		}

		//Don't refresh the timer, this window has been design to not refresh it..
	}

}
