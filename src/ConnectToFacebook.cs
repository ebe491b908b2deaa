/*
 * Hides a Facebook button once the plugin no longer offers login, re-checking on enable, on app
 * pause changes and on the plugin update notification; a click either starts the login task or
 * requests basic info.
 */
using UnityEngine;
    
/// <summary>Button that executes a Facebook interaction when pressed.</summary>
public class ConnectToFacebook : MonoBehaviour
{
	[SerializeField] private bool checkFacebookPic = false;

    # region Public Methods

    /// <summary>
    /// True only when the chosen avatar slot is the Facebook slot and an offline Facebook id is
    /// stored.
    /// </summary>
    public static bool hasFBProfilePic { get {
        return
            ( App.Player.Properties.profile_avatar_id == AvatarSlot.FB_INDEX ) && // FB for avatar
            ( !string.IsNullOrEmpty(App.Player.Properties.offline_fb_id) ) // And has a profile pic
        ;
    }}

    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFacebookPluginUpdate");
    }

    void OnFacebookPluginUpdate(Notification notification) {
        DisableButton();
    }

    
    void OnEnable()
    {
        DisableButton();
    }

    void OnApplicationPause(bool pause)
    {
        DisableButton();
    }

    void OnClick()
    {
        if (FacebookPlugin.AvailableTask == "task_login")
        {
            TrackingComponent.CurrentIntent = TrackingComponent.AppPauseIntent.Facebook;
            FacebookPlugin.PerformTask();
        }
        else if (FacebookPlugin.AvailableTask == "task_invite" && checkFacebookPic && !hasFBProfilePic)
        {
            FacebookPlugin.GetBasicInfo();
        }
    }

    public void DisableButton()
    {
        // With checkFacebookPic set and no Facebook picture the button is left untouched, so its
        // invite-time click can still fetch basic info.
        if ((checkFacebookPic) && !hasFBProfilePic) return;
        if (FacebookPlugin.AvailableTask != "task_login")
        {
            // Nothing here re-activates the button, so once hidden it stays hidden as far as this
            // component is concerned.
            NGUITools.SetActive(gameObject, false);
        }
    }

    #endregion
}
