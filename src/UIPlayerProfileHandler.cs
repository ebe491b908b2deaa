/*
 * Runs the player profile screen as a singleton. LoadPlayerProfile resolves a member id and
 * requests the profile. It also turns on the profile camera, records a navigation screen, previews
 * the header from member data and shows a loading screen. Answers come back through the social
 * delegator callback and through the notifications observed in Awake. On success the profile is
 * refreshed at the end of the frame and announced as OnPlayerProfileUpdate; on failure the profile
 * closes and a no-connection popup appears. Wall posts, deletions, donations, follows and blocks
 * go through SocialManager and lead back into the same refresh path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class UIPlayerProfileHandler : MonoSingleton<UIPlayerProfileHandler>
{	
	/// <summary>
	/// Notification names. The first is posted after each profile refresh, and the second is
	/// observed in Awake.
	/// </summary>
	public const string OnPlayerProfileUpdate = "OnPlayerProfileUpdate";
	public const string OnShowVipNotificationPopupNotification = "OnShowVipNotificationPopup";


    #region UI elements
    [SerializeField] private CameraOperator camOperator;
    [SerializeField] private Camera profileCamera;
    [SerializeField] private PlayerProfilePopupManager profilePopUpManager; 
    [SerializeField] private GameObject rootGameObject;
    [SerializeField] private GameObject loadingScreen;
    public ProfileTabController tabController;
    
    [SerializeField] private GameObject currencyPlayerStats;
    #endregion
	
	public PlayerProfile currentProfile {get; private set;}
    /// <summary>
    /// Throws when the tab controller has not been resolved yet. SelectTab and UpdateTabStats
    /// resolve it when it is still unset.
    /// </summary>
    public ProfileTab currentTab {
        get {
            if(tabController == null)
            {
                throw new System.Exception("Trying to get current tab when ProfileTabController doesn't exist yet");
            }
            return tabController.CurrentTab;
        }
    }
	public static bool IsOtherPlayerMode{
		get{
			// Reads _Instance rather than Instance. With no handler or no loaded profile the
			// answer is false; otherwise it is true when the loaded profile is not the local
			// player's.
			if(MonoSingleton<UIPlayerProfileHandler>._Instance == null || MonoSingleton<UIPlayerProfileHandler>._Instance.currentProfile == null){
				return false;
			}else{
				return !MonoSingleton<UIPlayerProfileHandler>._Instance.currentProfile.me;
			}
		}
	}
    public static PlayerProfilePopupManager popUpManager {
        get {
            return MonoSingleton<UIPlayerProfileHandler>.Instance.profilePopUpManager;
        }
    }
	
	private string pendingMemberId;
	
	private UIPlayerProfileHeader profileHeader;
    private NavigationScreen currentScreen;
    private List<string> ProfileNavigation = new List<string>() ;
	
    private int lastTimestampWallPost;
    private int newWallPosts;
    private int newFollowers;
    private int newFriends;
    public bool lastWallPostFromThankYou = false;
	
    /// <summary>
    /// Reads PlayerProfileOnDemand.Instance first and logs an error when it is null, but returns
    /// Instance either way, which is why ShowPlayerProfile still checks the result for null.
    /// </summary>
    public static UIPlayerProfileHandler GetInstance()
    {
        if (PlayerProfileOnDemand.Instance == null){
            Debug.LogError("Failed to instantiate PlayerProfile.");
        }
        return Instance;
    }
    private IEnumerator UpdateCurrentPlayerProfile()
    {
        // With no profile loaded there is nothing to refresh, and the loading screen is left as it
        // is.
        if (currentProfile == null)
            yield break;
        // Waits to the end of the frame, then hides the loading screen and posts
        // OnPlayerProfileUpdate, which the header uses to redraw.
        yield return new WaitForEndOfFrame();
        NGUITools.SetActive(loadingScreen, false);
        NotificationCenter.DefaultCenter.PostNotification(this, OnPlayerProfileUpdate);
    }
    private void ShowNoConnectionPopUp()
    {
        ClosePlayerProfile();
        MonoSingleton<NavigationTracker>.Instance.ClearProfileScreen();
        NoConnectionPopup.ShowPopup("PlayerProfile");
	}


    void Awake()
    {
        {
			// Profile results arrive in GetProfileResponse, and each observed name below matches a
			// public handler method of this class.
			SocialDelegator.Get(this).onProfile += GetProfileResponse;
			
            NotificationCenter.DefaultCenter.AddObserver(this, "OnFollowsResponse");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnWallPostResponse");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnBlockedResponse");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnDonationsResponse");
            NotificationCenter.DefaultCenter.AddObserver(this, OnShowVipNotificationPopupNotification);
        }
        {   
            // The profile camera starts off. EnableProfileCamera and ClosePlayerProfile use its
            // active state to tell whether the profile is open.
            NGUITools.SetActive(profileCamera.gameObject, false);
        }
    }
    public void GetProfileResponse(bool success, PlayerProfile profile)
    {
        if (success)
        {
            currentProfile = profile;
            StartCoroutine(UpdateCurrentPlayerProfile());
        } 
        else
        {
            // Invoke calls the popup method by name after one second, so this string must match
            // the method name.
            Invoke("ShowNoConnectionPopUp", 1);
        }
    }
	
    public void OnFollowsResponse(Notification n)
    {
        // Expects a bool under "success". A failure closes the profile and shows the no-connection
        // popup instead of refreshing.
        if(!(bool)n.data["success"])
        {
            ShowNoConnectionPopUp();
            return;
        }
        StartCoroutine(UpdateCurrentPlayerProfile());
    }
    public void OnDonationsResponse(Notification n)
    {
        if(!(bool)n.data["success"])
        {
            ShowNoConnectionPopUp();
            return;
        }
        StartCoroutine(UpdateCurrentPlayerProfile());
    }
    public void OnBlockedResponse(Notification n)
    {
        if(!(bool)n.data["success"])
        {
            ShowNoConnectionPopUp();
            return;
        }

        SocialRequest request = (SocialRequest)n.data["request"];
        // After a block update the navigation history is cleared and the local player's own
        // profile is reopened, because ShowPlayerProfile with no id loads "me".
        if(request.action == SocialAction.UPDATE)
        {
            ProfileNavigation.Clear();
            ShowPlayerProfile();
        }
    }
    public void OnWallPostResponse(Notification n)
    {
        if(!(bool)n.data["success"])
        {
            ShowNoConnectionPopUp();
            return;
        }
        //Avoid calling OnPlayerProfileUpdate when wall post is from Thank you popup because it will call the OnPlayerProfileUpdate delegate preventing the ThankYou popup to show up
        if(lastWallPostFromThankYou == true)
            return;
        
        SocialRequest request = (SocialRequest)n.data["request"];
        if(request.action == SocialAction.UPDATE)
        {   
            // PublishWallPost sets pendingMemberId; that member's profile is reloaded on the
            // WallPost tab.
            if(pendingMemberId == null) return;
            LoadPlayerProfile(pendingMemberId, ProfileTab.WallPost);
        }
        else if(request.action == SocialAction.DELETE && currentProfile != null)
        {
            StartCoroutine(UpdateCurrentPlayerProfile());
        }
    }

    public void OnShowVipNotificationPopup(Notification notification){
        var vipGiftInfoPopup = popUpManager.ShowPopUp<VipGiftInfoPopup>();
        // The notification must carry a VipFriendGift under "gift".
        vipGiftInfoPopup.Gift = (VipFriendGift)notification.data["gift"];
    }

    public void UpdatePlayerProperties()
    {
        SocialManager.Instance.UpdatePlayerProfile();
        StartCoroutine(UpdateCurrentPlayerProfile());
    }
    #region BUTTONS
    public static void ShowPlayerProfile(string memberId = null, ProfileTab tab = ProfileTab.Profile)
    {
        if(GetInstance() == null)
        	return;

        MonoSingleton<UIPlayerProfileHandler>.Instance.LoadPlayerProfile(memberId, tab);
    }
    public static void ShowPlayerProfile(PlayerMember member)
    {
        if(GetInstance() == null)
            return;

        MonoSingleton<UIPlayerProfileHandler>.Instance.LoadPlayerProfile(member.MemberId, ProfileTab.Profile, member);
    }
    public void LoadPlayerProfile(string memberId = null, ProfileTab tab = ProfileTab.Profile, PlayerMember member = null)
    {
        if (SocialManager.Instance == null)
            return;

        // A null or empty id means the local player, stored as "me" for the lookups and navigation
        // below.
        memberId = String.IsNullOrEmpty(memberId) ? "me" : memberId;
        // Blocked players are skipped silently, with no popup.
        if(SocialManager.Instance.IsBlockedPlayer(memberId)){
            return;
        }
        if (App.ApiRequester == null || !App.ApiRequester.Reachable()){
            ShowNoConnectionPopUp();
            return;
        }
        // The request's result comes back through GetProfileResponse, while the steps below show a
        // preview in the meantime.
        SocialDelegator.Get(this).GetProfile(memberId);
        EnableProfileCamera();
        // The screen is always recorded with the Profile tab; OnTabSelected later writes the
        // chosen tab into currentScreen.
        currentScreen = MonoSingleton<NavigationTracker>.Instance.AddScreen(ScreenType.Profile, memberId, ProfileTab.Profile);

        // The preview uses the caller's member, else the cached one, else for the local player a
        // new member filled from the player's own properties. Another player missing from the
        // cache stays null.
        if(member == null) {
            member = SocialManager.Instance.GetCachedMember(memberId, false);
            if(member == null && memberId == "me") {
                member = new PlayerMember();
                SocialManager.Instance.SetPlayerProperties(member);
            }
        }

        if(profileHeader == null)
            profileHeader = GetProfileElement("ProfileHeader").GetComponent<UIPlayerProfileHeader>();

        profileHeader.PreloadPlayerProfile(member);
        // A tab is selected and then all tabs are hidden, and the loading screen stays up until
        // UpdateCurrentPlayerProfile hides it.
        SelectTab(tab);
        tabController.HideAllTabs();
        NGUITools.SetActive(loadingScreen, true);
    }
    public void ShowWallPostPopUp(PlayerMember member, string defaultMessage = "", string entryPoint = "Profile")
    {
        if(member.me)
            return;
        profilePopUpManager.ShowPopUp<WriteOnWall>().PlayerDetails(member, defaultMessage, entryPoint);
    }

	public void PublishWallPost(string memberId, string message, string entryPoint)
    {
        // A post from the Donations entry point sets the flag that makes OnWallPostResponse skip
        // its refresh. The flag stays as it is until the next PublishWallPost.
        lastWallPostFromThankYou = (entryPoint == "Donations") ? true : false;
		// Kept so OnWallPostResponse can reload this member's wall once the post is confirmed.
		pendingMemberId = memberId;
		TrackWallPost(memberId, entryPoint);
        SocialManager.Instance.WallPost(memberId, message);
	}
    public void DeleteWallPost(string memberId, int timestamp)
    {
        SocialManager.Instance.DeleteWallPost(memberId, timestamp);
        // Refreshes right away, and a DELETE response later refreshes again through
        // OnWallPostResponse.
        StartCoroutine(UpdateCurrentPlayerProfile());
    }
    public void CollectDonations(){
        SocialManager.Donations.collectDonations();
        StartCoroutine(UpdateCurrentPlayerProfile());
    }
    public bool IsFollowing(string memberId)
    {
        PlayerProfile profile = SocialManager.Instance.GetCachedProfile("me");
        if(profile == null)
            return false;
        // Friends count as followed. With no cached profile for the local player the answer is
        // false.
        return profile.IsFollowingMember(memberId) || profile.IsFriend(memberId);
    }
    #endregion
	public void ShowAndUpdateCurrency(){
		NGUITools.SetActive(currencyPlayerStats, true);
	}
	public void UpdatePlayerStats()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }
    void HideCurrencyStats(){
        NGUITools.SetActive(currencyPlayerStats, false);
    }
    #region TRACKS
    private void TrackWallPost(string memberId, string entryPoint)
    {	
		PlayerProfile profile = SocialManager.Instance.GetCachedProfile("me");
		PlayerProfile otherPlayerProfile = SocialManager.Instance.GetCachedProfile(memberId);
		
        // Nothing is tracked when the local player's profile is not cached.
        if(profile == null)
            return;

		string relation = profile.GetRelation(memberId);
		
        bool postedOnmyWall = false;
        // True when the local player's wall has a post from that member. The next check looks for
        // posts marked "me" on the other player's cached wall.
        postedOnmyWall = profile.WallPosts.Count(wallpost => wallpost.MemberId == memberId) > 0;
        
		bool postedToOtherPlayerBefore = false;
		if(otherPlayerProfile != null){
			postedToOtherPlayerBefore = otherPlayerProfile.WallPosts.Count(wallpost => wallpost.MemberId == "me") > 0;
		}
		Dictionary<string,object> parameters = new Dictionary<string, object>();
		parameters.Add("relationship", relation);
		parameters.Add("posted to user before", postedToOtherPlayerBefore);
		parameters.Add("posted on my wall",postedOnmyWall);
        parameters.Add("entry point", entryPoint);
		App.Tracker.track(Events.PROFILE_WALLPOST, parameters, false);
    }
    private void EnableProfileCamera()
    {

        // Only a load made while the camera is off clears the navigation list and turns the camera
        // operator on; later loads reuse the open screen.
        if (!profileCamera.isActiveAndEnabled)
        {
            ProfileNavigation.Clear();
            camOperator.TurnOn();
            NGUITools.SetActive(profileCamera.gameObject, true);
        }
    }


    public void GoBack()
    {
		MonoSingleton<NavigationTracker>.Instance.ExecuteBackAction();
    }

    public void SelectTab(ProfileTab selectTab)
    {	
        if (tabController == null)
        {
            tabController = GetProfileElement("ProfileSideButtons").GetComponent<ProfileTabController>();
            // OnTabSelected is attached at the point where the controller is looked up here.
            tabController.GetComponent<TabButtonsController>().onTabSelected += OnTabSelected;
        }
        tabController.SelectTab(selectTab);
    }
    
	public void UpdateTabStats()
    {
		if (tabController == null)
			tabController = GetProfileElement("ProfileSideButtons").GetComponent<ProfileTabController>();
        tabController.UpdateProfileStats();		
    }
    void OnTabSelected(int index)
    {
        if (currentScreen == null)
            return;
        // Casts the button index straight to ProfileTab, so the button order must match the enum
        // order.
        currentScreen.tab = (ProfileTab)index;
    }
    #endregion


    public void ClosePlayerProfile()
    {
        // nothing to close if the player profile is not opened
        if (!profileCamera.isActiveAndEnabled)
            return;
        camOperator.TurnOff();
        NotificationCenter.DefaultCenter.PostNotification(this, "OnClosePlayerProfile");
        ResourceCleaner.Instance.Release();
    }


    public GameObject GetProfileElement(string gameObjectName)
    {   
        Transform element = rootGameObject.transform;

        // Searches only the direct children of the root and returns the first whose name contains
        // the text, or null. For example, "ProfileHeader" would also match a child named
        // "ProfileHeaderRoot".
        for (int i = 0; i < element.childCount; ++i)
        {
            var child = element.GetChild(i).gameObject;
            if (child.name.Contains(gameObjectName))
                return child;
        }
        return null;
    }
}
