/*
 * Shows the rank and free places of the club that UIClub has open, and starts the join flow.
 * SetupClubDetails must run first: it caches the club info the join button needs, and until it
 * succeeds a tap on join does nothing.
 */
using UnityEngine;

public class JoinClub : MonoBehaviour {
	[SerializeField] private UILabel joinClubRankLabel;
	[SerializeField] private UILabel availableVacanciesLabel;
	[SerializeField] private GameObject joinRankButton;
	[SerializeField] private GameObject joinButton;
	
	[SerializeField] private UISprite ButtonBG;
	[SerializeField] private UILabel JoinLabel;
	
	ClubInfo clubInfo;
	void Awake()
	{
		UIEventListener.Get(joinRankButton).onClick += ShowClubRanks;
		UIEventListener.Get(joinButton).onClick += OnClickJoinButton;
	}

	public void SetupClubDetails()
	{
		if(MonoSingleton<UIClub>.Instance == null)
			return;
		
		if(MonoSingleton<UIClub>.Instance.currentClubInfo == null)
			return;
		
		clubInfo = MonoSingleton<UIClub>.Instance.currentClubInfo;
		joinClubRankLabel.text = Ordinal.GetOrdinalFormat(clubInfo.rank);
		// Exactly one vacancy picks the singular text; zero and any larger count use the plural.
		bool confirm = clubInfo.vacancies == 1;
		availableVacanciesLabel.text = string.Format(Localization.Localize("vacancies", confirm ? "There is {0} Vacancy" : "There are {0} Vacancies", confirm), clubInfo.vacancies);
		
		if (JoinLabel)
		{
			JoinLabel.text = Localization.Localize("join", "JOIN", false);
		}
		
		UpdateJoinButtonDisplay(clubInfo.vacancies);
	}

	public void ShowClubRanks(GameObject sender)
	{
		if(MonoSingleton<UIClub>.Instance == null)
			return;
		
		MonoSingleton<UIClub>.Instance.ShowClubsRanking();
	}

	private void UpdateJoinButtonDisplay(int vacancies)
	{
		// With no vacancies the collider is off, so the button cannot be tapped, and its
		// background turns grey.
		joinButton.collider.enabled = vacancies > 0;
		
		if(vacancies > 0) 
		{
			ButtonBG.color = new Color(0.102f, 0.345f, 0.725f, 1f);
			if (JoinLabel)
				JoinLabel.color = new Color(1f, 1f, 1f, 1f);
		} else {
			ButtonBG.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	private void OnClickJoinButton(GameObject joinButton)
	{
		if(clubInfo == null)
			return;
		
		// Opens the confirmation popup, which performs the actual join through UIClub.
		ConfirmJoinClub jc = ConnectionlessPopupManager.EnableWindow <ConfirmJoinClub>(128,true);
		jc.SetClubName(clubInfo.name);
	}
}
