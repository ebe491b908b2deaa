/*
 * In-game donation widget that switches between a donate button and a progress display for the
 * current donee. It listens for three notifications by method name: a status change swaps the two
 * and hides the playerExpBar and secret gift indicator while donating, a stats update refreshes
 * rank and amount, and a no-connection popup event can retry opening the donor list. Clicks on
 * either element open DonateListFlyout when the API is reachable.
 */
using UnityEngine;

public class DonationProgress : MonoBehaviour {
	
	public AvatarSlot AvatarSprite;
	public UILabel RankNumLabel;
	public TickUpLabel AmountLabel;
	public GameObject XpBar;
	public GameObject ProgressUI;
	public GameObject DonateButton;

	PlayerMember currentDonee;

	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnUpdateDonationStatus");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnNoConnectionPopupEvent");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		
		UIEventListener.Get(ProgressUI).onClick += OpenDonorsFlyout;
		if(DonateButton != null)
			UIEventListener.Get(DonateButton).onClick += OpenDonorsFlyout;
		
		// Without the SocialManager feature both entry points stay hidden.
		if(!FD.IsAvailable<SocialManager>()) {
			if(DonateButton != null)
				NGUITools.SetActive(DonateButton, false);
			if(ProgressUI != null)
				NGUITools.SetActive(ProgressUI, false);
		}
	}

	void OnEnable () {
		// Delays the first status check by half a second, called by method name.
		Invoke("updateProgressStatus", 0.5f);
	}
	
	void updateProgressStatus () {
		OnUpdateDonationStatus();
	}

	public void OnUpdateDonationStatus(Notification n = null) {
		if (SocialManager.Donations == null)
			return;

		if (SocialManager.Donations.isDonationEnabled) {
			NGUITools.SetActive(ProgressUI, SocialManager.Instance.SocialEnabled(true));
			NGUITools.SetActive(DonateButton, false);
			ToggleGameUI(false);

			currentDonee = SocialManager.Donations.currentDonation;
			UpdateInfo();
		} else {
			NGUITools.SetActive(ProgressUI, false);
			NGUITools.SetActive(DonateButton, SocialManager.Instance.SocialEnabled(true));
			ToggleGameUI(true);
		}
	}
	
	public void UpdateInfo () {
		AvatarSprite.SetAvatarSprite(currentDonee, true);
		// The rank badge, the label's parent, shows only for a rank above 0.
		NGUITools.SetActive(RankNumLabel.transform.parent.gameObject, (SocialManager.Donations.monthlyRank > 0));
		RankNumLabel.text = SocialManager.Donations.monthlyRank.ToString();

		// Once the monthly total reaches the limit the label reads MAX instead of a number, e.g.
		// 500 of a 500 limit.
		if (SocialManager.Donations.TotalDonateAmount >= SocialManager.Donations.MonthlyDonationLimit) {
			AmountLabel.SetText(Localization.Localize("max", "MAX", false));
		} else {
			AmountLabel.TickTo(SocialManager.Donations.TotalDonateAmount, Game.numberFormatInt, TickUpLabel.TickOptions.Instant);
		}
	}

	public void UpdatePlayerStats(Notification n) {

		if (SocialManager.Donations == null)
			return;

		// Skipped while FreeSpinUI's status is anything but Off; unlike UpdateInfo, the avatar is
		// untouched and the amount uses TickUpOnly instead of Instant.
		if (MonoSingleton<FreeSpinUI>.Instance != null && MonoSingleton<FreeSpinUI>.Instance.status != FreeSpinStatus.Off)
			return;

		int newDonationRank = SocialManager.Donations.monthlyRank;
		NGUITools.SetActive(RankNumLabel.transform.parent.gameObject, (newDonationRank > 0));
		RankNumLabel.text = newDonationRank.ToString();

		if (SocialManager.Donations.TotalDonateAmount >= SocialManager.Donations.MonthlyDonationLimit) {
			AmountLabel.SetText(Localization.Localize("max", "MAX", false));
		} else {
			AmountLabel.TickTo(SocialManager.Donations.TotalDonateAmount, Game.numberFormatInt, TickUpLabel.TickOptions.TickUpOnly);
		}
	}

	public void OpenDonorsFlyout(GameObject sender = null) {
		if (SocialManager.Donations == null)
			return;

		// When offline the flyout is not opened and SendCurrentDonation(true) runs if donating;
		// the popup's event can call back here.
		if (App.ApiRequester == null || !App.ApiRequester.Reachable()) {
			NoConnectionPopup.ShowPopup("DonationProgress", null);
			if (SocialManager.Donations.isDonationEnabled)
				SocialManager.Donations.SendCurrentDonation(true);
			return;
		}

		if (SocialManager.Donations.isDonationEnabled)
			SocialManager.Donations.UpdateCurrentDonation();

		ConnectionlessPopupManager.EnableWindow<DonateListFlyout>(128, true);
	}

	public void OnNoConnectionPopupEvent(Notification n) {
		// Retries only for popups this widget raised, and only for event code 1.
		if (n.data ["origin"].ToString() == "DonationProgress" && (int)n.data ["event"] == 1) {
			OpenDonorsFlyout ();
		}
	}

	void ToggleGameUI(bool active) {
		if(MonoSingleton<GameControlUI>.Instance.playerExpBar != null)
			NGUITools.SetActive(MonoSingleton<GameControlUI>.Instance.playerExpBar.gameObject, active);
		
		if(MonoSingleton<SecretGiftIndicator>.Instance != null)
			NGUITools.SetActive(MonoSingleton<SecretGiftIndicator>.Instance.gameObject, active);
	}
}
