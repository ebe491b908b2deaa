/*
 * Fills one row of a club list: UpdateInfo takes a grid cell's data, casts it to ClubMember and
 * hands its fields to SetParams, while SetClubWinnersParam fills the same labels for a club
 * instead of a member. The stored member, memberId and publicId feed the three private methods,
 * which open a player or club profile for whatever data was set last.
 */
using UnityEngine;

public class UIClubPlate : DynamicGridObject
{
	[SerializeField] private UILabel clubRank;
	[SerializeField] private UILabel clubNameLabel;
	[SerializeField] private UILabel clubContribution;
	[SerializeField] private AvatarSlot avatarSprite;
	[SerializeField] private GameObject mvpThing;
	[SerializeField] private UILabel vipLevel;

	private string publicId;
	private string memberId;
	private ClubMember member;
	private string clubName = string.Empty;

	public override void UpdateInfo(IProfileCellData obj)
	{
		if (obj == null)
		{
			return;
		}
		member = (ClubMember)obj;
		SetParams(member.Avatar, member.rank, member.contribution, member.name, member.vip, member.fbid, member.MemberId);
	}

	public void SetParams(int ID, int rankNum, decimal contribution, string Name, int vipLvl, string fbid, string memberId)
	{
		this.memberId = memberId;
		clubRank.text = rankNum + ".";
		// Zero-padding keeps object names in rank order, e.g. rank 7 becomes "007_ClubPlate" and
		// sorts before "012_ClubPlate".
		gameObject.name = rankNum.ToString("000") + "_ClubPlate";
		clubNameLabel.text = Name;
		if (vipLevel != null)
		{
			vipLevel.text = vipLvl.ToString();
		}
		clubContribution.text = contribution.ToString("#,##0");
		avatarSprite.SetAvatarSprite(MonoSingleton<AvatarManager>.Instance.GetSpriteFromIndex(ID), fbid, false);
		if (mvpThing != null)
		{
			// Shown only for ranks 1 through 10; a rank of 0 or below hides it.
			NGUITools.SetActive(mvpThing, rankNum <= 10 && rankNum > 0);
		}
	}

	public void SetClubWinnersParam(int rankNum, string club, decimal clubScore, ClubStat clubInfo)
	{
		gameObject.name = rankNum.ToString("000") + "_ClubPlate";
		clubRank.text = rankNum + ".";
		clubNameLabel.text = club;
		clubContribution.text = clubScore.ToString("#,##0");
		clubName = club;
		publicId = clubInfo.publicId;
	}

	private void GoToPlayerProfile()
	{
		if (member == null)
		{
			return;
		}
		// The member set by UpdateInfo is cast to PlayerMember, so a member of another runtime
		// type would make this cast throw.
		UIPlayerProfileHandler.ShowPlayerProfile((PlayerMember)member);
	}

	private void ToClubsHomePlayerProfile()
	{
		if (memberId == null)
		{
			return;
		}
		UIPlayerProfileHandler.ShowPlayerProfile(memberId, ProfileTab.Profile);
	}

	private void ToClubsHomeClubsProfile()
	{
		UIClub.LoadExternalClub(publicId);
	}
}
