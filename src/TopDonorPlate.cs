/*
 * One ranked slot on a top-donors board. SetTopDonorParam fills name, avatar and abbreviated
 * amount and keeps the donor's member id, which an avatar click uses to open that profile.
 * ToggleUIDisplay shows or hides the details and switches the rank frame between on and off
 * sprites.
 */
using UnityEngine;

public class TopDonorPlate : MonoBehaviour
{
	private const string enabledRankBgSpriteName = "frame_Donors-RankOn";
	private const string disabledRankBgSpriteName = "frame_Donors-RankOff";

	public UILabel RankNumLabel;
	public UILabel NameLabel;
	public UILabel AmountLabel;
	public AvatarSlot AvatarSprite;
	public GameObject UIDisplay;
	public UISprite RankBGSprite;

	/// <summary>
	/// Stays empty until SetTopDonorParam runs, so an earlier click passes an empty id.
	/// </summary>
	private string memberId = string.Empty;

	private void Awake()
	{
		UIEventListener.Get(AvatarSprite.gameObject).onClick += GoToPlayerProfile;
	}

	public void SetTopDonorParam(Donor donor)
	{
		NameLabel.text = donor.name;
		AvatarSprite.SetAvatarSprite(donor.Avatar, donor.fbid, false);
		AmountLabel.text = MetricSystem.Abbreviate(donor.donation, 3, true, true, 10000m);
		memberId = donor.MemberId;
	}

	private void GoToPlayerProfile(GameObject sender)
	{
		UIPlayerProfileHandler.ShowPlayerProfile(memberId, ProfileTab.Profile);
	}

	public void ToggleUIDisplay(bool showUI = false)
	{
		NGUITools.SetActive(UIDisplay, showUI);

		if (showUI)
		{
			RankBGSprite.spriteName = enabledRankBgSpriteName;
		}
		else
		{
			RankBGSprite.spriteName = disabledRankBgSpriteName;
		}
	}
}
