/*
 * Shows the running club challenge: a title for its type, a row for each club with score and
 * status, and a contributors list that replaces the main view for either club until it is closed.
 * Each enable reloads the challenge from ChallengeManager. With no challenge the popup hides
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClubsChallengePopup : MonoBehaviour
{
	[SerializeField] private UILabel challengeTitleLabel;
	[SerializeField] private ChallengeTimer timer;
	[SerializeField] private ChallengeProgress yourClub;
	[SerializeField] private ChallengeProgress oppoClub;
	[SerializeField] private GameObject mainUI;
	[SerializeField] private UILabel contributorsPopupClubNameLabel;
	[SerializeField] private GameObject contributorsPopup;
	[SerializeField] private DynamicGrid dynContributorsGrid;
	[SerializeField] private GameObject contributorsPopupCloseButton;

	[Header("View Contribution Buttons")]
	[SerializeField] private GameObject yourClubContributorsBtn;
	[SerializeField] private GameObject oppoClubContributorsBtn;

	private Challenge currChallenge;

	void Awake()
	{
		UIEventListener.Get(yourClubContributorsBtn).onClick += ViewYourClubContributors;
		UIEventListener.Get(oppoClubContributorsBtn).onClick += ViewOpponentClubContributors;
		UIEventListener.Get(contributorsPopupCloseButton).onClick += CloseContributorsPopup;
	}

	/// <summary>
	/// Every enable starts on the main view with the contributors list hidden, whichever view was
	/// open when it last closed.
	/// </summary>
	void OnEnable()
	{
		NGUITools.SetActive(mainUI, true);
		NGUITools.SetActive(contributorsPopup.gameObject, false);

		currChallenge = ChallengeManager.Instance.GetCurrentChallenge();

		// With no running challenge the popup deactivates itself, and no challenge field is read.
		if (currChallenge != null)
		{
			NGUITools.SetActive(this.gameObject, true);
			UpdateChallengeUI();
		}
		else
		{
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	void OnDisable()
	{
		StopCoroutine("UpdateChallengeStatus");
	}

	void UpdateChallengeUI()
	{
		SetChallengeTypeTitle(currChallenge.challengeType);
		SetChallengeStatus();
	}

	void SetChallengeTypeTitle(ClubChallengeType challengeType)
	{
		switch (challengeType)
		{
		case ClubChallengeType.CLUB_POINTS:
			challengeTitleLabel.text = Localization.Localize("earn_clubs_points", "Earn the most Club Points");
			break;
		
		case ClubChallengeType.WINNINGS_FROM_BIG_WINS:
			challengeTitleLabel.text = Localization.Localize("earn_big_wins", "Earn the most winnings from Big Wins");
			break;
		
		case ClubChallengeType.BONUS_WHEEL_WINNINGS:
			challengeTitleLabel.text = Localization.Localize("earn_bonus_wheel", "Earn the most winnings from the Bonus Wheel");
			break;
		
		case ClubChallengeType.TOURNAMENT_WINNINGS:
			challengeTitleLabel.text = Localization.Localize("earn_tournament", "Earn the most winnings from Tournaments");
			break;
		}
	}

	void SetChallengeStatus()
	{
		// Your club counts as winning only with a strictly higher score, and the opponent counts
		// as winning on a tie: 100 against 100 shows you losing and them winning. Only the
		// opponent gets a public id, so your club's button gets the empty default.
		yourClub.SetChallengeProgress(ClubManager.userClubInfo.name, currChallenge.clubScore, currChallenge.clubScore > currChallenge.oppoClubScore, currChallenge.challengeType);
		oppoClub.SetChallengeProgress(currChallenge.oppoClubName, currChallenge.oppoClubScore, currChallenge.clubScore <= currChallenge.oppoClubScore, currChallenge.challengeType, currChallenge.oppoClubPublicId);
	}

	void ViewYourClubContributors(GameObject sender)
	{
		SetContributorsList(ClubManager.userClubInfo.name, currChallenge.challengeContributors);
		NGUITools.SetActive(contributorsPopup, true);
		NGUITools.SetActive(mainUI, false);
	}

	void ViewOpponentClubContributors(GameObject sender)
	{
		SetContributorsList(currChallenge.oppoClubName, currChallenge.oppoChallengeContributors);
		NGUITools.SetActive(contributorsPopup, true);
		NGUITools.SetActive(mainUI, false);
	}

	/// <summary>
	/// Hands the list to the grid as data; the grid does the drawing. Challenge has already ranked
	/// the list.
	/// </summary>
	void SetContributorsList(string clubName, List<ClubMember> contributorsList)
	{
		contributorsPopupClubNameLabel.text = clubName;
		dynContributorsGrid.dataInfo = contributorsList;
	}

	void CloseContributorsPopup(GameObject sender)
	{
		NGUITools.SetActive(contributorsPopup, false);
		NGUITools.SetActive(mainUI, true);
	}
}
