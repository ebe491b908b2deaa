/*
 * Decides when the player may send gifts to new players and pays out when they do. LastGiftedTime
 * is kept in PlayerPrefs. Once the configured interval has passed, a successful profile response
 * asks SocialManager for new players. Assigning PlayersToGift or LastGiftedTime posts
 * OnEnableNewPlayerGifts whenever CanMemberGift holds. The observed notification names match the
 * handler methods here: ResetRewardTimer restarts the interval, and DonateToMembers credits the
 * local player and sends one donation per selected member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewPlayerGiftsManager : MonoBehaviour 
{
    private const string LastGiftedTimeKey = "last_gifted_time";
    private const int MinNumberOfNewPlayers = 3;

    public const string OnEnableNewPlayerGifts = "OnEnableNewPlayerGifts";
    public const string OnNewPlayerGiftsButtonClicked = "ResetRewardTimer";
    public const string OnConfirmDonations = "DonateToMembers";
    public const string DonationSource = "new_gift";

    private NewPlayerGiftsConfig config;

    private DateTime lastGiftedTime;
    private List<PlayerMember> playersToGift = new List<PlayerMember>();

    public List<PlayerMember> PlayersToGift
    {
        get { return playersToGift; }
        set
        {
            playersToGift = value;
            NotifyIfGiftingEnabled();
        }
    }

    public DateTime LastGiftedTime
    {
        get
        {
            // A cached value wins. With nothing stored, the first read starts the interval now and
            // saves it, so the first gift waits a full interval.
            if (lastGiftedTime != DateTime.MinValue)
            {
                return lastGiftedTime;
            }

            // Stored with the current culture's ToString format; a value that no longer parses, after
            // a change of culture, counts as nothing saved.
            if (!PlayerPrefs.HasKey(LastGiftedTimeKey) || !DateTime.TryParse(PlayerPrefs.GetString(LastGiftedTimeKey), out lastGiftedTime))
            {
                lastGiftedTime = DateTimeCheat.UtcNow;
                PlayerPrefs.SetString(LastGiftedTimeKey, lastGiftedTime.ToString());
                PlayerPrefs.Save();
            }

            return lastGiftedTime;
        }
        set
        {
            lastGiftedTime = value;
            PlayerPrefs.SetString(LastGiftedTimeKey, lastGiftedTime.ToString());
            PlayerPrefs.Save();
            NotifyIfGiftingEnabled();
        }
    }

    public double TotalSecondsToGift
    {
        get
        {
            if (config == null)
            {
                Debug.LogError("Accessing TotalSecondsToGift before config initialized.");
                // Returning MaxValue means the timer never finishes until the config is loaded.
                return double.MaxValue;
            }

            // With the default four days and zero hours and minutes, this is 4 * 86400 = 345600
            // seconds.
            return (config.daysToGift * 24 * 60 * 60) + (config.hoursToGift * 60 * 60) + (config.minutesToGift * 60);
        }
    }

    public decimal RewardsWhenSelecting(int numPlayers)
    {
        const int CreditsDivisor = 20;
        var package = PackagesManager.GetPackageByIndex("credits", 0);
        var credits = package.getDecimal("credits");

        // Each selected player is worth a twentieth of the first credits package: a 1000-credit
        // package and three players give 3000 / 20 = 150.
        return (credits * numPlayers) / CreditsDivisor;
    }

    public void NotifyIfGiftingEnabled()
    {
        if (!CanMemberGift())
        {
            return;
        }

        NotificationCenter.DefaultCenter.PostNotification(this, OnEnableNewPlayerGifts);
    }

    private void Awake()
    {
        config = Resources.Load<NewPlayerGiftsConfig>("NewPlayerGiftsConfig");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
        NotificationCenter.DefaultCenter.AddObserver(this, OnNewPlayerGiftsButtonClicked);
        NotificationCenter.DefaultCenter.AddObserver(this, OnConfirmDonations);
    }

    private void OnDestroy()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnProfileResponse");
        NotificationCenter.DefaultCenter.RemoveObserver(this, OnNewPlayerGiftsButtonClicked);
        NotificationCenter.DefaultCenter.RemoveObserver(this, OnConfirmDonations);
    }

    private bool TimerToRequestPeopleFinished()
    {
        // Without SocialManager the timer never counts as finished, so gifting stays off.
        if (!FD.IsAvailable<SocialManager>())
        {
            return false;
        }

        double elapsedTime = (DateTimeCheat.UtcNow - LastGiftedTime).TotalSeconds;
        return elapsedTime >= TotalSecondsToGift;
    }

    public bool CanMemberGift()
    {
        // This needs exactly MinNumberOfNewPlayers players, not at least that many.
        return (TimerToRequestPeopleFinished() && playersToGift.Count == MinNumberOfNewPlayers);
    }

    private void OnProfileResponse(Notification notif)
    {
        // Only a response carrying success = true, after the interval has passed, triggers the
        // request for new players.
        if (!notif.data.Contains("success"))
        {
            return;
        }

        if (!(bool)notif.data["success"])
        {
            return;
        }

        if (!TimerToRequestPeopleFinished())
        {
            return;
        }

        SocialManager.Instance.NewSocialRequest(SocialAction.GET, SocialObject.new_player_gifts, "me");
    }

    private void ResetRewardTimer()
    {
        LastGiftedTime = DateTimeCheat.UtcNow;
    }

    private void DonateToMembers(Notification notification)
    {
        var selectedMembers = (List<PlayerMember>)notification.data["selectedMembers"];
        // The local player gets the per-member amount times the number selected, and each member
        // is sent the single-player amount.
        decimal amountPerMember = RewardsWhenSelecting(1);

        PlayerScore.Instance.AddCredits(RewardsWhenSelecting(selectedMembers.Count), 0.3f, isZoomIn:true);
        foreach (PlayerMember member in selectedMembers)
        {
            SocialManager.Instance.SendDonation(member.MemberId, amountPerMember, DonationSource);
        }
    }
}
