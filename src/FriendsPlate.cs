/*
 * Fills one row of a profile list from an IProfileCellData and switches it between wall-post,
 * player and VIP-gift layouts. UpdateInfo stores a WallPost, applies the INFO gift layout through
 * SetPlateUIBasedOnCell, and then, for a PlayerMember, SetMemberParams fills the name, avatar and
 * new banner. SetPlateUI then picks the layout from the profile handler's current tab. The button
 * handlers wired in Awake act on the stored player, wallPost and followingStatus fields, so they
 * use whatever item was drawn last. Items shown for the first time are reported as seen through
 * SocialManager stats.
 */
using System;
using System.Collections;
using System.Text;

using UnityEngine;

public class FriendsPlate : DynamicGridObject
{
    [SerializeField]
    private GameObject AvatarFrame;
    [SerializeField]
    private AvatarSlot AvatarSprite;
    [SerializeField]
    private GameObject NewBanner;
    [SerializeField]
    [Header("Player Mode")]
    private GameObject PlayerMode;
    [SerializeField]
    public UILabel Name;
    [SerializeField]
    private GameObject FollowBtn;
    [SerializeField]
    private GameObject UnfollowButton;
    [SerializeField]
    private GameObject WriteOnWallBtn;

    [SerializeField]
    [Header("Wall Mode")]
    private GameObject WallMode;
    [SerializeField]
    private UILabel WallName;
    [SerializeField]
    private UILabel WallPostText;
    [SerializeField]
    private UILabel TimeStamp;
    [SerializeField]
    private GameObject ReplyBtn;
    [SerializeField]
    private GameObject DeleteBtn;

    [SerializeField]
    [Header("Vip Gift Mode")]
    private CollectVipGiftButtonWrapper CollectVipGiftButtonWrapper;
    [SerializeField]
    private GameObject VipGiftModePrefab;

    private GameObject VipGiftModeGameObject;
    private bool vipPointsEnabled;

    private PlayerMember player;
    private WallPost wallPost;

    private bool followingStatus = false;

    private void Awake()
    {
        // Follow and unfollow share one handler that flips followingStatus; write-on-wall and
        // reply share one that tells them apart by sender.
        UIEventListener.Get(FollowBtn).onClick += ToggleFollowUser;
        UIEventListener.Get(WriteOnWallBtn).onClick += WriteOnFriendsWall;
        UIEventListener.Get(AvatarSprite.gameObject).onClick += GoToFriendsProfile;
        UIEventListener.Get(UnfollowButton).onClick += ToggleFollowUser;
        UIEventListener.Get(ReplyBtn).onClick += WriteOnFriendsWall;
        UIEventListener.Get(DeleteBtn).onClick += DeleteWallpost;

        // When the collect wrapper reports claimed points, OnVipPointsClaimed clears the reward
        // and redraws the row.
        CollectVipGiftButtonWrapper.VipPointsClaimedCallback = OnVipPointsClaimed;
    }

    public override void UpdateInfo(IProfileCellData obj)
    {
        if (obj == null) { return; }
        // The type must match exactly, so a subclass of WallPost is not stored, and a non-wall
        // item leaves the previous wallPost in place.
        if (obj.GetType() == typeof(WallPost))
        {
            wallPost = (WallPost)obj;
        }

        SetPlateUIBasedOnCell(obj);

        // This is null for items that are not a PlayerMember; SetMemberParams then does nothing
        // and only the cell-type layout applies.
        player = obj as PlayerMember;

        SetMemberParams();
    }

    private void SetMemberParams()
    {
        if (player == null) { return; }

        String playerName = player.name;

        // Both labels get the name, so it is ready whichever of the wall or player layouts is
        // shown.
        Name.text = WallName.text = playerName;
        AvatarSprite.SetAvatarSprite(player);

        NGUITools.SetActive(NewBanner, player.isNew);

        SetPlateUI();
    }
    
