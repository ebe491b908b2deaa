/*
 * Runs a timed slot challenge. Outside a challenge, payouts add up toward a random trigger amount,
 * and once that is reached a prompt offers the challenge, with a goal and reward based on the
 * player's balance and largest purchase. Play starts a countdown, and FeatureUpdate advances it on
 * the frame skipper's logic tick. The countdown is held while overlays are open or a free spin or
 * respin is queued. OnSpinEnded adds each payout to the total, then ends the game as won when the
 * goal is met, or as lost if time has run out. The isRunning, isPaused and gameOver flags are
 * shared by all these paths.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Wellezo.Core.Util;

public class FastFortuneChallenge : MonoSingleton<FastFortuneChallenge>
{
	[Header("Timer")]
	[SerializeField]
	private int durationInSeconds = 60;
	/// <summary>
	/// Moment the countdown hits zero; SetTimer sets it, and Resume pushes it later by the time
	/// spent paused.
	/// </summary>
	private DateTime endDate;
	/// <summary>
	/// Start of the current pause, which Resume uses to measure how long the clock was held.
	/// </summary>
	private DateTime pauseDate;
	private TimeSpan finalTimeSpan;

	[Header("Calculation Multipliers")]
	[SerializeField]
	private Vector2 triggerMultRange = new Vector2(1f, 3f);
	[SerializeField]
	private Vector2 purchaseMultRange = new Vector2(5f, 12f);
	[SerializeField]
	private Vector2 balanceMultRange = new Vector2(8f, 14f);

	[Header("Misc")]
	[SerializeField]
	private FrameSkipper frameSkipper;

	private bool isRunning = false;
	private bool isPaused = false;
	private bool gameOver = false;
	/// <summary>
	/// Set once the prompt has been shown, so CheckShowFastFortune does not show it again.
	/// </summary>
	private bool ranOnce = false;
	private decimal winGoal;
	private decimal winReward;
	/// <summary>
	/// Non-big-win payouts collected while no challenge runs; compared with triggerAmount to decide
	/// when to prompt.
	/// </summary>
	private decimal accumulatedTrigger;
	private decimal triggerAmount;
	/// <summary>
	/// Payouts in the current challenge: Play resets this to zero but Continue keeps it, so bought
	/// extra time keeps progress.
	/// </summary>
	private decimal currentTotalWins;

	#region Properties
	public decimal WinGoal
	{
		get { return winGoal; }
	}

	public decimal WinReward
	{
		get { return winReward; }
	}

	public float ProgressPercent
	{
		// Not clamped: 1.2M won against a 1M goal gives 1.2.
		get { return (float)(currentTotalWins/winGoal); }
	}

	public bool isGameOver
	{
		get {return gameOver;}
	}

	public float DurationInSeconds
	{
		get {return durationInSeconds;}
	}
	#endregion

	#region Unity Callbacks

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
	}

	private void Start()
	{
		Init();
	}
	#endregion



	#region Public
	public void OnDebugFastFortuneChallenge()
	{
		if (!FeatureLocker.FeatureExists("FAST FORTUNE CHALLENGE")
				|| !FeatureLocker.IsFeatureUnlocked("FAST FORTUNE CHALLENGE", (int)FeatureLocker.ValidationAction.SUPERUSER)) return;
		// While a challenge runs, ranOnce ends up false so the automatic prompt can appear later;
		// otherwise the prompt opens now and ranOnce blocks a second automatic one.
		ranOnce = false;
		if (!isRunning)
		{
			ranOnce = true;
			ConnectionlessPopupManager.EnableWindow<FastFortuneChallengePrompt>();
		}
	}

	private void FeatureUpdate()
	{
		if (!isRunning) return;

		// Holds the clock while an overlay is shown or the next spin is a free spin or respin, and
		// releases it only once none of these remain.
		if (!isPaused)
		{
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetOverlayCount() > 0 ||
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN ||
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.RESPIN)
			{
				Pause();
			}
		}
		else
		{
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.GetOverlayCount() <= 0 &&
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN &&
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN)
			{
				Resume();
			}
		}

		if (!isPaused && !gameOver)
		{
			finalTimeSpan = endDate - DateTime.UtcNow;
			// Only the Minutes and Seconds parts are shown, so durations of an hour or more wrap
			// the minutes.
			MonoSingleton<FastFortuneChallengeManager>.Instance.SetTimerLabel(String.Format("{0}:{1}", finalTimeSpan.Minutes.ToString("00"), finalTimeSpan.Seconds.ToString("00")));

			if (finalTimeSpan.TotalSeconds <= 0)
			{
				MonoSingleton<FastFortuneChallengeManager>.Instance.SetTimerLabel("00:00");
				gameOver = true;

				// If a spin is still in progress, OnSpinEnded finishes the game instead, and that
				// spin's payout can still reach the goal.
				if (!MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.SPINNING))
				{
					OnTimerEnded();
				}
			}
		}
	}

	private void OnSpinEnded(Notification n)
	{
		if (!FeatureLocker.FeatureExists("FAST FORTUNE CHALLENGE")
				|| !FeatureLocker.IsFeatureUnlocked("FAST FORTUNE CHALLENGE", (int)FeatureLocker.ValidationAction.SUPERUSER)) return;
		// Big-win payouts are left out of the trigger sum, but while running every payout counts
		// toward the goal.
		if (!MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.bigWin)
		{
			IncrementCredits(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout);
		}
		if (isRunning)
		{
			currentTotalWins += MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout;

			MonoSingleton<FastFortuneChallengeManager>.Instance.SetSlider(ProgressPercent);

			// The result is decided only when no free spin or respin is queued, so a bonus
			// sequence finishes adding to the total first.
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.FREESPIN &&
				MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.RESPIN)
			{
				if (currentTotalWins >= winGoal)
				{
					OnGoalReached();
				}
				else if (gameOver)
				{
					OnTimerEnded();
				}
			}
		}
	}
	#endregion


	private void Init()
	{
		frameSkipper.updateLogic += FeatureUpdate;

		gameOver = false;
		// winGoal must be set before CalculateWinReward, which reads it.
		winGoal = MonoSingleton<FastFortuneChallenge>.Instance.CalculateWinGoal();
		winReward = CalculateWinReward();
		triggerAmount = MonoSingleton<FastFortuneChallenge>.Instance.CalculateTriggerAmount();
	}

	#region Game Control
	public void Play()
	{
		// gameOver stays true after a finished challenge; only Init, SetTimer or Continue clear
		// it.
		if (!isRunning && !gameOver)
		{
			currentTotalWins = 0;
			MonoSingleton<FastFortuneChallengeManager>.Instance.SetSlider(0f);
			SetTimer(durationInSeconds);

			isRunning = true;

			TrackingStart();
		}
	}

	public void Continue()
	{
		MonoSingleton<FastFortuneChallengeManager>.Instance.ToggleHUD(true);

		gameOver = false;
		isRunning = true;
	}

	public void Pause()
	{
		if (isPaused) return;

		isPaused = true;
		pauseDate = DateTime.UtcNow;
	}

	public void Resume()
	{
		if (!isPaused) return;

		// Example: with 30 s left and a 10 s pause, endDate moves 10 s later, so 30 s are still
		// left on resume.
		endDate = endDate.AddSeconds(DateTime.UtcNow.Subtract(pauseDate).TotalSeconds);
		isPaused = false;
	}

	public void SetTimer(int seconds)
	{
		gameOver = false;
		endDate = DateTime.UtcNow.AddSeconds(seconds);
		pauseDate = DateTime.UtcNow;
	}

	private void OnGoalReached()
	{
		isRunning = false;
		gameOver = true;

		TrackingEnd(true);

		MonoSingleton<FastFortuneChallengeManager>.Instance.ShowWinSuccess();
	}

	private void OnTimerEnded()
	{
		isRunning = false;
		gameOver = true;

		TrackingEnd(false);

		MonoSingleton<FastFortuneChallengeManager>.Instance.ShowOutOfTime();
	}
	#endregion

	public void IncrementCredits(decimal amount)
	{
		// Trigger credits only accumulate between challenges.
		if (isRunning) return;

		accumulatedTrigger += amount;
		CheckShowFastFortune();
	}

	private void CheckShowFastFortune()
	{
		// Prompts only after a normal spin whose next spin is normal or none, and only while
		// ranOnce is false.
		if (!ranOnce && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.NORMAL &&
				(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NORMAL || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NONE) &&
				!isRunning && 
				accumulatedTrigger >= triggerAmount)
		{
			ranOnce = true;
			// Recomputed here so goal and reward reflect the balance at prompt time, not at
			// startup.
			winGoal = MonoSingleton<FastFortuneChallenge>.Instance.CalculateWinGoal();
			winReward = CalculateWinReward();
			ConnectionlessPopupManager.EnableWindow<FastFortuneChallengePrompt>();
		}
	}

	public decimal CalculateTriggerAmount()
	{
		decimal randomMult = Convert.ToDecimal(UnityEngine.Random.Range(triggerMultRange.x, triggerMultRange.y));
		decimal playerBalance = App.Player.credits;
		// Rounds to whole millions: a 2.0 multiplier on a 3,400,000 balance gives 6.8, rounded to
		// 7,000,000. Decimal Math.Round uses banker's rounding, so 2.5 becomes 2.
		decimal adjustedMult = Math.Round(randomMult * playerBalance / 1000000) * 1000000;

		// Half the base credit pack is the floor for small or zero balances.
		return Math.Max(adjustedMult, (Game.base199CreditPackSize * 0.5m));
	}

	public decimal CalculateWinGoal()
	{
		//Determine candidates
		decimal purchaseMaxAmount = Game.base199CreditPackSize;
		// If the largest purchased package is found, its credits times a random multiplier
		// (default 5–12), rounded to millions, replace the base pack candidate.
		if (PackagesManager.GetPackageById(App.Player.MaxItemPurchased) != null)
		{
			decimal purchaseMaxRandomMult = Convert.ToDecimal(UnityEngine.Random.Range(purchaseMultRange.x, purchaseMultRange.y));
			decimal purchaseMaxAmountAdjusted = PackagesManager.GetTotalAmountByPackage(PackagesManager.GetPackageById(App.Player.MaxItemPurchased), "credits");
			decimal purchaseMultAndPurchaseMax = Math.Round(purchaseMaxRandomMult * purchaseMaxAmountAdjusted / 1000000) * 1000000;
			purchaseMaxAmount = purchaseMultAndPurchaseMax;
		}

		decimal balanceMultRandom = Convert.ToDecimal(UnityEngine.Random.Range(balanceMultRange.x, balanceMultRange.y));
		decimal playerBalance = App.Player.credits;
		decimal balanceMultAndBalance = Math.Round(balanceMultRandom * playerBalance / 1000000) * 1000000;

		//Choose the max
		return Math.Max(Math.Max(purchaseMaxAmount, balanceMultAndBalance), Game.base199CreditPackSize);
	}

	public decimal CalculateWinReward()
	{
		// 25%–40% of the goal: for example, 0.3 of a 45M goal gives 13.5M.
		decimal rewardMult = Convert.ToDecimal(UnityEngine.Random.Range(0.25f, 0.4f));
		return winGoal * rewardMult;
	}

	#region Analytics
	private void TrackingStart()
	{
		App.Tracker.track(Events.FAST_FORTUNE_START);
	}

	private void TrackingEnd(bool win)
	{
		Dictionary<string, object> trackingProps = new Dictionary<string, object>();
		trackingProps.Add("win", win);
		// The reward is reported only on success.
		trackingProps.Add("Credits Won", win ? winReward : 0);
		trackingProps.Add("Win Goal", winGoal);
		App.Tracker.track(Events.FAST_FORTUNE_END, trackingProps);
	}
	#endregion
}
