/*
 * Builds a grid of avatar choices once the avatar manager reports it is ready. Update polls each
 * frame, and on the first frame the manager exists and is ready it sets the slot count to the
 * manager's avatar list size and calls LoadAvatars. LoadAvatars instantiates one prefab slot per
 * avatar index, plus a leading Facebook slot when a Facebook id is known, links each slot to the
 * edit-profile panel and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarPopulator : MonoBehaviour
{


	public UIGrid grid;
	public GameObject prefab;
	public List<AvatarSlot> avatarSlots;
	public GameObject editProfile;

	public int displayAmount = 10;

	/// <summary>
	/// Set before LoadAvatars runs, so Update triggers the load at most once.
	/// </summary>
	private bool isInit = false;
	private UIAtlas avatarAtlas;

	void Update ()
	{
		if((AvatarManager.Instance != null) && AvatarManager.Instance.IsReady && !isInit)
		{
			isInit = true;
			// The inspector value is replaced here, so it only matters when LoadAvatars is called
			// directly.
			displayAmount = AvatarManager.Instance.AvatarList.Count;
			LoadAvatars();
		}
	}

	public void LoadAvatars()
	{
		Debug.Log("LOADING AVATARS");

		//add if FB is connected
		if(string.IsNullOrEmpty(FacebookPlugin.userFbid) && !string.IsNullOrEmpty(App.Player.Properties.offline_fb_id))
		{
			// Restores a Facebook id saved in player properties when the plugin has none.
			FacebookPlugin.userFbid = App.Player.Properties.offline_fb_id;
		}
		
		if(!string.IsNullOrEmpty(FacebookPlugin.userFbid))
		{
			// Writes the id back so the next session can restore it even without a connection.
			App.Player.Properties.offline_fb_id = FacebookPlugin.userFbid;
			GameObject GO = NGUITools.AddChild(gameObject,prefab);
			NGUITools.SetActive(GO,true);
			GO.transform.localScale = prefab.transform.localScale;
			AvatarSlot avatar = GO.GetComponentInChildren<AvatarSlot>();
			avatar.SetAvatarSprite("facebook");
			avatar.editProfilePanel = editProfile;
			// This slot is added before the loop, so it comes first in avatarSlots and among the
			// children.
			avatarSlots.Add(avatar);
		}
		
		for(int i = 0; i<displayAmount; i++)
		{
			GameObject GO = NGUITools.AddChild(gameObject,prefab);
			NGUITools.SetActive(GO,true);
			GO.transform.localScale = prefab.transform.localScale;
			AvatarSlot avatar = GO.GetComponentInChildren<AvatarSlot>();
			// Indexes run from 0 to displayAmount - 1, so with 12 avatars the slots get sprites 0
			// through 11.
			avatar.SetAvatarSprite(AvatarManager.Instance.GetSpriteFromIndex(i));
			avatar.editProfilePanel = editProfile;
			avatarSlots.Add(avatar);
		}
		
		// Runs after every child is added so the grid lays out the full set.
		grid.Reposition();
	}
}
