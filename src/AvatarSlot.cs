/*
 * Shows one avatar on an NGUI sprite: either an atlas sprite chosen by index or name, or a
 * Facebook profile picture fetched by id. The overloads that take a PlayerMember or an index
 * resolve the sprite name through AvatarManager, and all of them end in SetAvatarSprite(string,
 * ...). With setOnVisible the load waits until the parent panel shows the icon, and Update retries
 * each frame until avatarLoaded is set. OnDisable undoes a Facebook picture and clears
 * avatarLoaded.
 */
using UnityEngine;

public class AvatarSlot : MonoBehaviour {

	public UISprite            icon;

	public int              AvatarIndex;
    /// <summary>
    /// Marker index for the Facebook picture; AvatarManager maps it to the sprite name "facebook".
    /// </summary>
    public const int        FB_INDEX     = -2;

    public bool             setOnVisible = false;
    public UIPanel          panel;
    public GameObject       editProfilePanel;
    
    bool                    isFacebook   = false;
    /// <summary>
    /// The last Facebook id and pixel-perfect flag are kept so that Update can repeat a deferred
    /// load, and so that a changed id can cancel the old image request.
    /// </summary>
    string                  fbId         = null;
    bool                    makePixelPerfect = false;
    bool					avatarLoaded  = false;
    
	void Awake () {

		if (icon == null)
        {
			icon = gameObject.GetComponent<UISprite>();
        }
    }
	
	void Start () {
        if (setOnVisible)
        {
            panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
        }
    }
    
    public void SendSelection()
    {
        // Writing PlayerAvatar also stores the index on the player and saves it.
        MonoSingleton<AvatarManager>.Instance.PlayerAvatar = isFacebook ? "facebook" : icon.spriteName;
    }
    
    public void SetPlayerAvatarSprite()
    {
        // -1 means no avatar has been chosen yet. A random index is stored and the profile is
        // pushed, so the choice persists instead of changing on each display.
        if(App.Player.Properties.profile_avatar_id == -1)
        {
            App.Player.Properties.profile_avatar_id = MonoSingleton<AvatarManager>.Instance.GetRandomIndexAvatar();
            if (SocialManager.Instance != null) SocialManager.Instance.UpdatePlayerProfile();
        }
        
        SetAvatarSprite(App.Player.Properties.profile_avatar_id, App.Player.Properties.offline_fb_id);
    }
	
	public void SetAvatarSprite(PlayerMember member, bool makePixelPerfect = false)
    {
        if (MonoSingleton<AvatarManager>.Instance == null){
            return;
        }
        if (member == null)
        {
            Debug.LogError("AvatarSlot, SetAvatarSprite , PlayerMember is null !");
            return;
        }
            
        AvatarIndex = member.Avatar;
		SetAvatarSprite(MonoSingleton<AvatarManager>.Instance.GetSpriteFromIndex(member.Avatar), member.fbid, makePixelPerfect);
	}

    public void SetAvatarSprite(int AvatarIndex, string fbId = null, bool makePixelPerfect = false) {
        this.AvatarIndex = AvatarIndex;
        SetAvatarSprite(MonoSingleton<AvatarManager>.Instance.GetSpriteFromIndex(this.AvatarIndex), fbId, makePixelPerfect);
    }

	public void SetAvatarSprite(string mName, string fbId = null, bool makePixelPerfect = false)
    {
        if(isFacebook)
        {
			// A Facebook picture shown earlier is released before anything new is loaded.
			MonoSingletonSelfGenerating<ResourceCleaner>.Instance.Release();
        }
        string previousFacebookId = this.fbId;
        this.fbId = fbId;
        this.makePixelPerfect = makePixelPerfect;
        if(mName == "facebook" && !string.IsNullOrEmpty(fbId))
        {
            AvatarIndex = AvatarSlot.FB_INDEX;
        }
        
        if(setOnVisible)
        {
            // Deferred case: avatarLoaded stays false, so Update calls again once the panel shows
            // the icon.
            if(panel == null || !panel.IsVisible(icon))
                return;
        }
        if(mName == "facebook")
        {
            // Cancels the pending request for the old id, so a late answer cannot overwrite the
            // new picture.
            if(!string.IsNullOrEmpty(previousFacebookId) && previousFacebookId != fbId)
            {
                FacebookPlugin.ClearImageRequest(icon, previousFacebookId);
            }
            
            if(!string.IsNullOrEmpty(fbId))
            {
                AvatarIndex  = AvatarSlot.FB_INDEX;
			    isFacebook = true;
                FacebookPlugin.ReplaceAvatarWithProfilePic(icon, fbId);
            }
        }
        else
        {
            isFacebook = false;
            FacebookPlugin.RevertProfilePicToAvatar(icon, false);
            SetSprite(mName, makePixelPerfect);
        }
        // Also set when "facebook" came with an empty id; in that case nothing is shown and Update
        // does not retry.
        avatarLoaded = true;
	}
	
	void OnDisable ()
    {
        if(isFacebook && icon != null)
        {
            FacebookPlugin.RevertProfilePicToAvatar(icon, false);
            avatarLoaded = false;
        }
    }
    
    void Update () {
       if(setOnVisible && !avatarLoaded && panel.IsVisible(icon))
       {
            SetAvatarSprite(AvatarIndex, fbId, makePixelPerfect);
       }
    }

    void SetSprite(string name, bool makePixelPerfect)
    {
        if(string.IsNullOrEmpty(name) || icon == null)
        {
            Debug.LogError("Icon is null. Did you set the reference in the Editor, or are calling this before Awake happens?");
			return;
		}

		if(icon.atlas == null || icon.atlas.GetSprite(name) == null)
        {
			Debug.LogError(string.Format("AvatarSlot atlas is null or {0} doesn't exist in the Atlas", name));
			return;
		}

		// The GameObject is renamed to the sprite name as well as the sprite itself.
		icon.name = name;
		icon.spriteName = name;

        if(makePixelPerfect)
        {
            icon.MakePixelPerfect();
        }
	}
    
 
}