    private void SetPlateUIBasedOnCell(IProfileCellData data)
    {
        if (data == null) { return; }

        ProfileCellType type = data.cellType;

        // Only INFO cells change the layout here; every other cell type is left to SetPlateUI.
        switch (type)
        {
            case ProfileCellType.INFO:
                NGUITools.SetActive(AvatarFrame, false);
                NGUITools.SetActive(AvatarSprite.gameObject, false);
                NGUITools.SetActive(WallMode, false);
                NGUITools.SetActive(PlayerMode, false);
                NGUITools.SetActive(CollectVipGiftButtonWrapper.gameObject, false);

                // The VIP gift view is created on first use and reused after that; it is shown
                // here and hidden again by SetPlateUI.
                if (VipGiftModeGameObject == null)
                {
                    VipGiftModeGameObject = NGUITools.AddChild(gameObject, VipGiftModePrefab);
                }
                else
                {
                    NGUITools.SetActive(VipGiftModeGameObject, true);
                }

                VipGiftMode vipGiftMode = VipGiftModeGameObject.GetComponent<VipGiftMode>();
                // INFO cells are cast to VipFriendGift, so any INFO item must be one.
                VipFriendGift gift = (VipFriendGift)data;
                vipGiftMode.Gift = gift;
                // An unread gift shows the banner once; marking it read here hides the banner the
                // next time this gift is drawn.
                NGUITools.SetActive(NewBanner, !gift.Read);
                if (!gift.Read)
                {
                    gift.Read = true;
                }

                break;
        }
    }

    private void SetPlateUI()
    {
        var tab = UIPlayerProfileHandler.Instance.currentTab;

        // Every shared element is reset first, so nothing from the previously drawn item carries
        // over into the per-tab setup.
        NGUITools.SetActive(AvatarFrame, true);
        NGUITools.SetActive(AvatarSprite.gameObject, true);
        NGUITools.SetActive(Name.gameObject, true);
        NGUITools.SetActive(CollectVipGiftButtonWrapper.gameObject, false);
        NGUITools.SetActive(WallMode, tab == ProfileTab.WallPost);
        NGUITools.SetActive(PlayerMode, tab != ProfileTab.WallPost);
        if (VipGiftModeGameObject != null)
        {
            NGUITools.SetActive(VipGiftModeGameObject, false);
        }

        // Only SetupFriendsMode turns this back on; WriteOnFriendsWall reads it to pick the source
        // tag.
        vipPointsEnabled = false;
        // Tabs not listed here get only the shared visibility set above.
        switch (UIPlayerProfileHandler.Instance.currentTab)
        {
            case ProfileTab.WallPost:
                SetupWallPostMode();
                break;
            case ProfileTab.Friends:
            case ProfileTab.Following:
                SetupFriendsMode();
                break;
            case ProfileTab.Followers:
                SetupFollowerMode(UIPlayerProfileHandler.Instance.IsFollowing(player.MemberId));
                break;
        }
    }

    private void SetupWallPostMode()
    {
        WallPostText.text = wallPost.message;

        TimeSpan time = FromTimeStamp(wallPost.timestamp);

        StringBuilder stringB = new StringBuilder();

        int days = 0;
        // Ages over 28 days become a phrase, and 7 to 28 days become whole weeks, truncated: 20.5
        // days gives (int)20.5 = 20, then 20 / 7 = 2, so "2w ago".
        if (time.TotalDays > 28)
        {
            stringB.Append("long time ago");
        }
        else if (time.TotalDays >= 7 && time.TotalDays <= 28)
        {
            days = (int)time.TotalDays / 7;

            stringB.Append(days);
            stringB.Append("w ago");
        }
        else if (time.TotalDays >= 1 && time.TotalDays < 7)
        {
            // Shorter ages are rounded to the nearest unit: 3.6 days shows "4d ago", 5.4 hours "5h
            // ago", and 100 seconds (1.67 minutes) "2m ago".
            stringB.Append(Math.Round(time.TotalDays).ToString("#0"));
            stringB.Append("d ago");
        }
        else if(time.TotalHours >= 1)
        {
            stringB.Append(Math.Round(time.TotalHours).ToString("#0"));
            stringB.Append("h ago");
        }
        else if(time.TotalMinutes >= 1)
        {
            stringB.Append(Math.Round(time.TotalMinutes).ToString("#0"));
            stringB.Append("m ago");
        }
        else
        {
            stringB.Append(Math.Round(time.TotalSeconds).ToString("#0"));
            stringB.Append("s ago");
        }

        TimeStamp.text = stringB.ToString();

        // Delete appears only on the viewer's own profile, and reply is hidden when the row's
        // player is the viewer.
        ToggleReplyButtons(!UIPlayerProfileHandler.IsOtherPlayerMode, player.me);

        // Clears the new flag and reports the post once to SocialManager stats, keyed by its
        // timestamp string.
        if (wallPost.isNew)
        {
            wallPost.isNew = false;
            SocialManager.stats.MarkAsSeen(PlayerMemberType.WALLPOSTS, wallPost.timestamp.ToString());
        }
    }

    private void ToggleReplyButtons(Boolean playerProfile, Boolean isMe)
    {
        NGUITools.SetActive(ReplyBtn, !isMe);
        NGUITools.SetActive(DeleteBtn, playerProfile);
    }


