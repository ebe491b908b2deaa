/*
 * Displays a received VIP gift with its amount and description, and turns its two buttons into
 * notifications. OK posts OnDeleteVipGift and Info posts OnShowVipNotificationPopup, each carrying
 * the current gift under the gift key.
 */
using System;
using UnityEngine;
using System.Collections;

public class VipGiftMode : MonoBehaviour {

	[SerializeField]
	private UILabel Description;

	[SerializeField]
	private VipGiftIcon VipIcon;

	[SerializeField]
	private GameObject OkButton;

	[SerializeField]
	private GameObject InfoButton;

	private VipFriendGift gift;

	public VipFriendGift Gift {
		get {
			return gift;
		}
		set {
			gift = value;
			VipIcon.setPoints(gift.Amount);
			// The third argument chooses the singular text for amounts of one or fewer, and the
			// amount then fills {0}.
			Description.text = String.Format(Localization.Localize("vip_gift_info",
			                                                       "From your last purchase: {0} VIP Points sent to each of your Friends.",
			                                                       gift.Amount <= 1), gift.Amount);
		}
	}

	private void Awake(){
		UIEventListener.Get(OkButton).onClick += DeleteVipNotice;
		UIEventListener.Get(InfoButton).onClick += ShowVipGiftInfo;
	}
	
	private void DeleteVipNotice(GameObject sender = null) {
		NotificationCenter.DefaultCenter.PostNotification(this, "OnDeleteVipGift", new Hashtable() { { "gift", this.Gift } });
	}

	private void ShowVipGiftInfo(GameObject sender = null) {
		NotificationCenter.DefaultCenter.PostNotification(this, "OnShowVipNotificationPopup", new Hashtable() { { "gift", this.Gift } });
	}

}
