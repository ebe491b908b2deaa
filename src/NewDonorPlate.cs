/*
 * Grid cell showing a donor's name, avatar and formatted donation amount, keeping the donor for a
 * wall post with a fixed thanks message.
 */
using UnityEngine;

public class NewDonorPlate : DynamicGridObject
{
	private const string defaultMsg = "Thanks for your generous donation ;)";

	[SerializeField]
	private AvatarSlot avatarSprite;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel amountLabel;

	private Donor donor;

	public override void UpdateInfo(IProfileCellData obj)
	{
		if (obj == null)
		{ return; }

		// Null data is skipped; the cast throws if the data is not a Donor.
		donor = (Donor)obj;
		SetNewDonorParam(donor);
	}

	private void SetNewDonorParam(Donor newDonor)
	{
		nameLabel.text = newDonor.name;
		avatarSprite.SetAvatarSprite(newDonor.Avatar, newDonor.fbid, false);
		amountLabel.text = newDonor.donation.ToString(Game.numberFormatInt);
	}

	private void OpenWallPost()
	{
		MonoSingleton<UIPlayerProfileHandler>.Instance.ShowWallPostPopUp(donor, defaultMsg, "Donations");
	}
}
