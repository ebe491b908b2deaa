/*
 * PlayerProfileButton opens the player profile when clicked. It shows a badge with the count of
 * unseen social, club, donation, VIP and ambassador items. Notifications named after its methods
 * refresh the avatar and recount the items; after a profile or club sync, the recount runs 0.3
 * seconds later through Invoke.
 */
using UnityEngine;

public class PlayerProfileButton : MonoBehaviour
{
	[SerializeField] private AvatarSlot profileAvatar;
	[SerializeField] private	  GameObject	notificationObject;
	[SerializeField] private	  UILabel		notificationLabel;

	void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "OnProfileResponse");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnClubSyncResponse");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnClosePlayerProfile");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDataReady");
		// The optional sender parameter lets ShowPlayerProfile serve both as this click delegate
		// and as a direct call.
		UIEventListener.Get(gameObject).onClick += ShowPlayerProfile;
		NGUITools.SetActive(notificationObject, false);
	}

    private void OnProfileResponse(Notification n)
    {
        profileAvatar.SetPlayerAvatarSprite();
		Invoke("UpdateActivityCounter", 0.3f);
    }

    private void OnClubSyncResponse(Notification n)
    {
        Invoke("UpdateActivityCounter", 0.3f);
		profileAvatar.SetPlayerAvatarSprite();
    }

    private void OnClosePlayerProfile(Notification n)
    {
		UpdateActivityCounter();
    }

    private void OnEnable()
    {
		UpdateActivityCounter();
    }

	private void UpdateActivityCounter()
	{
		int activityCount = SocialManager.stats.NewActivity
			+ ClubManager.numRewards
			+ SocialManager.Donations.DonationsReceivedCount
			+ VipHandler.Instance.UnreadVipGiftHistoryCount
			+ VipHandler.Instance.VipPointsRewarded.Count
			+ AmbassadorManager.StatsCount;
		// The badge shows only for a positive total, but the label is updated either way.
		NGUITools.SetActive(notificationObject, activityCount > 0);
		notificationLabel.text = activityCount.ToString();
    }

	void OnDataReady (Notification n)
	{
		profileAvatar.SetPlayerAvatarSprite ();
	}

	public void ShowPlayerProfile(GameObject sender = null)
	{
		UIPlayerProfileHandler.ShowPlayerProfile (null, ProfileTab.Profile);
		return;
	}

	void OnDestroy()
	{
		// Unhooks the click handler added in Awake.
		UIEventListener.Get(gameObject).onClick -= ShowPlayerProfile;
	}
}
