/*
 * Shows the player's finishing place and tournament winnings, with buttons to collect or to spin
 * the multiplier wheel. SetUpUI runs on every enable and rereads everything from
 * UIBYOCTournamentHandler, so reopening after the wheel shows the multiplied payout. Increase
 * hands off to the handler's wheel and closes. Collect shows the jackpot popup with the current
 * payout, then has the handler credit it and clear the tournament.
 */
using System;
using UnityEngine;

public class TournamentResultsPopUp : MonoBehaviour
{
	public UILabel amountLabel;

	public UILabel placeLabel;

	public Ordinal ordinal;

	public GameObject winGroup;

	public UILabel perkLabel;

	public BYOCTournament byocTournament;

	private decimal payout;

	private decimal fixPayout;

	private decimal currentMultiplier = new decimal(10, 0, 0, false, 1);

	public GameObject btnIncrease;

	public Transform btnCollect;

	private float originalCollectButtonX;

	private bool firstTime = true;

	[SerializeField]
	private GameObject emergencyEscapeButton;

	private void OnEnable()
	{
		this.SetUpUI();
	}

	private void SetUpUI()
	{
		// The collect button's designed x is cached on the first enable only, because later
		// enables may already have moved it to the centre.
		if (this.firstTime)
		{
			this.originalCollectButtonX = this.btnCollect.transform.localPosition.x;
			this.firstTime = false;
		}
		// Below the wheel's minimum level the increase button is hidden and collect is centred at
		// x = 0. Otherwise collect goes back to its cached x.
		if (App.Player.level < MultiplierWheelManager.minLevelValue)
		{
			this.btnCollect.transform.localPosition = new Vector3(0f, this.btnCollect.transform.localPosition.y, this.btnCollect.transform.localPosition.z);
			this.btnIncrease.SetActive(false);
		}
		else
		{
			this.btnCollect.transform.localPosition = new Vector3(this.originalCollectButtonX, this.btnCollect.transform.localPosition.y, this.btnCollect.transform.localPosition.z);
			this.btnIncrease.SetActive(true);
		}
		if (MonoSingleton<UIBYOCTournamentHandler>.Instance == null)
		{
			return;
		}
		this.byocTournament = MonoSingleton<UIBYOCTournamentHandler>.Instance.lastFinishedTournament;
		if (this.byocTournament == null)
		{
			UnityEngine.Debug.LogError("[TournamentResultsPopup (BYOCTournament)] - A tournament just completed while the player is in the game scene, but the lastFinishedTournament reference is null.");
			this.CloseWindow();
			return;
		}
		int playerPlace = this.byocTournament.getPlayerPlace();
		this.placeLabel.text = playerPlace.ToString();
		this.ordinal.SetOrdinalString(playerPlace);
		// This already includes the wheel multiplier and the 2x sale, so it is the amount
		// clearAndCollect will credit.
		this.payout = MonoSingleton<UIBYOCTournamentHandler>.Instance.TotalLastFinishedTournamentPayment;
		this.amountLabel.text = this.payout.ToString("#,##0");
		// With no winnings the win group is hidden and only the escape button is shown.
		NGUITools.SetActive(this.winGroup, this.payout > new decimal(0));
		NGUITools.SetActive(this.emergencyEscapeButton, this.payout <= new decimal(0));
		// Mirrors the factor used in the handler's payment: 2 when the 2x winnings sale is active,
		// times the wheel multiplier.
		decimal winningsMultiplier = new decimal(1);
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning))
		{
			winningsMultiplier = new decimal(2);
		}
		winningsMultiplier *= MonoSingleton<UIBYOCTournamentHandler>.Instance.TotalMultiplier;
		// The factor is truncated to three decimals before formatting, since new
		// decimal(10000,0,0,false,1) is 1000, e.g. 2 × 1.23456 = 2.46912 shows as "2.469". The
		// label appears only when the factor is above 1.
		this.perkLabel.text = string.Format(Localization.Localize("include_x_tournament_wins", "Includes {0}X Tournament Winnings", false), (Math.Truncate(winningsMultiplier * new decimal(10000, 0, 0, false, 1)) / new decimal(10000, 0, 0, false, 1)).ToString("##,##0.###"));
		NGUITools.SetActive(this.perkLabel.gameObject, winningsMultiplier > new decimal(10, 0, 0, false, 1));
	}

	private void Increase()
	{
		MonoSingleton<UIBYOCTournamentHandler>.Instance.ShowMultiplierWheel();
		this.CloseWindow();
	}

	public void SetAmount(decimal amount)
	{
		this.fixPayout = amount;
	}

	public void AddMultiplier(decimal amount)
	{
		this.currentMultiplier *= amount;
	}

	private void Collect()
	{
		// The jackpot popup gets the payout read at enable time, before clearAndCollect resets the
		// wheel multiplier.
		ConnectionlessPopupManager.GetWindow<TournamentJackpotPopUp>().SetCurrTournamentDetails(false, this.payout, this.byocTournament.getPlayerPlace());
		ConnectionlessPopupManager.EnableWindow<TournamentJackpotPopUp>(128, true);
		if (MonoSingleton<UIBYOCTournamentHandler>.Instance == null)
		{
			return;
		}
		MonoSingleton<UIBYOCTournamentHandler>.Instance.clearAndCollect();
		this.currentMultiplier = new decimal(10, 0, 0, false, 1);
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.collectWinSound, "UI", false);
		this.CloseWindow();
	}

	/// <summary>
	/// Collects and closes without showing the jackpot popup.
	/// </summary>
	private void Continue()
	{
		if (MonoSingleton<UIBYOCTournamentHandler>.Instance == null)
		{
			return;
		}
		MonoSingleton<UIBYOCTournamentHandler>.Instance.clearAndCollect();
		this.CloseWindow();
	}

	private void CloseWindow()
	{
		NGUITools.SetActive(base.gameObject, false);
	}
}
