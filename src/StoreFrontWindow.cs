/*
 * Refreshes the VIP level, the VIP bonus and the idol bonus labels each time the window is
 * enabled. While the window is active it hides the currency stats and the store stat view, and it
 * shows the stat view again when disabled.
 */
using UnityEngine;
/// <summary>
/// Small class attached to the StoreFrontWindow so its VIP and bonus labels refresh when it gets enabled.
/// </summary>
public class StoreFrontWindow : MonoBehaviour {

	[SerializeField] private UILabel VipLevelLabel;
	[SerializeField] private UILabel VipBonusLabel;
	[SerializeField] private GameObject PharaohsPurchaseBonusDisplay;
	[SerializeField] private UILabel PharaohsPurchaseBonusLabel;
	[SerializeField] private GameObject currencyStats;

	void OnEnable(){
		Refresh();
	}

	public void Refresh(){		
		int VipLevel = DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2);
		// The fraction is turned into a percent, so 0.25 displays as "25".
		float vipPercent = DefaultHandler<VipHandler>.Instance.GetPurchasePercentByLevel(-1) * 100;

		VipLevelLabel.text = VipLevel.ToString();

		
		// Only a first qualifying purchase uses different wording; the other two branches produce
		// the same text.
		if (VipHandler.IsFirstQualifyingPurchase) {
			VipBonusLabel.text = string.Format(Localization.Localize("Vip_Bonus_Percent_On_First_Purchase", "+{0}% ON FIRST PURCHASE", false), vipPercent.ToString());
		} else if (VipHandler.IsNonBuyerWithReminderSale) {
			VipBonusLabel.text = string.Format(Localization.Localize("Vip_Bonus_Percent_On_All_Purchases_Upper", "+{0}% ON ALL PURCHASES", false), vipPercent.ToString());
		} else {
			VipBonusLabel.text = string.Format(Localization.Localize("Vip_Bonus_Percent_On_All_Purchases_Upper", "+{0}% ON ALL PURCHASES", false), vipPercent.ToString());
		}

		NGUITools.SetActive(PharaohsPurchaseBonusDisplay, PharaohsIdolBonusReceipt.IsDisplayable);
		// The "0" format rounds to a whole percent, so a bonus of 0.1 shows as "10".
		PharaohsPurchaseBonusLabel.text = string.Format(Localization.Localize("Idol_Bonus_Percent_On_All_Purchases_Upper", "IDOL: +{0}% ON ALL PURCHASES", false), (Economy.idolPurchaseBonus * 100).ToString("0"));

		// Refresh can be called while the window is inactive, and then only the labels are
		// updated.
		if(!gameObject.activeInHierarchy) return;
		if(currencyStats != null)NGUITools.SetActive(currencyStats,false);
		if(StoreViewUI.Instance.statView != null) NGUITools.SetActive(StoreViewUI.Instance.statView.gameObject,false);
	}

	void OnDisable(){
		// Only the stat view is restored here; currencyStats stays hidden.
		if(StoreViewUI.Instance.statView != null) NGUITools.SetActive(StoreViewUI.Instance.statView.gameObject,true);
	}
}
