/*
 * Fills one club's row in the challenge popup: its name, formatted score, the target for its club
 * button, an icon and label chosen by challenge type, and the winning or losing style, which it
 * hands to ChallengeStatus.
 */
using UnityEngine;

public class ChallengeProgress : MonoBehaviour 
{
	[SerializeField] private UILabel clubNameLabel;
	[SerializeField] private UILabel scoreLabel;
	[SerializeField] private UILabel contributionTypeLabel;
	[SerializeField] private UISprite contributionSprite;
	[SerializeField] private ClubsChallengePopup clubsChallengePopup;
	[SerializeField] private ChallengeStatus challengeStatus;

	[Header("Buttons")]
	[SerializeField] private OnClickLoadClub clubsButton;

	public void SetChallengeProgress(string clubName, decimal score, bool winning, ClubChallengeType challengeType, string clubPublicId = "")
	{
		clubNameLabel.text = clubName;
		scoreLabel.text = score.ToString(Game.numberFormatInt);
		clubsButton.clubPublicId = clubPublicId;

		// Club points get their own icon and label, and the three winnings types share the coin.
		// Any other type leaves both as they were.
		switch (challengeType)
		{
		case ClubChallengeType.CLUB_POINTS:
			contributionSprite.spriteName = "icon_ClubPoints-mini";
			contributionTypeLabel.text = Localization.Localize("club_points_upper", "CLUB POINTS");
			break;

		case  ClubChallengeType.WINNINGS_FROM_BIG_WINS:
		case  ClubChallengeType.BONUS_WHEEL_WINNINGS:
		case  ClubChallengeType.TOURNAMENT_WINNINGS:
			contributionSprite.spriteName = "coin";
			contributionTypeLabel.text = Localization.Localize("winnings_caps", "WINNINGS");
			break;
		}

		challengeStatus.ChangeStatusUI(winning);
	}
}
