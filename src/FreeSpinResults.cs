/*
 * Results panel shown at the end of a free-spin set. It offers Continue to bank the set's payout
 * or, when the timed-sales feature is on, one respin per set. Continue restores any payout taken
 * for a respin and tells FreeSpinUI the result is finished. It then refreshes stats and the win
 * label, arms double-up and, when no game event is pending, reports the payout to the meter and
 * tournament. Respin either opens the respin sale window or, if that sale is already active,
 * deducts the payout and restarts the free spins; deductedForRespin pairs a deduction with its
 * restore and respinedThisSet allows one respin until Continue.
 */
using UnityEngine;

using Core;
using Core.UI.NGUI.NumericLabeling;

public class FreeSpinResults : MonoBehaviour
{
	public UILabel spinsResultsLabel;
	public UILabel amount;
	public UIButton continueButton;

	public ParticleSystem continueEffect;

	[SerializeField]
	private UIButton respinButton;
	/// <summary>
	/// Set by CleanupForRespin and cleared by OnContinueClick; while true, AbleToRespin returns
	/// false and Repaint hides the respin button.
	/// </summary>
	private bool respinedThisSet = false;

	/// <summary>
	/// True only between TryDeductForRespin and the next restore or cleanup, so the payout is
	/// deducted at most once and restored only if it was deducted.
	/// </summary>
	private bool deductedForRespin = false;

	public AudioClip particleSound;

	void Awake()
	{
		UIEventListener.Get(continueButton.gameObject).onClick += OnContinueClick;

		NGUITools.SetActive(respinButton.gameObject, DefaultHandler<TimedSalesHandler>.Instance.IsFeatureEnabled);

		// The respin click handler is attached only when the feature is on and the button
		// reference exists; otherwise the button stays hidden.
		if (!DefaultHandler<TimedSalesHandler>.Instance.IsFeatureEnabled)
		{
			NGUITools.SetActive(respinButton.gameObject, false);
			return;
		}

		if (respinButton)
		{
			UIEventListener.Get(respinButton.gameObject).onClick += OnRespinClick;
		}
	}

	void OnEnable()
	{
		// OnContinueClick disables the button to stop repeat clicks, so it is re-enabled each time
		// the panel is shown.
		continueButton.isEnabled = true;
		if (!DefaultHandler<TimedSalesHandler>.Instance.IsFeatureEnabled)
		{
			NGUITools.SetActive(respinButton.gameObject, false);
			return;
		}
		Repaint();
	}

	void ShowSalesWindow()
	{
		if (MonoSingleton<SaleWindowManager>.Instance != null)
		{
			MonoSingleton<SaleWindowManager>.Instance.SetSaleAndShow(SaleType.TimedSale4_Respin, true, 110, 0f, string.Empty);
		}
	}

	void Repaint()
	{
		if (AbleToRespin())
		{
			NGUITools.SetActive(respinButton.gameObject, true);
			// With the respin button visible, Continue moves right to x=120; without it Continue
			// is centred at x=0, both at y=36.
			continueButton.gameObject.transform.localPosition = new Vector3(120f, 36f, 0f);
		}
		else
		{
			NGUITools.SetActive(respinButton.gameObject, false);
			continueButton.gameObject.transform.localPosition = new Vector3(0f, 36f, 0f);
		}

		NGUITools.SetActive(continueButton.gameObject, true);
	}

	void OnContinueClick(GameObject sender)
	{
		// Runs first so a payout deducted for a respin is restored before totalFreespinPayout is
		// read below for the win label, double-up and meters.
		TryRestoreFreeSpin();

		if (MonoSingleton<FreeSpinUI>.Instance.playerCurrencyStatView)
		{
			MonoSingleton<FreeSpinUI>.Instance.playerCurrencyStatView.HoldDisplayValue(false);
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		respinedThisSet = false;

		if (null != MonoSingleton<WinValueDisplay>.Instance)
		{
			MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout, string.Empty, string.Empty);
		}

		Game.DubZilch.last_awarded_amount = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout;
		// Double-up is offered only when the set paid something; a zero payout disables it.
		MonoSingleton<GameControlUI>.Instance.ToggleDoubleUpButton(Game.DubZilch.last_awarded_amount > 0);


		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout > 0)
		{
			continueEffect.Play();
		}
		continueButton.isEnabled = false;

		// With a game event pending, only the animation notification is posted; the meter and
		// tournament updates run only when none is pending.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent != null)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "ActivateAnimation");
		}
		else
		{
			//If it's not switcharoo.
			if (SlotsApp.game != GlobalGameNames.GameNames.switcharoo)
			{
				//add winnings to queens meter
				QueensFavorManager.Instance.addWinnings(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout, true);
			}

			MonoSingleton<BYOCTournamentManager>.Instance.playRound(0, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout); //No bet for free spins.
		}

		MonoSingleton<SlotsSounds>.Instance.PlaySound(particleSound, "UI", false);
	}

	bool AbleToRespin()
	{
		if (!respinButton)
		{
			return false;
		}

        if (respinedThisSet)
		{
			return false;
		}

		return true;
	}

	void OnRespinClick(GameObject sender)
	{
		// Without an active respin sale, the respin purchase point is set and the sale window
		// opens; with one active, the respin goes ahead at once.
		if (!DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale4_Respin))
		{
			PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Respin_Freespin;
			ShowSalesWindow();
		}
		else
		{
			TryDeductForRespin();
			CleanupForRespin();
		}
	}

	void CleanupForRespin()
	{
		respinedThisSet = true;

		if (MonoSingleton<FreeSpinUI>.Instance.playerCurrencyStatView)
		{
			MonoSingleton<FreeSpinUI>.Instance.playerCurrencyStatView.HoldDisplayValue(false);
		}

		// Clearing the flag right after the deduction means a later TryRestoreFreeSpin will not
		// restore this payout.
		deductedForRespin = false;
		// Removes the set's payout from session earnings, matching the deduction made in
		// TryDeductForRespin.
		SlotsGameSessionEventTracker.CreditsEarnedDeduct(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.totalFreespinPayout);

		// @update the player's credit values and the tab player's
		PlayerScore.Instance.UpdateCreditsDisplays(true, 0f);

		DonationsManager.RetryFreeSpins();

		MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.RetryFreespins();
		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.RespunFreeSpins();

		MonoSingleton<ReelsManager>.Instance.ClearUIForRespin();
		// Hides this panel before FreeSpinUI shows the free-spin window for the new set.
		NGUITools.SetActive(this.gameObject, false);

		MonoSingleton<GameControlUI>.Instance.ToggleDoubleUpButton(false);

		MonoSingleton<FreeSpinUI>.Instance.ShowFreeSpinWindow();
	}

	public void OnPurchaseCompleted()
	{
	}

	public void OnPurchaseFailed()
	{
		// A failed purchase restores only while the respin sale is active.
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale4_Respin))
		{
			TryRestoreFreeSpin();
		}
	}

	void TryDeductForRespin()
	{
		if (!deductedForRespin)
		{
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.DeductFreeSpinPayout();
			deductedForRespin = true;
		}
	}

	void TryRestoreFreeSpin()
	{
		if (deductedForRespin)
		{
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.RestoreFreeSpinPayout();
		}

		// FinishedUIResult is called whether or not anything was restored.
		MonoSingleton<FreeSpinUI>.Instance.FinishedUIResult();

		deductedForRespin = false;
	}

}
