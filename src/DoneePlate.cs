/*
 * One list cell showing a member's avatar and name with a donate or donating button. It reads the
 * donation state from SocialManager.Donations when UpdateInfo assigns a member and again on each
 * OnUpdateDonationStatus notification, and its toggle starts or ends the donation to that member.
 */
using UnityEngine;

public class DoneePlate : DynamicGridObject {
	
	[SerializeField]private AvatarSlot AvatarSprite;
	[SerializeField]private UILabel NameLabel;
	[SerializeField]private GameObject DonateBtn;
	public GameObject DonatingBtn;
	
	private bool isDonating;
	
	private PlayerMember player;

	private DonateListFlyout donateListFlyout;

	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, DonationsManager.OnUpdateDonationStatus);
	}
	
	public void OnUpdateDonationStatus(Notification n) {
		// Notifications that arrive before UpdateInfo has assigned a member are ignored.
		if(player == null) return;
		isDonating = SocialManager.Donations.IsBenefactor(player.MemberId);
		UpdateDonateBtn();
	}
	
	public override void UpdateInfo(IProfileCellData obj)
	{
		if(obj == null) return;
		
		player = (PlayerMember)obj;
		SetDoneeParam(player);
	}
	
	void SetDoneeParam(PlayerMember playerMember)
	{
		NameLabel.text = playerMember.name;
		AvatarSprite.SetAvatarSprite(playerMember, true);
		
		isDonating = SocialManager.Donations.IsBenefactor(playerMember.MemberId);
		UpdateDonateBtn();
	}
	
	void UpdateDonateBtn() {
		NGUITools.SetActive(DonateBtn, !isDonating);
		NGUITools.SetActive(DonatingBtn, isDonating);
	}
	
	void ToggleDonate() {
		if(isDonating) {
			// SendCurrentDonation posts OnUpdateDonationStatus, so every plate, this one included,
			// refreshes its buttons.
			SocialManager.Donations.SendCurrentDonation();
		} else {
			SocialManager.Donations.StartDonation(player);
		}		
	}

	void GoToDonorsFlyout() {
		if(donateListFlyout == null){
			// The parent flyout is looked up on first use and cached.
			donateListFlyout = transform.GetComponentInParent<DonateListFlyout>();
		}
		donateListFlyout.SwitchToTopDonor(player);
	}
	
}
