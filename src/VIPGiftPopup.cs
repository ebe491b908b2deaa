/*
 * Shows the breakdown of the Friday gift and leaves the actual grant to VipFridayGift. SetData
 * labels the base gift, the VIP extra computed from it, their sum, the VIP level and the
 * percentage. CollectReward asks VipFridayGift to grant, posts UpdatePlayerStats and plays the
 * close animation when one is assigned.
 */
using UnityEngine;

public class VIPGiftPopup : ConnectionlessPopupSingleton<VIPGiftPopup> {
	[SerializeField] private UILabel giftAmountLabel;
	[SerializeField] private UILabel vipAmountLabel;
	[SerializeField] private UILabel totalAmountLabel;
	[SerializeField] private UILabel vipDescLabel;
	[SerializeField] private PopupCloseAnimation closeAnimator;
	private decimal totalAmount;
	
	private StatViewReplicator statViewDisplay;
	
	void Awake()
	{
		statViewDisplay = GetComponent<StatViewReplicator>();
	}
	
	public void SetData(decimal giftCredit)
	{
		giftAmountLabel.text = giftCredit.ToString(Game.numberFormatInt);
		decimal vipAmount = DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(giftCredit);
		vipAmountLabel.text = vipAmount.ToString(Game.numberFormatInt);
		totalAmount = giftCredit + vipAmount;
		totalAmountLabel.text = totalAmount.ToString(Game.numberFormatInt);
		vipDescLabel.text = string.Format(
			Localization.Localize("vip_bonus_with_variable_upper", "(VIP {0} BONUS +{1}%)", false), 
			DefaultHandler<VipHandler>.Instance.GetVIPLevel().ToString(Game.numberFormatInt), 
			(DefaultHandler<VipHandler>.Instance.GetPurchasePercentWithoutFirst() * 100f).ToString(Game.numberFormatInt));
	}
	
	private void CollectReward()
	{
		statViewDisplay.SetStatViewActive(true);
		
		if (MonoSingleton<VipFridayGift>.Instance != null)
		{
			// GrantVipFridayGift recomputes the amount rather than using totalAmount. It matches
			// this display only if the VIP data has not changed in between.
			MonoSingleton<VipFridayGift>.Instance.GrantVipFridayGift();
		}
		
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		
		if (closeAnimator)
		{
			closeAnimator.DoCloseAnimation();
		}
	}
}
