/*
 * Shows a donee's name, avatar, donate state and two top-donor boards, lifetime and this month.
 * UpdateInfo stores the player, sets the buttons from SocialManager.Donations.IsBenefactor and
 * starts a coroutine that requests the profile at end of frame. OnProfile stores that profile and
 * refills both boards, each hiding all its plates and then filling as many as there are donors, in
 * list order. ToggleDonate switches between sending the current donation and starting one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TopDonorsFlyout : MonoBehaviour
{
	public UILabel NameLabel;
	public AvatarSlot AvatarSprite;
	public DonateListFlyout Root;
	public GameObject HeaderDonateBtn;
	public GameObject HeaderDonatingBtn;

	[Header("Top Donors Plates")]
	public TopDonorPlate[] TopDonorsLifetimeGO = new TopDonorPlate[6];
	public TopDonorPlate[] TopDonorsMonthlyGO = new TopDonorPlate[6];

	public UILabel TopDonorsLifetimeLabel;
	public UILabel TopDonorsThisMonthLabel;

	private PlayerMember donee;
	private PlayerProfile currentPlayerProfile;
	private bool isDonating;

	private List<Donor> lifetimeDonorsList;
	private List<Donor> monthlyDonorsList;

	private void Awake()
	{
		SocialDelegator.Get(this).onProfile += OnProfile;
		UIEventListener.Get(AvatarSprite.gameObject).onClick += GoToPlayerProfile;
	}

	private void Start()
	{
		// Builds the lifetime title, then swaps the lifetime word in the same builder for the
		// this-month word; any other occurrence of that word is swapped too.
		StringBuilder text = new StringBuilder(Localization.Localize("top_donors_upper", "TOP DONORS", false));
		text.Append(" - ");
		text.Append(Localization.Localize("lifetime_upper", "LIFETIME", false));
		TopDonorsLifetimeLabel.text = text.ToString();
		text.Replace(Localization.Localize("lifetime_upper", "LIFETIME", false), Localization.Localize("this_month_upper", "THIS MONTH", false));
		TopDonorsThisMonthLabel.text = text.ToString();
	}

	public void UpdateInfo(PlayerMember player)
	{
		// The donee is kept for the profile request and the avatar click.
		donee = player;
		NameLabel.text = player.name;
		AvatarSprite.SetAvatarSprite(player, true);

		isDonating = SocialManager.Donations.IsBenefactor(player.MemberId);
		UpdateDonateBtn();

		StartCoroutine(UpdateDonations());
	}

	private IEnumerator UpdateDonations()
	{
		// Waits until the end of the frame before the profile request.
		yield return new WaitForEndOfFrame();

		SocialDelegator.Get(this).GetProfile(donee.MemberId);
	}

	public void OnProfile(bool success, PlayerProfile profile)
	{
		// A failed lookup leaves both boards as they were.
		if (!success)
		{
			return;
		}
		currentPlayerProfile = profile;
		UpdateTopLeaderBoards();
	}

	private void UpdateTopLeaderBoards()
	{
		RefreshTopDonorsLifetime();
		RefreshTopDonorsMonthly();
	}

	private void RefreshTopDonorsLifetime()
	{
		// A null lifetime list leaves the board untouched; the monthly board does the same.
		if (currentPlayerProfile.LifeTimeDonors == null)
		{ return; }
		lifetimeDonorsList = currentPlayerProfile.LifeTimeDonors;

		foreach (TopDonorPlate topDonorPlate in TopDonorsLifetimeGO)
		{
			topDonorPlate.ToggleUIDisplay(false);
		}

		// With 6 plates and 4 donors, plates 0–3 are filled and 4–5 stay hidden; with 9 donors
		// only the first six show.
		int numOfDonor = Mathf.Min(TopDonorsLifetimeGO.Length, lifetimeDonorsList.Count);
		for (int i = 0; i < numOfDonor; i++)
		{
			TopDonorsLifetimeGO[i].ToggleUIDisplay(true);
			TopDonorsLifetimeGO[i].SetTopDonorParam(lifetimeDonorsList[i]);
		}
	}

	private void RefreshTopDonorsMonthly()
	{
		if (currentPlayerProfile.MonthlyDonors == null)
		{ return; }
		monthlyDonorsList = currentPlayerProfile.MonthlyDonors;

		foreach (TopDonorPlate topDonorPlate in TopDonorsMonthlyGO)
		{
			topDonorPlate.ToggleUIDisplay(false);
		}

		int numOfTopDonor = Mathf.Min(TopDonorsMonthlyGO.Length, monthlyDonorsList.Count);
		for (int i = 0; i < numOfTopDonor; i++)
		{
			TopDonorsMonthlyGO[i].ToggleUIDisplay(true);
			TopDonorsMonthlyGO[i].SetTopDonorParam(monthlyDonorsList[i]);
		}
	}


	private void BackToDonateList()
	{
		Root.SwitchToDonateList();
	}

	private void ToggleDonate()
	{
		if (isDonating)
		{
			SocialManager.Donations.SendCurrentDonation(true);
		}
		else
		{
			SocialManager.Donations.StartDonation(donee);
		}
		// The local flag flips right after the call, without any result being checked.
		isDonating = !isDonating;
		UpdateDonateBtn();
	}

	private void UpdateDonateBtn()
	{
		NGUITools.SetActive(HeaderDonateBtn, !isDonating);
		NGUITools.SetActive(HeaderDonatingBtn, isDonating);
	}

	private void GoToPlayerProfile(GameObject sender)
	{
		UIPlayerProfileHandler.ShowPlayerProfile(donee);
	}
}
