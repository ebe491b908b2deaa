/*
 * Shows how many donors sent uncollected donations and the total received. Collect asks the
 * profile handler to collect, posts "UpdatePlayerStats" and opens ThankDonorsPopup after 1.5
 * seconds. The collected flag and the disabled close collider block a second collect and closing
 * during that delay; OnEnable resets both.
 */
using System.Text;
using UnityEngine;

public class NewDonationPopup : MonoBehaviour
{
	public const string OnCollectDonations = "OnCollectDonations";

	public UILabel YouReceivedLabel;
	public UILabel TotalAmountLabel;

	public GameObject CollectButton;
	[SerializeField]
	private GameObject closeButton;

	private bool collected;

	private void Awake()
	{
		UIEventListener.Get(CollectButton).onClick += CollectDonationAndShowThank;
	}

	private void OnEnable()
	{
		int donationsCount = SocialManager.Donations.uncollectedDonations.Count;
		YouReceivedLabel.text = GetYouReceivedLabel(donationsCount);

		StringBuilder message = new StringBuilder();
		message.Append("+ ");
		// The label reads "+ " followed by the total formatted with Game.numberFormatInt.
		string totalAmount = SocialManager.Donations.TotalReceivedDonationsAmount.ToString(Game.numberFormatInt);
		message.Append(totalAmount);
		TotalAmountLabel.text = message.ToString();

		closeButton.collider.enabled = true;

		collected = false;
	}

	private void CollectDonationAndShowThank(GameObject sender)
	{
		if (collected)
		{
			return;
		}

		MonoSingleton<UIPlayerProfileHandler>.Instance.CollectDonations();

		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

		closeButton.collider.enabled = false;
		collected = true;
		// The delayed call is found by method name.
		Invoke("ShowDonorList", 1.5f);
	}

	private void ShowDonorList()
	{
		UIPlayerProfileHandler.popUpManager.ShowPopUp<ThankDonorsPopup>();
	}

	private string GetYouReceivedLabel(int numOfNewDonations)
	{
		// Exactly one gives the singular text; any other count, zero included, fills the plural
		// format, so 3 reads "You received Donations from\n3 Donors!".
		if (numOfNewDonations == 1)
		{
			return Localization.Localize("donations_from_donors_singular", "You received Donations from\na Donor!", false);
		}
		return string.Format(Localization.Localize("donations_from_donors", "You received Donations from\n{0} Donors!", false), numOfNewDonations);
	}
}
