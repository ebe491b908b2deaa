/*
 * Shows yesterday's club report: the club name, its points, the player's own contribution, the top
 * members by previous contribution, and the ranks of the club and the player. OnEnable checks that
 * ClubManager's userClubInfo and its topPrevoiusDay list exist, builds or refreshes the member
 * plates from that list, and asks ClubManager for leaderboards. When the OnClubLeaderboardResponse
 * notification reports success, the winners standing and the rank labels are filled; on failure
 * the parent object is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIClubsDailyReport : MonoBehaviour
{
	#region Public Variables
	public UIGrid Grid;
	public GameObject clubPlate;
	public UILabel clubName;
	public UILabel rankedOnDateLabel;
	public UILabel clubRank;
	public UILabel yourRank;
	public UILabel clubPoints;
	public UILabel yourContributionCP;
	public GameObject clubsReportPopup;
	public GameObject mainScreen;
	public DailyReportWinnersStanding winnersStanding;
	public UILabel myClubName;
	public AvatarSlot avatarSlot;
	#endregion
	
	#region Private Variables
	private List<ClubMember> clubMemberList;
	private ClubManager clubManager;
	private List<UIClubPlate> plateList = new List<UIClubPlate>();
	#endregion
	
	#region Events/Notification Listeners & Handlers
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClubLeaderboardResponse");
	}
	
	void OnEnable()
	{
		if (App.Player.IsHacker)
		{
			// When App.Player.IsHacker is set, the report turns itself off before any data is
			// read.
			NGUITools.SetActive(gameObject, false);
			return;
		}
		// Any missing piece of club data hides the report instead of showing empty labels.
		if (MonoSingletonSelfGenerating<ClubManager>.Instance == null || ClubManager.userClubInfo == null || ClubManager.userClubInfo.members == null || ClubManager.userClubInfo.topPrevoiusDay == null)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		ClubManager.hasRolledOver = false;

		
		clubMemberList = ClubManager.userClubInfo.topPrevoiusDay;
		
		clubManager = MonoSingletonSelfGenerating<ClubManager>.Instance;
		// Leaderboards are only requested here; the rank labels are set later, when the response
		// notification arrives.
		clubManager.GetLeaderboards();
		
		// Plates are created only on the first enable, one per entry in the list at that time;
		// later enables refill the same plates.
		if(plateList.Count <= 0)
		{
			CreatePlates(clubMemberList.Count);
		}
		else
		{
			RefreshDisplay();
		}
		
		if(mainScreen != null)
		{
			mainScreen.SetActive(true);	
		}
		
		// Yesterday's date, in the current culture's short date format.
		rankedOnDateLabel.text = DateTime.Today.AddDays(-1).ToString("d");
		avatarSlot.SetAvatarSprite(App.Player.Properties.profile_avatar_id, App.Player.Properties.offline_fb_id, false);
	}
	
	private void OnClubLeaderboardResponse(Notification notification)
	{
		if (notification.data.Contains("success") && (bool)notification.data["success"])
		{
			winnersStanding.SetupWinnerPlate();
			SetClubRank();
		}
		else
		{
			D.LogClientError("Failure to sync after LeaderboardSyncCallback.");
			// On failure the parent object is hidden, not only this one.
			NGUITools.SetActive(transform.parent.gameObject, false);
		}
	}
	#endregion
	
	private void showScreen()
	{
		mainScreen.SetActive(false);
		clubsReportPopup.SetActive(true);
	}

	#region I/O
	public void CreatePlates(int num)
	{
		for(int i = 0 ; i < num; i++)
		{
			GameObject instantiatedObj = NGUITools.AddChild(Grid.gameObject, clubPlate);
			UIClubPlate plateRef = instantiatedObj.GetComponent<UIClubPlate>();
			plateList.Add(plateRef);
		}
		
		RefreshDisplay();
	}
	
	public void RefreshDisplay()
	{
		clubName.text = ClubManager.userClubInfo.name;
		clubPoints.text = ClubManager.userClubInfo.prevScore.ToString("#,##0");
		yourContributionCP.text = ClubManager.userClubInfo.userMemberInfo.prevContribution.ToString("#,##0");
		RefreshMVPPlate();
	}
	
	private void RefreshMVPPlate()
	{
		for(int i = 0; i < plateList.Count; i++)
		{
			bool hasMember = i < clubMemberList.Count;
			NGUITools.SetActive(plateList[i].gameObject, hasMember);
			if(!hasMember)
			{
				continue;
			}
			// The rank is the list position plus one, so the order of topPrevoiusDay sets the
			// shown ranking, and SetParams marks positions 1 to 10.
			plateList[i].SetParams(clubMemberList[i].Avatar,
			                       i+1,
			                       (decimal)clubMemberList[i].prevContribution,
			                       clubMemberList[i].name,
			                       clubMemberList[i].vip,
			                       clubMemberList[i].fbid,
			                       clubMemberList[i].MemberId);
		}

		// Lays the plates out again now that their contents have changed.
		Grid.Reposition(false);
	}
	
	public void SetClubRank()
	{
		// Positive ranks are shown through Ordinal.GetOrdinalFormat; a rank of 0 or below shows
		// "26+" for the club and "11+" for the player.
		if(clubManager.clubPrevLeaderboardRank > 0)
		{
			clubRank.text = Ordinal.GetOrdinalFormat(clubManager.clubPrevLeaderboardRank);
		}
		else
		{
			clubRank.text = "26+";
		}
		
		if(clubManager.clubUserPrevRank > 0)
		{
			yourRank.text = Ordinal.GetOrdinalFormat(clubManager.clubUserPrevRank);
		}
		else
		{
			yourRank.text = "11+";
		}
	}
	
	private void MyClubNameInMvp()
	{
		if (ClubManager.userClubInfo != null)
		{
			var clubName = ClubManager.userClubInfo.name;
			// Both this method and DisplayFinalStandings write myClubName, so whichever runs last
			// decides the heading.
			myClubName.text = clubName.ToUpper() + " " + Localization.Localize("mvps", "MVPs", false);
		}
	}

	private void DisplayFinalStandings()
	{
		myClubName.text = Localization.Localize("final_club_standings", " FINAL CLUB STANDINGS ", false);
	}
	#endregion
}
