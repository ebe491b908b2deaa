// The clubs screen: shows a club's page (the player's own or another one), the clubs ranking, and
// handles joining a club and collecting club rewards. Club data comes from the clubs API of the
// game's server.
using System.Collections.Generic;
using UnityEngine;

public class UIClub : MonoBehaviour
{
	// A club asked for before the clubs scene was loaded; shown when the screen starts.
	private static string pendingClubId;

	public GameObject clubInfoPanel;
	public GameObject clubsRankingPanel;

	public ClubInfo currentClubInfo { get; private set; }

	public static void LoadExternalClub(string publicId)
	{
		pendingClubId = publicId;
	}

	void Start()
	{
		if (!string.IsNullOrEmpty(pendingClubId))
		{
			string id = pendingClubId;
			pendingClubId = null;
			ShowClub(id);
		}
		else
		{
			ShowUserClub();
		}
	}

	public void ShowUserClub()
	{
		if (ClubManager.userClubInfo == null)
		{
			ShowClubsRanking();
			return;
		}
		currentClubInfo = ClubManager.userClubInfo;
		ShowClubInfo(null);
	}

	public void ShowClub(string publicId)
	{
		if (ClubManager.userClubInfo != null && ClubManager.userClubInfo.publicId == publicId)
		{
			ShowUserClub();
			return;
		}
		if (App.ApiRequester == null)
		{
			return;
		}
		App.ApiRequester.DoGet(ClubManager.ClubsRoute + "/" + System.Uri.EscapeDataString(publicId), (method, reply) =>
		{
			if (reply == null)
			{
				NoConnectionPopup.ShowPopup("UIClub");
				return;
			}
			Dictionary<string, object> data = reply.ContainsKey("club") ? reply["club"] as Dictionary<string, object> : reply;
			if (data == null)
			{
				return;
			}
			currentClubInfo = new ClubInfo(data);
			ShowClubInfo(null);
		});
	}

	// Shows the current club's page; the panel is re-enabled so its parts read the new club.
	public void ShowClubInfo(GameObject sender)
	{
		NGUITools.SetActive(clubsRankingPanel, false);
		NGUITools.SetActive(clubInfoPanel, false);
		NGUITools.SetActive(clubInfoPanel, currentClubInfo != null);
	}

	public void ShowClubsRanking()
	{
		NGUITools.SetActive(clubInfoPanel, false);
		NGUITools.SetActive(clubsRankingPanel, true);
		MonoSingletonSelfGenerating<ClubManager>.Instance.GetLeaderboards();
	}

	// Joins the club on show; once the server agrees it becomes the player's club.
	public void JoinClub()
	{
		if (currentClubInfo == null || App.ApiRequester == null)
		{
			return;
		}
		ClubInfo club = currentClubInfo;
		Dictionary<string, object> body = new Dictionary<string, object> { { "player_id", App.Player.id } };
		App.ApiRequester.DoPost(ClubManager.ClubsRoute + "/" + System.Uri.EscapeDataString(club.publicId) + "/join", body, (method, reply) =>
		{
			if (reply == null)
			{
				NoConnectionPopup.ShowPopup("UIClub");
				return;
			}
			Dictionary<string, object> data = reply.ContainsKey("club") ? reply["club"] as Dictionary<string, object> : null;
			ClubInfo joined = data != null ? new ClubInfo(data) : club;
			joined.isUserClub = true;
			ClubManager.userClubInfo = joined;
			MonoSingletonSelfGenerating<ClubManager>.Instance.sync(true);
			currentClubInfo = joined;
			ShowClubInfo(null);
		});
	}

	// The end of a club challenge: a win pays its reward.
	public void HandleChallengerResultDone(bool won, decimal reward)
	{
		if (won && reward > 0)
		{
			GiveCredits(reward);
		}
	}

	public void HandleClubBonusCollect(ClubRewardType rewardType)
	{
		switch (rewardType)
		{
			case ClubRewardType.WELCOME:
				GiveCredits(MonoSingletonSelfGenerating<ClubManager>.Instance.WelcomeBonusAmount);
				break;
		}
	}

	private static void GiveCredits(decimal amount)
	{
		App.Player.AddCredits(amount);
		App.Player.SoftSave();
		NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
	}
}
