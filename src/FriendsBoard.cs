/*
 * Fills the profile's lists for the selected tab. Wall posts go to a DynamicTable; friends,
 * followers and following go to a DynamicGrid, and UpdateDynamicGrid activates one and hides the
 * other. RefreshProfileList runs on SelectTab and on each "OnPlayerProfileUpdate" notification,
 * reading the current profile from MonoSingleton<UIPlayerProfileHandler> and doing nothing while
 * it is null. ShowOnlyChild keeps one of the friends tab and the two empty-list notices active.
 * After each refill it asks ResourceCleaner to release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendsBoard : MonoBehaviour
{
	[SerializeField]
	private GameObject friendsTab;
	[SerializeField]
	private GameObject friendsNotice;
	[SerializeField]
	private GameObject followingNotice;
	[SerializeField]
	private GameObject showOnlinePlayersButton;

	[Header("WallPosts List")]
	public GameObject TableGO;

	[Header("Friends List")]
	public GameObject GridGO;

	private DynamicTable dynTable;
	private UITable uiTable;
	private DynamicGrid dynGrid;
	private UIGrid uiGrid;

	private float cellHeightForWallPost = 182;
	private float cellHeightDefault = 165;
	/// <summary>
	/// The default Profile tab matches no case, so a refresh only shows the friends tab and
	/// releases resources.
	/// </summary>
	private ProfileTab selectedTab = ProfileTab.Profile;

	public static int SortByNew(PlayerMember a, PlayerMember b)
	{
		// Compares b to a, so members with isNew true sort before the rest; List.Sort does not
		// keep the order of equal entries.
		return b.isNew.CompareTo(a.isNew);
	}

	private void Awake()
	{
		dynTable = TableGO.GetComponent<DynamicTable>();
		uiTable = TableGO.GetComponent<UITable>();
		dynGrid = GridGO.GetComponent<DynamicGrid>();
		uiGrid = GridGO.GetComponent<UIGrid>();
		UIEventListener.Get(showOnlinePlayersButton).onClick += ShowOnlinePlayers;	
	}

	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerProfileUpdate");
	}

	private void OnPlayerProfileUpdate(Notification n)
	{
		RefreshProfileList();
	}


	private void RefreshProfileList()
	{
		if (MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null) { return; }
		// The friends tab is shown first; an empty-list notice may replace it below.
		ShowOnlyChild(friendsTab);

		switch(selectedTab)
		{
			case ProfileTab.WallPost:
				// Type 0 selects the table.
				UpdateDynamicGrid(
					MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.WallPosts.Cast<IProfileCellData>().ToList(), 0);
				break;
			case ProfileTab.Friends:
				// Read VIP gifts are cleared before the history is read.
				DefaultHandler<VipHandler>.Instance.ClearReadVipGifts();
				// Another player's profile shows no gift history; the player's own profile shows
				// it reversed.
				List<IProfileCellData> giftsHistory = UIPlayerProfileHandler.IsOtherPlayerMode
					? new List<IProfileCellData>()
					: DefaultHandler<VipHandler>.Instance.VipGiftsHistory.Cast<IProfileCellData>().Reverse().ToList();
				List<PlayerMember> friends = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.friends;
				// Sorts the profile's own list in place.
				friends.Sort(SortByNew);
				List<PlayerMember> giftingFriends = friends.FindAll(friend => friend.vipPointsRewarded > 0);
				// Gifting friends order by points descending, ties by name; with A 50, B 0, C 50,
				// D 200 the final list is D, A, C, B.
				giftingFriends.Sort((friendA, friendB) =>
				{
					if (friendA.vipPointsRewarded > friendB.vipPointsRewarded)
						return -1;
					if (friendB.vipPointsRewarded > friendA.vipPointsRewarded)
						return 1;
					return friendA.name.CompareTo(friendB.name);
				});
				// Except also drops duplicate entries from the remaining friends.
				friends = friends.Except(giftingFriends).ToList();
				friends.InsertRange(0, giftingFriends);
				// Gift history entries come before the friends in the grid.
				giftsHistory.AddRange(friends.Cast<IProfileCellData>().ToList());
				UpdateDynamicGrid(giftsHistory, 1);
				if (!UIPlayerProfileHandler.IsOtherPlayerMode)
				{
					// The notice counts gifting and other friends alike and is only shown on the
					// player's own profile.
					if (friends == null || friends.Count == 0)
					{
						ShowOnlyChild(friendsNotice);
					}
				}
				break;
			case ProfileTab.Followers:
				List<PlayerMember> playerlist = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.followers;
				playerlist.Sort(SortByNew);
				UpdateDynamicGrid(playerlist.Cast<IProfileCellData>().ToList(), 1);
				break;
			case ProfileTab.Following:
				List<IProfileCellData> followingList = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.following.Cast<IProfileCellData>().ToList();
				UpdateDynamicGrid(followingList, 1);
				if(!UIPlayerProfileHandler.IsOtherPlayerMode)
				{
					if (followingList == null || followingList.Count == 0)
					{
						ShowOnlyChild(followingNotice);
					}
				}
				break;
			default:
				break;
		}
		MonoSingletonSelfGenerating<ResourceCleaner>.Instance.Release();
	}

	private void ShowOnlyChild(GameObject child)
	{
		NGUITools.SetActive(friendsNotice, friendsNotice == child);
		NGUITools.SetActive(followingNotice, followingNotice == child);
		NGUITools.SetActive(friendsTab, friendsTab == child);
	}

	private void UpdateDynamicGrid( List<IProfileCellData> informationList, int typeToUse)
	{
		// Any nonzero type selects the grid; 0 selects the table.
		bool typeIsGrid = Convert.ToBoolean(typeToUse);

		NGUITools.SetActive(dynGrid.gameObject, typeIsGrid);
		NGUITools.SetActive(dynTable.gameObject, !typeIsGrid);
		if (typeIsGrid)
		{
			// A null list is replaced by an empty one so the grid gets no null data.
			dynGrid.dataInfo = informationList ?? new List<IProfileCellData>();
			uiGrid.Reposition();
		}
		else
		{
			dynTable.dataInfo = informationList ?? new List<IProfileCellData>();
			uiTable.Reposition();
		}
	}

	private void ShowOnlinePlayers(GameObject sender)
	{
		// The profile is closed before the online-players window opens.
		MonoSingleton<UIPlayerProfileHandler>.Instance.ClosePlayerProfile();
		ConnectionlessPopupManager.EnableWindow<OnlinePlayersPopup>();
	}

	public void SelectTab(ProfileTab selectedTab)
	{
		this.selectedTab = selectedTab;
		RefreshProfileList();
	}
}
