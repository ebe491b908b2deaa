/*
 * Setting Gift stores it and shows its amount on the icon; a null gift throws when Amount is read.
 */
using UnityEngine;

public class VipGiftInfoPopup : MonoBehaviour
{
	[SerializeField]
	private VipGiftIcon VipGiftIcon;
	private VipFriendGift gift;

	public VipFriendGift Gift {
		get {
			return gift;
		}
		set {
			gift = value;
			this.VipGiftIcon.setPoints(gift.Amount);
		}
	}
}
