/*
 * Shows the user's club rank and points, read from ClubManager.userClubInfo each time the object
 * is enabled. Tapping the avatar opens the profile handler with a null id on the Profile tab.
 */
using UnityEngine;

public class PlayerAvatarDetails : MonoBehaviour
{
	[SerializeField] private AvatarSlot AvatarSprite;
	
	[SerializeField] private UILabel ClubRankLabel;
	[SerializeField] private UILabel ClubPointsLabel;

	private PlayerMember playerMe;
	
	void Awake()
	{		
		UIEventListener.Get(AvatarSprite.gameObject).onClick += GoToPlayerProfile;
	}
	
	void OnEnable()
	{
		if (ClubManager.userClubInfo == null)
        {
            Debug.LogError("Can't set Club Rank or Club Points since userClubInfo is null");
            return;
        }

        // Without member info the labels keep what they showed before, and nothing is logged.
        if (ClubManager.userClubInfo.userMemberInfo == null)
        {
            return;
        }
		
		ClubRankLabel.text = Ordinal.GetOrdinalFormat(ClubManager.userClubInfo.userMemberInfo.rank);
		ClubPointsLabel.text = ClubManager.userClubInfo.userMemberInfo.contribution.ToString("#,##0");
		
		AvatarSprite.SetAvatarSprite(ClubManager.userClubInfo.userMemberInfo);
	}
	
	void GoToPlayerProfile(GameObject sender)
	{
		UIPlayerProfileHandler.ShowPlayerProfile((string)null,ProfileTab.Profile);
	}

}
