/*
 * Fills the top of the profile screen with name, location, level, experience bar, avatar and the
 * buttons that suit whose profile it is. PreloadPlayerProfile draws a quick preview from member
 * data and hides the controls that need a full profile. The full profile is drawn when the
 * component is enabled and on each OnPlayerProfileUpdate notification, both reading the handler's
 * current profile. Follow, following, settings, avatar and back clicks act on the last profile
 * drawn.
 */
using UnityEngine;

public class UIPlayerProfileHeader : MonoBehaviour
{
    [Header("Labels")]
    public UILabel PlayerNameLabel;
    public UILabel PlayerLocationLabel;
    public UILabel LevelLabel;

    [Header("Others")]
    public GameObject OtherPlayerBtns;
    public GameObject FollowButton;
    public GameObject FollowingButton;
    public GameObject backButton;
    public GameObject settingsButton;
    public GameObject editButton;

    public AvatarSlot avatarSlot;
    public UISlider ProgressBar;

    [Header("Achievement Based Leveling")]
    [SerializeField] private AchievementLevelDisplay ablDisplay;
    [SerializeField] private AchievementNextLevelDisplay ablNextDisplay;
    public GameObject achievementCardsGroup;

    private PlayerProfile player;
    private bool isFollowing;
    void Start(){
        NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerProfileUpdate");
        UIEventListener.Get(FollowButton).onClick += OnFollowPlayer;
        UIEventListener.Get(FollowingButton).onClick += OnFollowingPlayer;
        UIEventListener.Get(backButton).onClick += OnBackButton;
        UIEventListener.Get(settingsButton).onClick += OnSettingsButton;
        UIEventListener.Get(avatarSlot.gameObject).onClick += OnAvatarButton;
    }

    private void OnEnable()
    {
        if(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null)
            return;
        UpdatePlayerProfile(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile);
    }
    public void OnPlayerProfileUpdate(Notification notif)
    {
        if(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null)
            return;
        UpdatePlayerProfile(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile);
    }
    private void UpdatePlayerProfile(PlayerProfile profile)
    {
        PlayerNameLabel.text = profile.name;
        PlayerLocationLabel.text = profile.Location;
        LevelLabel.text = profile.level.ToString();
        // The divisor is held at 0.01 or more so a zero requirement cannot divide by zero, and the
        // bar never drops below 0.01. For example, 50 experience out of 200 needed gives 0.25.
        decimal max_level_xp = System.Math.Max(Economy.xpNeeded, 0.01m);
        ProgressBar.sliderValue = (float) System.Math.Max(profile.experience/max_level_xp, 0.01m);

        // With achievement leveling, the next-level display and its flyout are for the local
        // player only; without it, both displays are hidden.
        if(FD.IsAvailable<AchievementLevelingManager>()){
            ablDisplay.Profile = profile;
            ablDisplay.UpdateProfile();
            ablNextDisplay.UpdateProfile(profile);
            ablNextDisplay.FlyoutEnabled = profile.me;
            NGUITools.SetActive(ablDisplay.gameObject, true);
            NGUITools.SetActive(ablNextDisplay.gameObject, profile.me);
        }else{
            NGUITools.SetActive(ablDisplay.gameObject, false);
            NGUITools.SetActive(ablNextDisplay.gameObject, false);
        }

        avatarSlot.SetAvatarSprite(profile);

        // The wanted state is passed through SocialManager.SocialEnabled rather than set directly.
        NGUITools.SetActive(OtherPlayerBtns, SocialManager.Instance.SocialEnabled(!profile.me));
        NGUITools.SetActive(editButton, profile.me);
        NGUITools.SetActive(achievementCardsGroup, profile.me);

        NGUITools.SetActive(settingsButton, SocialManager.Instance.SocialEnabled());
        if(!profile.me)
        {
            // Follow state comes from the local player's cached profile, where friends count as
            // followed.
            isFollowing = MonoSingleton<UIPlayerProfileHandler>.Instance.IsFollowing(profile.MemberId);
            NGUITools.SetActive(FollowButton, SocialManager.Instance.SocialEnabled(!isFollowing));
            NGUITools.SetActive(FollowingButton, SocialManager.Instance.SocialEnabled(isFollowing));
            // Runs after the achievement branch, so for another player the next-level display
            // shows exactly when SocialEnabled() returns false, even when achievement leveling is
            // off.
            NGUITools.SetActive(ablNextDisplay.gameObject, !SocialManager.Instance.SocialEnabled());
        }
        // Stored last, so the click handlers act on the profile just drawn.
        player = profile;
    }
    public void PreloadPlayerProfile(PlayerMember member)
    {
        // A null member leaves the labels and avatar unchanged but still hides the controls below.
        if(member != null)
        {   
            PlayerNameLabel.text = member.name;
            avatarSlot.SetAvatarSprite(member);
            if(member.me)
            {
                // Level and experience come from the local player only; another player's values
                // wait for the full profile.
                LevelLabel.text = App.Player.level.ToString();
                decimal max_level_xp = System.Math.Max(Economy.xpNeeded, 0.01m);
                ProgressBar.sliderValue = (float) System.Math.Max(App.Player.experience/max_level_xp, 0.01m);
            }
        }

        // Settings, other-player buttons, edit and the achievement display stay hidden until
        // UpdatePlayerProfile runs.
        NGUITools.SetActive(settingsButton, SocialManager.Instance.SocialEnabled(false));
        NGUITools.SetActive(OtherPlayerBtns, SocialManager.Instance.SocialEnabled(false));
        NGUITools.SetActive(editButton, false);

        NGUITools.SetActive(ablDisplay.gameObject, false);
    }
    void WriteOnFriendsWall()
    {
        MonoSingleton<UIPlayerProfileHandler>.Instance.ShowWallPostPopUp(player, string.Empty, "Profile");
    }
    void OnFollowPlayer(GameObject sender)
    {
        // Ignored while already following. The buttons swap as soon as the request is sent,
        // without waiting for an answer.
        if(isFollowing)
            return;

        SocialManager.Instance.FollowMember(player.MemberId);
        isFollowing = true;
        NGUITools.SetActive(FollowButton, SocialManager.Instance.SocialEnabled(!isFollowing));
        NGUITools.SetActive(FollowingButton, SocialManager.Instance.SocialEnabled(isFollowing));
    }
    void OnFollowingPlayer(GameObject sender)
    {
        if(!isFollowing)
            return;
            
        SocialManager.Instance.UnfollowMember(player.MemberId);
        isFollowing = false;
        NGUITools.SetActive(FollowButton, SocialManager.Instance.SocialEnabled(!isFollowing));
        NGUITools.SetActive(FollowingButton, SocialManager.Instance.SocialEnabled(isFollowing));
    }
    void OnSettingsButton(GameObject sender)
    {
        // On the local player's profile, settings lists the blocked players; on another player's
        // profile it offers to block that player.
        if(player.me)
            UIPlayerProfileHandler.popUpManager.ShowPopUp<BlockedPlayersListPopup>();
        else
            UIPlayerProfileHandler.popUpManager.ShowPopUp<BlockPlayerPopup>();
    }
    void OnAvatarButton(GameObject sender)
    {
        // Only the local player's avatar opens the editor. Before any profile is drawn, the click
        // does nothing.
        if(player != null && player.me)
            UIPlayerProfileHandler.popUpManager.ShowPopUp<EditPlayerProfile>();
    }

    void OnBackButton(GameObject sender)
    {
        MonoSingleton<UIPlayerProfileHandler>.Instance.GoBack();
    }
}
