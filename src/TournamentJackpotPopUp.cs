/*
 * Shows the tournament jackpot win streak after a tournament ends or on request. Callers set the
 * winnings and view mode with SetCurrTournamentDetails before enabling the window, because
 * OnEnable reads them to pick the tournament, its jackpot, the labels, the buttons and the trophy
 * slots. A streak of three with winnings offers Collect. A broken streak offers a second chance,
 * bought through a credit package; the completed-purchase notification for that package renews the
 * streak and redraws the popup. Closing resets a broken streak unless it was renewed, then asks
 * the jackpot bar to refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TournamentJackpotPopUp : MonoBehaviour
{
	/// <summary>
	/// This is the streak length at which the jackpot is complete. Below it, the amounts carry a
	/// "+" and the player sees info text instead of Collect.
	/// </summary>
	const int WIN_STREAK_JACKPOT = 3;

	[SerializeField] GameObject jackpotGroup;
	[SerializeField] GameObject completedShineGroup;
	[SerializeField] GameObject jackpotCloseButton;

	[SerializeField, Header("Info for Jackpot")] UILabel winningsLabel;
	[SerializeField] UILabel multiplierLabel;
	[SerializeField] UILabel tournamentJackpotLabel;

	[SerializeField, Header("Bottom UI for Jackpot")] GameObject infoTextGroup;
	[SerializeField] GameObject collectButton;
	[SerializeField] GameObject secondChanceButton;

	[Header("2nd Chance")]
	[SerializeField] GameObject secondChanceGroup;
	[SerializeField] UILabel lostPositionLabel;
	[SerializeField] Ordinal lostPositionOrdinal;
	[SerializeField] UILabel secondChanceInfoLabel;
	[SerializeField] UILabel creditsAmountLabel;
	[SerializeField] UILabel creditsPriceLabel;
	[SerializeField] GameObject secondChancePurchaseButton;
	[SerializeField] GameObject secondChanceCloseButton;

	BYOCTournament byocTournament;
	BYOCTourneyJackpot byocJackpot;
	PurchaseModel currentPackage;
	bool isPurchasing = false;

	int tournamentPos;
	decimal tournamentWinnings;
	/// <summary>
	/// True when the popup only shows progress. It makes SetupOverallUI take the same branch as
	/// having winnings, and it stops ClosePopup from resetting the streak.
	/// </summary>
	bool showFromUI = false;

	[Header("Tournament Jackpot")]
	[SerializeField] TournamentJackpotTrophyUI[] jackpotTrophyUI = new TournamentJackpotTrophyUI[3];

	void Awake()
	{
		UIEventListener.Get(collectButton).onClick += Collect;
		UIEventListener.Get(secondChancePurchaseButton).onClick += SecondChancePurchaseSale;
		UIEventListener.Get(secondChanceButton).onClick += SecondChance;
		UIEventListener.Get(secondChanceCloseButton).onClick += SecondChanceClose;
		UIEventListener.Get(jackpotCloseButton).onClick += ClosePopup;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}

	void OnEnable()
	{
		SetupUI();
	}

	void SetupUI()
	{
		if (UIBYOCTournamentHandler.Instance == null)
		{
			return;
		}

		byocTournament = UIBYOCTournamentHandler.Instance.lastFinishedTournament;
		if (byocTournament == null) // this is needed since when we claim tournament rewards from arcade, the last finished tournament is null
		{
			byocTournament = BYOCTournamentManager.Instance.getTournamentForMachine(LevelManager.currentLevelName);
		}

		if (byocTournament == null)
		{
			ClosePopup();
			return;
		}

		byocJackpot = BYOCTourneyJackpot.get(byocTournament.name);
		// A jackpot with no streak has nothing to show, so the popup closes at once.
		if (byocJackpot.winStreak <= 0)
		{
			ClosePopup();
			return;
		}

		NGUITools.SetActive(jackpotGroup, true);
		NGUITools.SetActive(secondChanceGroup, false);

		SetupInfoUI();
		SetupOverallUI();
	}

	// info on top of popup
	void SetupInfoUI()
	{
		// With a prize pool of 1000, a multiplier of 2 and a streak of 2, this shows "1,000+" and
		// the jackpot label shows "2,000+". At a streak of 3 the "+" is dropped.
		winningsLabel.text = string.Format("{0}{1}", byocJackpot.prizePool.ToString("#,##0"), byocJackpot.winStreak >= WIN_STREAK_JACKPOT ? string.Empty : "+");
		multiplierLabel.text = string.Format("{0}X", byocJackpot.prizeMult);
		tournamentJackpotLabel.text = string.Format("{0}{1}", (byocJackpot.prizePool * byocJackpot.prizeMult).ToString("#,##0"), byocJackpot.winStreak >= WIN_STREAK_JACKPOT ? string.Empty : "+");
	}

	void SetupOverallUI()
	{
		NGUITools.SetActive(completedShineGroup, false);

		// When winning or viewing, trophies below the streak are ticked and the rest are blank.
		// Otherwise the streak was broken, and slot winStreak shows the lost place crossed out, so
		// prevPositions needs at least winStreak + 1 entries.
		if (tournamentWinnings > 0 || showFromUI)
		{
			if (byocJackpot.winStreak >= WIN_STREAK_JACKPOT)
			{
				NGUITools.SetActive(collectButton, true);
				NGUITools.SetActive(infoTextGroup, false);
				NGUITools.SetActive(jackpotCloseButton, false);
				NGUITools.SetActive(completedShineGroup, true);
			}
			else
			{
				NGUITools.SetActive(collectButton, false);
				NGUITools.SetActive(infoTextGroup, true);
				NGUITools.SetActive(jackpotCloseButton, true);
			}

			NGUITools.SetActive(secondChanceButton, false);

			// ui for trophies
			for (int i = 0; i < jackpotTrophyUI.Length; i++)
			{
				if (i < byocJackpot.winStreak)
				{
					jackpotTrophyUI[i].SetAchievedUI(byocJackpot.prevPositions[i], true);
				}
				else
				{
					jackpotTrophyUI[i].SetBlankUI();
				}
			}
		}
		else if (byocJackpot.winStreak > 0)
		{
			NGUITools.SetActive(collectButton, false);
			NGUITools.SetActive(infoTextGroup, false);
			NGUITools.SetActive(secondChanceButton, true);
			NGUITools.SetActive(jackpotCloseButton, true);

			// ui for trophies
			for (int i = 0; i < jackpotTrophyUI.Length; i++)
			{
				if (i < byocJackpot.winStreak)
				{
					jackpotTrophyUI[i].SetAchievedUI(byocJackpot.prevPositions[i], true);
				}
				else if (i == byocJackpot.winStreak)
				{
					jackpotTrophyUI[i].SetAchievedUI(byocJackpot.prevPositions[i], false);
				}
				else
				{
					jackpotTrophyUI[i].SetBlankUI();
				}
			}

			GetSecondChancePurchasePackage();
		}
	}

	void SetupSecondChanceUI()
	{
		// This reuses the crossed position from SetupOverallUI as the place where the player lost.
		lostPositionLabel.text = byocJackpot.prevPositions[byocJackpot.winStreak].ToString();
		lostPositionOrdinal.SetOrdinalString(byocJackpot.prevPositions[byocJackpot.winStreak]);
		secondChanceInfoLabel.text = string.Format(Localization.Localize("tournamentjackpot_purchase", "Make a ${0} purchase and get a\n2nd Chance at your Tournament Jackpot."), currentPackage.SalePrice.ToString("##,##.##"));
		// The displayed credits add the VIP handler's extra amount for this package on top of its
		// base credits.
		creditsAmountLabel.text = (currentPackage.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(currentPackage.Credits, true)).ToString("##,##0");
		creditsPriceLabel.text = string.Format("{0} ${1}", Localization.Localize("for_lower"), currentPackage.SalePrice.ToString("##,##.##"));
	}

	void GetSecondChancePurchasePackage()
	{
		// Takes the single package nearest the player's last purchase price; an empty result
		// throws at index 0.
		List<PurchaseModel> cheapestPackage = StoreController.GetNearestPackagesToPrice(Consumable.credits, App.Player.LastPurchasePrice, 1);
		currentPackage = cheapestPackage[0];
		currentPackage.SaleType = SaleType.TourneyJackpot_2nd_Chance;
	}

	void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel purchase = null;

		if (n != null && n.data.Contains("purchase"))
		{
			purchase = (PurchaseModel)n.data["purchase"];
		}

		// Only update the streak when the current purchase features the currrent package
		if (isPurchasing && purchase != null && purchase.Id == currentPackage.Id)
		{
			// Renewing the streak and switching to view mode makes SetupUI take the progress
			// branch and keeps ClosePopup from resetting the jackpot.
			BYOCTourneyJackpot.updateStreakTime(byocTournament.name, byocTournament.timeEnd);

			showFromUI = true;
			SetupUI();
			SecondChanceClose(null);
		}
	}

	/// <summary>
	/// Must run before the window is enabled, since OnEnable reads these values;
	/// TournamentJackpotUI calls it with justShowProgress true and zero winnings.
	/// </summary>
	public void SetCurrTournamentDetails(bool justShowProgress, decimal winnings = default(decimal), int pos = 0)
	{
		showFromUI = justShowProgress;
		tournamentWinnings = winnings;
		tournamentPos = pos;
	}

	void Collect(GameObject sender)
	{
		byocJackpot.collect();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

		// Play sound once finished collecting winnings
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.wins.collectWinSound);

		ClosePopup();
	}

	void SecondChancePurchaseSale(GameObject sender)
	{
		isPurchasing = true;
		
		PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Tournament_Jackpot_2nd_Chance;
		PurchaseProxy.Purchase(currentPackage);
	}

	void SecondChance(GameObject sender)
	{
		SetupSecondChanceUI();
		NGUITools.SetActive(jackpotGroup, false);
		NGUITools.SetActive(secondChanceGroup, true);
	}

	void SecondChanceClose(GameObject sender)
	{
		NGUITools.SetActive(jackpotGroup, true);
		NGUITools.SetActive(secondChanceGroup, false);
	}

	void ClosePopup(GameObject sender = null)
	{
		// A broken streak with no winnings, not renewed and not just viewed, is forfeited on
		// close. After Collect the condition is false, because Collect is offered only with
		// winnings or in view mode.
		if (tournamentWinnings <= 0 && !showFromUI && byocJackpot != null && byocJackpot.winStreak > 0 && byocTournament != null)
		{
			BYOCTourneyJackpot.reset(byocTournament.name);
		}

		// TournamentJackpotUI observes this notification to redraw the in-game jackpot bar.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnRefreshTournamentJackpotUI");
		showFromUI = false;
		NGUITools.SetActive(gameObject, false);
	}
}
