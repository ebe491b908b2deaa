/*
 * Profile panel showing donations received and the top lifetime and monthly donors of the profile
 * held by UIPlayerProfileHandler, with one button from DonateButtons active. It refreshes on
 * enable and on each OnPlayerProfileUpdate notification. For the player's own profile it shows the
 * count of uncollected donations; for others it shows a donate or donating button that starts or
 * ends a donation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class DonorsScreen : MonoBehaviour {
	
	public GameObject[] DonateButtons;
	public UILabel DonationCounterLabel = null;
	public UILabel DonationReceivedLabel = null;
	public UILabel TopDonorsLifetimeLabel = null;
	public UILabel TopDonorsThisMonthLabel = null;
	
	public TopDonorPlate[] TopDonorsLifetimeGO = new TopDonorPlate[6];
	public TopDonorPlate[] TopDonorsMonthlyGO = new TopDonorPlate[6];
	
	private PlayerProfile currentPlayerProfile = null;
	
	private List<Donor> lifetimeDonorsList = null;
	private List<Donor> monthlyDonorsList = null;
	
	public int numOfNewDonations
	{
		get; set;
	}
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerProfileUpdate");
		// Buttons at index 2 and 3 are wired to start and stop, while DisplayWhichDonateButton
		// picks by GameObject name, so both the inspector order and the button names must match
		// these uses.
		UIEventListener.Get(DonateButtons[2]).onClick += StartDonating;
		UIEventListener.Get(DonateButtons[3]).onClick += StopDonating;
	}
	
	void OnEnable()
	{
		if(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile != null)
			UpdateDonorProfile();
	}
	
	void Start()
	{
		// Builds the lifetime title, then swaps the localized lifetime word for the this-month
		// word to make the second title, so "TOP DONORS - LIFETIME" becomes "TOP DONORS - THIS
		// MONTH".
		StringBuilder donorTitle = new StringBuilder(Localization.Localize("top_donors_upper", "TOP DONORS", false));
		donorTitle.Append(" - ");
		donorTitle.Append(Localization.Localize("lifetime_upper", "LIFETIME", false));
		TopDonorsLifetimeLabel.text = donorTitle.ToString();
		donorTitle.Replace(Localization.Localize("lifetime_upper", "LIFETIME", false), Localization.Localize("this_month_upper", "THIS MONTH", false));
		TopDonorsThisMonthLabel.text = donorTitle.ToString();
	}
	
	public void OnPlayerProfileUpdate(Notification notif)
	{
		if(MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile != null)
			UpdateDonorProfile();
	}
	
	void UpdateDonorProfile()
	{
		currentPlayerProfile = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile;
		DonationReceivedLabel.text = currentPlayerProfile.lifetimeDonationReceivedByPlayer.ToString(Game.numberFormatInt);
		
		if(currentPlayerProfile.me)
		{
			numOfNewDonations = SocialManager.Donations.DonationsReceivedCount;
			// A count of 0 or less shows the disabled button; any uncollected donation enables it.
			if(numOfNewDonations <= 0)
				DisplayWhichDonateButton("DisabledButton");
			else
				DisplayWhichDonateButton("EnabledButton");
			DonationCounterLabel.text = numOfNewDonations.ToString();
		}
		else if(SocialManager.Donations.IsBenefactor(currentPlayerProfile.MemberId))
		{
			DisplayWhichDonateButton("DonatingButton");
		}
		else
			DisplayWhichDonateButton("DonateButton");
		
		RefreshTopDonorsLifetime();
		RefreshTopDonorsMonthly();
	}
	
	void StartDonating(GameObject sender)
	{
		SocialManager.Donations.StartDonation(currentPlayerProfile);
		// The button is switched right away instead of waiting for the status notification.
		DisplayWhichDonateButton("DonatingButton");
	}
	
	void StopDonating(GameObject sender)
	{
		SocialManager.Donations.SendCurrentDonation();
		DisplayWhichDonateButton("DonateButton");
	}
	
	/// <summary>
	/// Activates every button whose name matches and hides the rest; a name that matches none hides
	/// them all.
	/// </summary>
	private void DisplayWhichDonateButton(string btnObjName)
	{
		//Create this to clear DonatingButton if a new donation starts
		for(int i=0; i<DonateButtons.Length; i++)
		{
			if(DonateButtons[i].name == btnObjName)
			{
				NGUITools.SetActive(DonateButtons[i], true);
			}
			else
			{
				NGUITools.SetActive(DonateButtons[i], false);
			}
		}
	}
	
	private void RefreshTopDonorsLifetime()
	{
		if(currentPlayerProfile == null) return;
		
		lifetimeDonorsList = currentPlayerProfile.LifeTimeDonors;
		
		// All plates are hidden first, then the first plates are filled in list order, so 3 donors
		// fill plates 0 to 2 and the rest stay hidden.
		foreach(TopDonorPlate td in TopDonorsLifetimeGO)
		{
			td.ToggleUIDisplay(false);
		}
		for(int i=0; i<lifetimeDonorsList.Count && i<TopDonorsLifetimeGO.Length; i++)
		{
			TopDonorsLifetimeGO[i].ToggleUIDisplay(true);
			TopDonorsLifetimeGO[i].SetTopDonorParam(lifetimeDonorsList[i]);
		}
	}
	/// <summary>
	/// Same fill as the lifetime list, using the profile's monthly donors.
	/// </summary>
	private void RefreshTopDonorsMonthly()
	{
		monthlyDonorsList = currentPlayerProfile.MonthlyDonors;
		
		foreach(TopDonorPlate td in TopDonorsMonthlyGO)
		{
			td.ToggleUIDisplay(false);
		}
		for(int i=0; i<monthlyDonorsList.Count && i<TopDonorsMonthlyGO.Length; i++)
		{
			TopDonorsMonthlyGO[i].ToggleUIDisplay(true);
			TopDonorsMonthlyGO[i].SetTopDonorParam(monthlyDonorsList[i]);
		}
	}
}
