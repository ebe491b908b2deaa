/*
 * Donation flyout that shows either the player currently being donated to or a tabbed list of
 * players to donate to. The list path asks SocialDelegator for the profile, and its onProfile
 * callback LoadPlayerLists caches the recent, friends, followers and following lists and redraws
 * the selected tab. Tabs map to currSelection 0 to 3, and each refresh method sets the grid's data
 * only when its list has loaded.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DonateListFlyout : MonoBehaviour
{
	[SerializeField] DynamicGrid dynGrid;
	[SerializeField] GameObject DonateList;
	[SerializeField] TopDonorsFlyout TopDonors;
	[SerializeField] SideButtons sideButtons;
	[SerializeField] Transform gridPanel;

	List<PlayerMember> RecentList, FriendsList, FollowersList, FollowingList;
	PlayerProfile currentProfile;

	int currSelection;

	void Awake() {
		SocialDelegator.Get(this).onProfile += LoadPlayerLists;
		sideButtons.onTabSelected += OnTabSelected;
	}

	void OnEnable() {
		UpdateDontationStatus();
		// RecentList is still null before the first profile response, so on a first opening this
		// does nothing and the grid is filled by LoadPlayerLists instead.
		RefreshRecentList();
		sideButtons.selectTab(0);
	}

	void UpdateDontationStatus () {
		if (SocialManager.Donations.isDonationEnabled)
			SwitchToTopDonor(SocialManager.Donations.currentDonation);
		else
			SwitchToDonateList();
	}

	public void LoadPlayerLists(bool success, PlayerProfile profile) {
		if(success) {
			currentProfile = profile;
			RecentList = SocialManager.Donations.recentDonations;
			FriendsList = currentProfile.friends;
			FollowersList = currentProfile.followers;
			FollowingList = currentProfile.following;

			// Only tabs 1 to 3 get a counter; the recent tab at index 0 has none.
			sideButtons.UpdateCounterTabLabel(1, FriendsList.Count.ToString());
			sideButtons.UpdateCounterTabLabel(2, FollowersList.Count.ToString());
			sideButtons.UpdateCounterTabLabel(3, FollowingList.Count.ToString());

			backToCurrSelectionDonateList();
			
		} else {
			// On failure the flyout hides itself behind a no-connection popup tagged
			// "DonationPopUp".
			NoConnectionPopup.ShowPopup("DonationPopUp", null);
			NGUITools.SetActive(gameObject, false);
		}
	}

	void RefreshRecentList() {
		if(RecentList == null)
			return;
		dynGrid.dataInfo = RecentList.Cast<IProfileCellData>().ToList<IProfileCellData>();
		currSelection = 0;
	}
	
	void RefreshFriendsList(){
		if(FriendsList == null)
			return;
		dynGrid.dataInfo = FriendsList.Cast<IProfileCellData>().ToList<IProfileCellData>();
		currSelection = 1;
	}
	
	void RefreshFollowersList(){
		if(FollowersList == null)
			return;
		dynGrid.dataInfo = FollowersList.Cast<IProfileCellData>().ToList<IProfileCellData>();
		currSelection = 2;
	}
	
	void RefreshFollowingList()	{
		if(FollowingList == null)
			return;
		dynGrid.dataInfo = FollowingList.Cast<IProfileCellData>().ToList<IProfileCellData>();
		currSelection = 3;
	}

	public void SwitchToTopDonor(PlayerMember player) {
		NGUITools.SetActive(DonateList, false);
		NGUITools.SetActive(TopDonors.gameObject, true);
		TopDonors.UpdateInfo(player);
	}

	public void SwitchToDonateList () {
		NGUITools.SetActive(DonateList, true);
		NGUITools.SetActive(TopDonors.gameObject, false);
		SocialDelegator.Get(this).GetProfile(null);
	}

	void backToCurrSelectionDonateList () {
		switch (currSelection) {
		case 0:
			RefreshRecentList();
			break;
		case 1:
			RefreshFriendsList();
			break;
		case 2:
			RefreshFollowersList();
			break;
		case 3:
			RefreshFollowingList();
			break;
		}
	}

	void OnTabSelected (int index) {
		// Resets the grid panel's x to 0 for the new tab while keeping y; z becomes 0.
		gridPanel.localPosition = new Vector3(0, gridPanel.localPosition.y);
		currSelection = index;
		backToCurrSelectionDonateList();
	}
}