    /// <summary>
    /// Treats timeStamp as seconds since the Unix epoch and returns the time from then until now in
    /// UTC.
    /// </summary>
    private TimeSpan FromTimeStamp(int timeStamp)
    {
        var utcNow = DateTime.UtcNow;
        var unixEpochUtc = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        var timeStampUtc = unixEpochUtc.AddSeconds(timeStamp);
        return utcNow.Subtract(timeStampUtc);
    }

    private void SetupFollowerMode(Boolean following)
    {
        NGUITools.SetActive(WriteOnWallBtn, false);
        // The starting follow state is whether the viewer already follows this follower.
        followingStatus = following;
        ToggleFollowButtons();

        if (player.isNew)
        {
            player.isNew = false;
            SocialManager.stats.MarkAsSeen(PlayerMemberType.FOLLOWERS, player.MemberId);
        }
    }

    private void SetupFriendsMode()
    {
        // VIP points can be collected only on the viewer's own profile and only when the friend's
        // reward is positive; in that case the collect button takes the place of the name label.
        vipPointsEnabled = (!UIPlayerProfileHandler.IsOtherPlayerMode && player.vipPointsRewarded > 0);

        NGUITools.SetActive(WriteOnWallBtn, !player.me);
        NGUITools.SetActive(Name.gameObject, !vipPointsEnabled);
        NGUITools.SetActive(CollectVipGiftButtonWrapper.gameObject, vipPointsEnabled);
        // Friends and following rows never show the follow buttons.
        NGUITools.SetActive(FollowBtn, false);
        NGUITools.SetActive(UnfollowButton, false);

        CollectVipGiftButtonWrapper.Player = player;

        if (player.isNew)
        {
            player.isNew = false;
            SocialManager.stats.MarkAsSeen(PlayerMemberType.FRIENDS, player.MemberId);
        }
    }

    public void WriteOnFriendsWall(GameObject sender = null)
    {
        string source = string.Empty;
        // The sender is null when this is called from code, and that never counts as a reply.
        if (sender == ReplyBtn)
        {
            source = "Reply";
        }
        else if (vipPointsEnabled)
        {
            source = "Thanks VIP pts";
        }
        else
        {
            source = "Profile";
        }

        UIPlayerProfileHandler.Instance.ShowWallPostPopUp(player, string.Empty, source);
    }

    public void DeleteWallpost(GameObject sender = null)
    {
        // On another player's profile, only posts the viewer wrote can be deleted, addressed by
        // that profile's id. On the viewer's own profile any post can be deleted, addressed as
        // "me". Otherwise nothing happens.
        if (UIPlayerProfileHandler.IsOtherPlayerMode && wallPost.me)
        {
            string playerID = UIPlayerProfileHandler.Instance.currentProfile.MemberId;
            UIPlayerProfileHandler.popUpManager.ShowPopUp<ConfirmDeleteWallPostPopup>().SetWallPost(playerID, wallPost.timestamp);
        }
        else if (!UIPlayerProfileHandler.IsOtherPlayerMode)
        {
            UIPlayerProfileHandler.popUpManager.ShowPopUp<ConfirmDeleteWallPostPopup>().SetWallPost("me", wallPost.timestamp);
        }
    }

    public void GoToFriendsProfile(GameObject sender = null)
    {
        UIPlayerProfileHandler.ShowPlayerProfile(player);
    }

    public void ToggleFollowUser(GameObject sender = null)
    {
        // The state flips before the request is sent, and the buttons are redrawn from the new
        // state without waiting for a reply.
        followingStatus = !followingStatus;

        if (!followingStatus)
        {
            SocialManager.Instance.UnfollowMember(player.MemberId);
        }
        else
        {
            SocialManager.Instance.FollowMember(player.MemberId);
        }

        ToggleFollowButtons();
    }

    private void ToggleFollowButtons()
    {
        // Exactly one of follow and unfollow is visible, and neither is visible on the viewer's
        // own row.
        NGUITools.SetActive(FollowBtn, !followingStatus && !player.me);
        NGUITools.SetActive(UnfollowButton, followingStatus && !player.me);
    }

    private void OnVipPointsClaimed()
    {
        Hashtable data = new Hashtable();
        data.Add("member", player);
        NotificationCenter.DefaultCenter.PostNotification(this, "OnClaimVipPoints", data);

        // Zeroing the reward before SetMemberParams makes SetupFriendsMode hide the collect button
        // and show the name again.
        player.vipPointsRewarded = 0;

        SetMemberParams();
    }
}
