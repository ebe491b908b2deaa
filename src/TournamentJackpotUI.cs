/*
 * Keeps the in-game tournament jackpot bar in step with the current tournament's jackpot,
 * redrawing on enable and on the OnRefreshTournamentJackpotUI notification, which the popup posts
 * on close. The bar shows the multiplied prize and ticked trophies only while a streak exists and
 * is not lost. The other jackpot displays are shown only while the bar is hidden.
 */
using UnityEngine;

public class TournamentJackpotUI : MonoBehaviour
{
	[SerializeField] GameObject uiGroup;
	[SerializeField] UILabel tournamentJackpotLabel;
	[SerializeField] GameObject tournamentJackpotButton;
	BYOCTournament byocTournament;
	BYOCTourneyJackpot byocJackpot;
	UIJackpot[] jackpots;

	[SerializeField] TournamentJackpotTrophyUI[] jackpotTrophyUI = new TournamentJackpotTrophyUI[3];

	void Awake()
	{
		UIEventListener.Get(tournamentJackpotButton).onClick += OpenTournJackpotPopup;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnRefreshTournamentJackpotUI");
		// Only jackpot displays that exist when this component wakes are collected for hiding.
		jackpots = FindObjectsOfType<UIJackpot>();
	}

	void OnEnable()
	{
		OnRefreshTournamentJackpotUI();
	}

	void OnRefreshTournamentJackpotUI()
	{
		if (UIBYOCTournamentHandler.Instance == null)
		{
			return;
		}

		byocTournament = UIBYOCTournamentHandler.Instance.currentTornament;

		// no active tournaments currently, so get out
		if (byocTournament == null)
		{
			NGUITools.SetActive(uiGroup, false);
			RefreshJackpotUI();
			return;
		}

		byocJackpot = BYOCTourneyJackpot.get(byocTournament.name);

		// no jackpot placed, get out
		if (byocJackpot == null)
		{
			NGUITools.SetActive(uiGroup, false);
			RefreshJackpotUI();
			return;
		}

		SetupUI();
	}

	void SetupUI()
	{
		if (byocJackpot.winStreak > 0)
		{
			if (byocJackpot.jackpotLost)
			{
				NGUITools.SetActive(uiGroup, false);
			}
			else
			{
				tournamentJackpotLabel.text = (byocJackpot.prizePool * byocJackpot.prizeMult).ToString("#,##0");
				SetupTicksUI();
				NGUITools.SetActive(uiGroup, true);
			}
		}
		else
		{
			NGUITools.SetActive(uiGroup, false);
		}

		RefreshJackpotUI();
	}

	void SetupTicksUI()
	{
		for (int i = 0; i < jackpotTrophyUI.Length; i++)
		{
			if (i < byocJackpot.winStreak)
			{
				// The bar shows no places, so each ticked slot gets position 0.
				jackpotTrophyUI[i].SetAchievedUI(0, true);
			}
			else
			{
				jackpotTrophyUI[i].SetBlankUI();
			}
		}
	}

	// for other jackpot UI they're all default on hide(false) so
	// attempt to hide it when uiGroup(tournament jackpot) is visible
	void RefreshJackpotUI()
	{
		foreach (UIJackpot jackpot in jackpots)
		{
			jackpot.Show(!uiGroup.activeSelf, 0);
		}
	}

	void OpenTournJackpotPopup(GameObject sender)
	{
		// Opening in view mode lets the popup show progress without resetting the streak on close.
		ConnectionlessPopupManager.GetWindow<TournamentJackpotPopUp>().SetCurrTournamentDetails(true, 0);
		ConnectionlessPopupManager.EnableWindow<TournamentJackpotPopUp>(128, true);
	}
}
