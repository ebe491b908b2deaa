/*
 * Fills one winners-list row with its rank, name and avatar sprite from the shared avatar atlas.
 */
using UnityEngine;

public class PlayerPlate : MonoBehaviour
{
	[SerializeField] UILabel indexLabel;
	[SerializeField] UILabel playerNameLabel;
	[SerializeField] UISprite avatarLogo;

	void Awake()
	{
		avatarLogo.atlas = AvatarAtlasLoader.Instance.AvatarsAtlas;
	}

	public void SetProfileData(PlayerRank pData)
	{
		gameObject.SetActive(true);
		indexLabel.text = pData.Index.ToString() + ".";
		playerNameLabel.text = pData.PlayerName;
		avatarLogo.spriteName = pData.AvatarName;
		
		if ( pData.AvatarName.Contains("fb"))
		{
			// Names containing "fb" lose their first three characters, and the rest is passed on
			// as the Facebook id.
			string fid = pData.AvatarName.Substring(3);
			// download profile picture
			FacebookPlugin.ReplaceAvatarWithProfilePic(avatarLogo, fid);
		}
		FacebookPlugin.RevertProfilePicToAvatar(avatarLogo, false);
	}

}
