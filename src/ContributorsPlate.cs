/*
 * Fills one row of a contributor ranking list from a ClubMember, and opens that member's profile
 * when the row is tapped. UpdateInfo stores the member for the tap handler and passes it on to
 * SetContributorParam.
 */
using UnityEngine;

public class ContributorsPlate : DynamicGridObject
{
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel amountLabel;
	[SerializeField] private AvatarSlot avatarSprite;
	[SerializeField] private UISprite contributionSprite;
	ClubMember contributor;
	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += GoToPlayerProfile;
	}

	public override void UpdateInfo(IProfileCellData obj)
	{
		if(obj == null)
		{
			return;
		}
		// The cast throws if the cell data is not a ClubMember. Null input returns early and
		// leaves the previous member in place.
		contributor = (ClubMember)obj;
		
		SetContributorParam(contributor);
	}

	public void SetContributorParam(ClubMember contributor)
	{
		rankLabel.text = string.Format("{0}.",contributor.rank);
		nameLabel.text = contributor.name;
		amountLabel.text = contributor.contribution.ToString(Game.numberFormatInt);
		avatarSprite.SetAvatarSprite(contributor.Avatar, contributor.fbid);
		
		// The icon follows the type of the current challenge, not the member; types outside these
		// cases keep the sprite set before.
		switch (MonoSingletonSelfGenerating <ChallengeManager>.Instance.GetCurrentChallenge().challengeType)
		{
			case ClubChallengeType.CLUB_POINTS:
				contributionSprite.spriteName = "icon_ClubPoints-mini";
				break;
			
			case ClubChallengeType.WINNINGS_FROM_BIG_WINS:
			case ClubChallengeType.BONUS_WHEEL_WINNINGS:
			case ClubChallengeType.TOURNAMENT_WINNINGS:
				contributionSprite.spriteName = "coin";
				break;
		}
	}

	void GoToPlayerProfile(GameObject sender)
	{
		UIPlayerProfileHandler.ShowPlayerProfile(contributor);
	}
}
