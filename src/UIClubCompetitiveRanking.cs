/*
 * Shows a club leaderboard list and a separate plate for the user's own club, and switches between
 * the current board and the previous one. Awake registers for leaderboard responses and requests
 * the data. The response handler, OnEnable and SwitchLeaderBoard all refill the plates from
 * whichever manager list currentLeaderboard selects. Plates are pooled in rankPlates: the pool
 * grows when a list is longer, is never destroyed, and spare plates are hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class UIClubCompetitiveRanking : MonoBehaviour {
	[SerializeField]
	private GameObject ClubRankPlatePrefab;
	[SerializeField]
	private UITable LeaderBoardGrid;
	[SerializeField]
	private GameObject childTween;
	[SerializeField]
	private GameObject leaderboardBackground;
	[SerializeField]
	private GameObject backButton;
	[SerializeField]
	private GameObject switchLeaderBoardButton;
	[SerializeField]
	private UILabel ButtonLabel;
	[SerializeField]
	private UILabel HeaderLabel;

	[SerializeField]
	private UIClubRankPlate userClubRankPlater;

	private ClubManager clubManager;
	
	private List<UIClubRankPlate> rankPlates = new List<UIClubRankPlate>();
	
	/// <summary>
	/// True shows the current board and score, false the previous ones; OnEnable resets it to true
	/// each time the panel opens.
	/// </summary>
	private bool currentLeaderboard = true;
	
	// Use this for initialization
	void Awake () {
		// The observer is registered before the request below, so OnClubLeaderboardResponse is
		// already listening when leaderboards are requested.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClubLeaderboardResponse");
		clubManager = MonoSingletonSelfGenerating<ClubManager>.Instance;
		//this SHOULD be instant, because we SHOULD be pulling it down as soon as they get to the club hub.
		clubManager.GetLeaderboards();
		UIEventListener.Get(switchLeaderBoardButton).onClick += SwitchLeaderBoard;
		UIEventListener.Get(backButton).onClick += MonoSingleton<UIClub>.Instance.ShowClubInfo;
	}

	void OnClubLeaderboardResponse(Notification notification)
	{
		// Contains is checked first, so a missing "success" key counts as a failure instead of
		// unboxing a null value.
		if(notification.data.Contains("success") && (bool)notification.data["success"])
		{
			SetupPlates();
			NGUITools.SetActive(childTween, true);
		}
		else
		{
			D.LogClientError("Failure to sync after LeaderboardSyncCallback.");
			// On failure the whole parent object is hidden, not only this panel.
			NGUITools.SetActive(transform.parent.gameObject, false);
		}
	}
	
	void OnEnable()
	{
		NGUITools.SetActive(leaderboardBackground, true);
		currentLeaderboard = true;
		SetupPlates();
		UpdateGUI();
	}
	
	void OnDisable()
	{
		NGUITools.SetActive(leaderboardBackground, false);
	}
	
	void SetupPlates()
	{
		// Plates are only built in the scene named "ClubsScene"; in any other scene this logs and
		// changes nothing.
		if(Application.loadedLevelName != "ClubsScene")
		{
			D.LogClientError("Error! UIClubCompetitiveRanking: SetupPlates() was called outside of clubs scene!");
			return;
		}

		//basic null checking, this can occur if we navigate away from the scene during download
		if(clubManager == null)
		{
			D.LogClientError("Error! clubManager instance reference is null. Attempting to retrieve.");
			clubManager = MonoSingletonSelfGenerating<ClubManager>.Instance;
		}
		
		if(ClubManager.userClubInfo == null)
		{
			// Only logs here. The user's plate below is skipped while userClubInfo is null.
			D.LogClientError("Error! ClubManager.userClubInfo is null. Plate data is going to be broken, but this would explain a client error.");
		}
		
		//Update standard plates
		if(currentLeaderboard)
		{
			UpdatePlates(clubManager.leaderboard);
		}
		else
		{
			UpdatePlates(clubManager.leaderboardPrev);
		}
		
		//Update user's plate
		if(ClubManager.userClubInfo == null)
		{
			return;
		}
		// Score and rank both follow the selected board; for the previous board the rank comes
		// from the manager's clubPrevLeaderboardRank, not from userClubInfo.
		decimal score = this.currentLeaderboard ? ClubManager.userClubInfo.score : ClubManager.userClubInfo.prevScore;
		int rank = this.currentLeaderboard ? ClubManager.userClubInfo.rank : clubManager.clubPrevLeaderboardRank;
		// The reward is looked up from the rank chosen above, so it also changes when the board is
		// switched.
		decimal reward = clubManager.getClubRankReward(rank);
		
		ClubStat clubStat = new ClubStat(string.Empty, rank, ClubManager.userClubInfo.name, score, true, reward);
		userClubRankPlater.Init(clubStat);
	}
	
	public void UpdatePlates(List<ClubStat> clubsList)
	{
		if (LeaderBoardGrid == null)
		{
			return;
		}
		
		if (clubsList == null)
		{
			return;
		}
		
		// Example: with 12 pooled plates and 8 clubs, InitPlates adds nothing, plates 0-7 are
		// filled and shown, and 8-11 are hidden; with 15 clubs, 3 plates are created first.
		int maxPlates = clubsList.Count;
		InitPlates(maxPlates);
		
		for (int i = 0; i < rankPlates.Count; ++i)
		{
			if (i < maxPlates)
			{
				rankPlates[i].Init(clubsList[i]);
				NGUITools.SetActive(rankPlates[i].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(rankPlates[i].gameObject, false);
			}
		}
		
		LeaderBoardGrid.Reposition();
	}

	public void InitPlates(int CountList)
	{
	
		// The pool only grows here; a shorter list leaves the extra plates to be hidden by
		// UpdatePlates.
		if (rankPlates.Count >= CountList)
		{
			return;
		}
		
		for (int i = rankPlates.Count; i < CountList; ++i)
		{
			GameObject newPlate = NGUITools.AddChild(LeaderBoardGrid.gameObject, ClubRankPlatePrefab);
			UIClubRankPlate rankPlate = newPlate.GetComponent<UIClubRankPlate>();
			// Plates are named with a zero-padded index such as "007_ClubRankPlate"; the index
			// continues from the existing count, so names do not repeat.
			rankPlate.gameObject.name = i.ToString("000") + "_ClubRankPlate";
			rankPlates.Add(rankPlate);
		}
		
		LeaderBoardGrid.Reposition();
	}
	
	public void SwitchLeaderBoard(GameObject sender)
	{
		currentLeaderboard = !currentLeaderboard;
		SetupPlates();
		UpdateGUI();
	}
	
	public void UpdateGUI()
	{
		// The labels are swapped on purpose: the button names the board a click switches to, and
		// the header names the board now shown.
		if(!currentLeaderboard)
		{
			ButtonLabel.text = Localization.Localize("current_rankings", "Current Rankings", false);
			HeaderLabel.text = Localization.Localize("yesterday_results", "Yesterday's Results", false);
		}
		else
		{
			ButtonLabel.text = Localization.Localize("yesterday_results", "Yesterday's Results", false);
			HeaderLabel.text = Localization.Localize("todays_rankings", "Today's Club Rankings", false);
		}
	}
}
