/*
 * Tracks the tournament tied to the current slot machine and decides which results screen to open
 * when it ends. RefreshTournament and StartNewTournament set the current tournament and the HUD.
 * When called, checkTournamentStatus moves an expired tournament into _lastFinishedTournament with
 * status finished. It then opens TournamentResultsPopUp when there is a payment, or
 * TournamentResultSale otherwise, waiting for free spins to end if needed. The multiplier wheel
 * feeds totalWedgeMultiplier, which scales both payment properties. clearAndCollect credits the
 * payment, resets the multiplier and clears the finished tournament. The hidden status, set by
 * LeaveTournament, blocks refreshing until OnEnable resets it.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIBYOCTournamentHandler : MonoSingleton<UIBYOCTournamentHandler>
{
	/// <summary>
	/// disable means no tournament for this machine, hidden means the player left it, enabled means
	/// running and shown, and finished means ended and waiting for collection.
	/// </summary>
	public enum TournamentStatus
	{
		disable,
		hidden,
		enabled,
		finished
	}

	private GlobalTournamentStatsUI tournamentHUD;

	public GlobalTournamentLobby tournamentLobby;

	private bool hasShownHUD;

	private BYOCTournament _currentTournament;

	private BYOCTournament _lastFinishedTournament;

	private bool isFreeSpinning;

	private bool wantedToShowResultsDuringFreeSpin;

	/// <summary>
	/// Product of all wheel results since the last collect; 1 means no wheel spin yet.
	/// </summary>
	private decimal totalWedgeMultiplier = new decimal(1);

	public decimal TotalMultiplier
	{
		get
		{
			decimal result = new decimal(1);
			result *= this.totalWedgeMultiplier;
			return result;
		}
	}

	public BYOCTournament currentTornament
	{
		get
		{
			return this._currentTournament;
		}
	}

	public BYOCTournament lastFinishedTournament
	{
		get
		{
			return this._lastFinishedTournament;
		}
	}

	public UIBYOCTournamentHandler.TournamentStatus status
	{
		get;
		set;
	}

	public bool backToMenuOnLeaving
	{
		get;
		set;
	}

	/// <summary>
	/// Reads the backing field directly, so it can be checked without going through Instance.
	/// </summary>
	public static bool Exists
	{
		get
		{
			return MonoSingleton<UIBYOCTournamentHandler>._Instance != null;
		}
	}

	private void Start()
	{
		// Registers this object as the singleton only when none is set yet.
		if (!UIBYOCTournamentHandler.Exists)
		{
			MonoSingleton<UIBYOCTournamentHandler>._Instance = this;
		}
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsStart");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsEnd");
		// The HUD may come back at once or later through onUIExists. Either way RefreshTournament
		// runs once it is known.
		this.tournamentHUD = (GlobalTournamentStatsUI)InstantiatorManager.GetInstanceOfType("GlobalTournamentStatsUI", false, new Action<UnityEngine.Component>(this.onUIExists));
		if (this.tournamentHUD != null)
		{
			this.RefreshTournament();
		}
	}

	public void OnEnable()
	{
		// Resetting to disable clears a hidden status left by LeaveTournament, so this refresh and
		// later ones run again.
		if (this.status == UIBYOCTournamentHandler.TournamentStatus.hidden)
		{
			this.status = UIBYOCTournamentHandler.TournamentStatus.disable;
		}
		if (this.tournamentHUD != null)
		{
			this.RefreshTournament();
		}
	}

	private void onUIExists(UnityEngine.Component comp)
	{
		this.tournamentHUD = (GlobalTournamentStatsUI)comp;
		this.RefreshTournament();
	}

	private void OnFreeSpinsStart(Notification notification)
	{
		this.isFreeSpinning = true;
	}

	private void OnFreeSpinsEnd(Notification notification)
	{
		this.isFreeSpinning = false;
		// Opens the results screen that checkTournamentStatus deferred, using the same rule: the
		// results popup when the payment is above zero, the sale screen otherwise.
		if (this.wantedToShowResultsDuringFreeSpin)
		{
			NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<TournamentJackpotPopUp>().gameObject, false);
			if (this.TotalLastFinishedTournamentPayment > new decimal(0))
			{
				ConnectionlessPopupManager.EnableWindow<TournamentResultsPopUp>(128, true);
			}
			else
			{
				ConnectionlessPopupManager.EnableWindow<TournamentResultSale>(128, true);
			}
			this.wantedToShowResultsDuringFreeSpin = false;
		}
	}

	private void RefreshTournament()
	{
		if (this.status == UIBYOCTournamentHandler.TournamentStatus.hidden)
		{
			return;
		}
		// The field is assigned before the check below, so even on an early return it holds the
		// machine's tournament.
		this._currentTournament = this.getMachineTournament();
		// When the machine still reports the tournament that just finished, status and HUD stay as
		// they are, so a finished tournament is not shown as running again.
		if (this._currentTournament == this._lastFinishedTournament)
		{
			return;
		}
		if (this._currentTournament == null)
		{
			this.status = UIBYOCTournamentHandler.TournamentStatus.disable;
			NGUITools.SetActive(this.tournamentHUD.gameObject, false);
		}
		else
		{
			this.status = UIBYOCTournamentHandler.TournamentStatus.enabled;
			this.tournamentHUD.RefreshUITournament();
			NGUITools.SetActive(this.tournamentHUD.gameObject, true);
		}
	}

	/// <summary>
	/// As a side effect, the returned tournament is marked as played on this machine and not
	/// abandoned.
	/// </summary>
	private BYOCTournament getMachineTournament()
	{
		if (MonoSingleton<BYOCTournamentManager>.Instance == null)
		{
			return null;
		}
		BYOCTournament tournamentForMachine = MonoSingleton<BYOCTournamentManager>.Instance.getTournamentForMachine(Game.levelName);
		if (tournamentForMachine == null)
		{
			return null;
		}
		tournamentForMachine.lastMachinePlayed = Game.levelName;
		tournamentForMachine.abandoned = false;
		return tournamentForMachine;
	}

	/// <summary>
	/// Ignored while hidden. A null tournament disables and hides the HUD.
	/// </summary>
	public void StartNewTournament(BYOCTournament newTourney)
	{
		if (this.status == UIBYOCTournamentHandler.TournamentStatus.hidden)
		{
			return;
		}
		this._currentTournament = newTourney;
		if (this._currentTournament == null)
		{
			this.status = UIBYOCTournamentHandler.TournamentStatus.disable;
			NGUITools.SetActive(this.tournamentHUD.gameObject, false);
		}
		else
		{
			this._currentTournament.lastMachinePlayed = Game.levelName;
			this._currentTournament.abandoned = false;
			this.status = UIBYOCTournamentHandler.TournamentStatus.enabled;
			this.tournamentHUD.RefreshUITournament();
			NGUITools.SetActive(this.tournamentHUD.gameObject, true);
		}
	}

	/// <summary>
	/// Acts only while enabled with a current tournament. Once its seconds left reach zero it runs
	/// once, because status then becomes finished.
	/// </summary>
	public void checkTournamentStatus()
	{
		if (this.status == UIBYOCTournamentHandler.TournamentStatus.finished)
		{
			return;
		}
		if (this.status != UIBYOCTournamentHandler.TournamentStatus.enabled)
		{
			return;
		}
		if (this._currentTournament == null)
		{
			return;
		}
		if (this._currentTournament.getSecondsLeft() <= 0.0)
		{
			this.status = UIBYOCTournamentHandler.TournamentStatus.finished;
			this._lastFinishedTournament = this._currentTournament;
			// The tournament sale flags are reset here, and TournamentResultSale sets them again
			// if it is shown.
			DefaultHandler<TimedSalesHandler>.Instance.isTournamentSaleActived = false;
			DefaultHandler<TimedSalesHandler>.Instance.tournamentPricePoint = 0f;
			// During free spins the screen is only flagged, and OnFreeSpinsEnd opens it later.
			if (this.isFreeSpinning)
			{
				this.wantedToShowResultsDuringFreeSpin = true;
				return;
			}
			NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<TournamentJackpotPopUp>().gameObject, false);
			if (this.TotalLastFinishedTournamentPayment > new decimal(0))
			{
				ConnectionlessPopupManager.EnableWindow<TournamentResultsPopUp>(128, true);
			}
			else
			{
				ConnectionlessPopupManager.EnableWindow<TournamentResultSale>(128, true);
			}
		}
	}

	/// <summary>
	/// Does nothing unless a finished tournament is waiting. The payment is read before
	/// totalWedgeMultiplier is reset, so it includes the wheel multiplier. An exception while
	/// crediting is logged and the tournament is still cleared.
	/// </summary>
	public void clearAndCollect()
	{
		if (this.status != UIBYOCTournamentHandler.TournamentStatus.finished)
		{
			return;
		}
		if (this._lastFinishedTournament == null)
		{
			return;
		}
		if (this.TotalLastFinishedTournamentPayment > new decimal(0))
		{
			try
			{
				App.Player.AddCredits(this.TotalLastFinishedTournamentPayment);
				NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
				ChallengeManager.Contribute(ClubChallengeType.TOURNAMENT_WINNINGS, this.TotalLastFinishedTournamentPayment, true);
			}
			catch (Exception)
			{
				D.LogClientError("UIBYOCTournamentHandler.clearAndCollect() :: Catastrophic failure when collecting tournament payment!", "default", null, new object[0]);
			}
		}
		this.totalWedgeMultiplier = new decimal(1);
		if (MonoSingleton<BYOCTournamentManager>.Instance != null)
		{
			MonoSingleton<BYOCTournamentManager>.Instance.clearFinishedTourney(this._lastFinishedTournament);
		}
		else
		{
			D.LogClientError("UIBYOCTournamentHandler.clearAndCollect() :: BYOCTournamentManager was null when trying to clearFinishedTourney!", "default", null, new object[0]);
		}
		this.RefreshTournament();
	}

	/// <summary>
	/// The hidden status keeps RefreshTournament and StartNewTournament from reviving the HUD.
	/// backToMenuOnLeaving, set by confirmBeforeBackToMenu, also sends the player out of the game
	/// scene.
	/// </summary>
	public void LeaveTournament()
	{
		this._currentTournament.abandoned = true;
		this.status = UIBYOCTournamentHandler.TournamentStatus.hidden;
		base.StartCoroutine(this.tournamentHUD.CollapseMenu(true));
		if (this.backToMenuOnLeaving)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "LeaveGameScene");
		}
	}

	public void GTS_ShowTournamentResult(Hashtable data)
	{
		// Removes the same delegate set that ShowMultiplierWheel bound, then hides the jackpot
		// popup and reopens the results popup, whose SetUpUI rereads the now multiplied payout.
		MultiplierWheelManager.UnbindToFeature(new Func<string>(this.GetLocalizedFeatureNameForMW), new Func<string>(this.GetLocalizedFeatureWinForMW), new Func<decimal>(this.GetInitialAmountForMW), new Action<Hashtable>(this.GTS_ShowTournamentResult), new Action<Hashtable>(this.SetTournamentMultiplier), null);
		NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<TournamentJackpotPopUp>().gameObject, false);
		ConnectionlessPopupManager.EnableWindow<TournamentResultsPopUp>(128, true);
	}

	/// <summary>
	/// Multiplies in the wheel's latest value. Starting from 1 this is a plain assignment, so spins
	/// of 2 then 3 give 6.
	/// </summary>
	private void SetTournamentMultiplier(Hashtable data)
	{
		decimal lastMultiplierValue = MultiplierWheelManager.LastMultiplierValue;
		if (this.totalWedgeMultiplier == new decimal(1))
		{
			this.totalWedgeMultiplier = lastMultiplierValue;
		}
		else
		{
			this.totalWedgeMultiplier *= lastMultiplierValue;
		}
	}

	public string GetLocalizedFeatureNameForMW()
	{
		return Localization.instance.Get("total_winnings", "Total Winnings", false);
	}

	public string GetLocalizedFeatureWinForMW()
	{
		return Localization.instance.Get("multiplierTournamentWinType", "TOURNAMENT WIN!", false);
	}

	public decimal GetInitialAmountForMW()
	{
		return this.TotalLastFinishedTournamentPayment;
	}

	/// <summary>
	/// Binds the name, win text, starting amount and the two result callbacks to the wheel, then
	/// shows it.
	/// </summary>
	public void ShowMultiplierWheel()
	{
		MultiplierWheelManager.BindToFeature(new Func<string>(this.GetLocalizedFeatureNameForMW), new Func<string>(this.GetLocalizedFeatureWinForMW), new Func<decimal>(this.GetInitialAmountForMW), new Action<Hashtable>(this.GTS_ShowTournamentResult), new Action<Hashtable>(this.SetTournamentMultiplier), null);
		MultiplierWheelManager.ShowMultiplierWheel.Invoke();
	}

	public decimal TotalCurrentTournamentPayment
	{
		get
		{
			if (this._currentTournament == null)
			{
				return new decimal(0);
			}
			decimal value = new decimal(1);
			if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning))
			{
				value = new decimal(2);
			}
			// Player payout × wheel multiplier × 2 during the 2x winnings sale, otherwise × 1,
			// e.g. 5,000 × 3 × 2 = 30,000.
			return this._currentTournament.getPlayerPayout() * this.TotalMultiplier * value;
		}
	}

	public decimal TotalLastFinishedTournamentPayment
	{
		get
		{
			if (this._lastFinishedTournament == null)
			{
				return new decimal(0);
			}
			decimal value = new decimal(1);
			if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning))
			{
				value = new decimal(2);
			}
			return this._lastFinishedTournament.getPlayerPayout() * this.TotalMultiplier * value;
		}
	}

	/// <summary>
	/// Returns true when it opened the leave popup, which happens only for an enabled tournament
	/// with a payment above zero. In that case it also sets backToMenuOnLeaving so that
	/// LeaveTournament continues to the menu.
	/// </summary>
	public static bool confirmBeforeBackToMenu()
	{
		if (!(MonoSingleton<UIBYOCTournamentHandler>._Instance != null))
		{
			return false;
		}
		if (MonoSingleton<UIBYOCTournamentHandler>.Instance.currentTornament != null && MonoSingleton<UIBYOCTournamentHandler>.Instance.status == UIBYOCTournamentHandler.TournamentStatus.enabled && MonoSingleton<UIBYOCTournamentHandler>.Instance.TotalCurrentTournamentPayment > new decimal(0))
		{
			ConnectionlessPopupManager.EnableWindow<TournamentLeavePopUp>(128, true);
			MonoSingleton<UIBYOCTournamentHandler>.Instance.backToMenuOnLeaving = true;
			return true;
		}
		return false;
	}
}
