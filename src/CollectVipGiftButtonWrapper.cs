/*
 * Shows a member's VIP-points gift with a collect button. Clicking swaps the button for the points
 * labels; when the collect animation finishes, the button returns and VipPointsClaimedCallback
 * fires. Player must be set to fill the labels.
 */
using UnityEngine;

public class CollectVipGiftButtonWrapper : MonoBehaviour {
	public delegate void OnVipPointsClaimed ();
	[SerializeField]
	private GameObject CollectVipGiftButton;
	[SerializeField]
	private UILabel CollectVipGiftMemberName;
	[SerializeField]
	private GameObject VipPointsLabelsWrapper;
	[SerializeField]
	private UILabel CollectVipGiftPointsLabel;
	[SerializeField]
	private UILabel VipPtsLabel;
	private PlayerMember player;
	public OnVipPointsClaimed VipPointsClaimedCallback;

    public PlayerMember Player
    {
        get
        {
            return player;
        }
        set
        {
            player = value;
            CollectVipGiftMemberName.text= player.name;
            CollectVipGiftPointsLabel.text=string.Format("+{0}", player.vipPointsRewarded);
            // The last argument picks the singular form when one point or fewer is rewarded.
            VipPtsLabel.text = Localization.Localize("vip_pts", "VIP PTS", player.vipPointsRewarded <= 1);
        }
    }

	private void Awake () {
		UIEventListener.Get(CollectVipGiftButton).onClick += CollectGift;
		NGUITools.SetActive(VipPointsLabelsWrapper, false);
		NGUITools.SetActive(CollectVipGiftButton.gameObject, true);
	}

	private void CollectGift (GameObject sender = null) {
		NGUITools.SetActive(VipPointsLabelsWrapper, true);
		NGUITools.SetActive(CollectVipGiftButton.gameObject, false);
	
	}
	
	private void OnCollectAnimationFinished () {
		NGUITools.SetActive(VipPointsLabelsWrapper, false);
		NGUITools.SetActive(CollectVipGiftButton.gameObject, true);
		// The callback is invoked without a null check, so it must be assigned before this runs.
		VipPointsClaimedCallback();
	}
}
