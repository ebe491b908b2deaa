/*
 * Shows a per-second countdown to the next availability of the bonus selected by timeToLookUp. The
 * remaining seconds are computed from a stored time plus a timeout. They are recomputed on enable
 * and on the OnDataReady and OnBonusCollected notifications, then handed to
 * SetTimeAndStartInvoking, which restarts a repeating UpdateTimer. UpdateTimer decrements its own
 * copy each tick instead of rereading the clock, and shows textWhenZero once the copy reaches
 * zero.
 */
using UnityEngine;
using System;

public class DynamicCountdownLabel : MonoBehaviour {
	
	enum BindToDateTime {
		BONUS_COLLECT,
		MORE_GAMES_BONUS_COLLECT,
		BONUS_WHEEL,
		DAILY_TREASURE
	};
	
	[SerializeField]
	private UILabel timerLabel;
	[SerializeField]
	private bool convertToTimeSpan = true;
	[SerializeField]
	private BindToDateTime timeToLookUp = BindToDateTime.MORE_GAMES_BONUS_COLLECT;
	[SerializeField]
	private string timePrefix = "READY IN:\n";
	[SerializeField]
	private string textWhenZero = "00:00:00";
	[SerializeField]
	private bool textIsLocalizationKey = true;
	
	private double time;
	private bool isUpdating;

	private void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBonusCollected");
	}

	private void OnDataReady() {
		if ( gameObject.activeInHierarchy ) {
			SetTimeAndStartInvoking(GetTimeRemainingInSeconds());
		}
	}
	
	private void OnEnable() {
		SetTimeAndStartInvoking(GetTimeRemainingInSeconds());
	}
	
	private void OnBonusCollected() {
		SetTimeAndStartInvoking(GetTimeRemainingInSeconds());
	}
	
	private double GetTimeRemainingInSeconds() {
		
		DateTime refDateTime;
		double timeout = 0;
		
		switch ( timeToLookUp ) {
			
			case BindToDateTime.BONUS_COLLECT:
				refDateTime = App.Player.last_daily_credits;
				timeout = Economy.getPeriodicIntervalSeconds();
				break;
			
			case BindToDateTime.MORE_GAMES_BONUS_COLLECT:
				refDateTime = App.Player.Properties.last_more_games_bonus;
				timeout = 86400;
				break;
				
			case BindToDateTime.BONUS_WHEEL:
				// The bonus wheel supplies its own remaining span, so this case skips the timeout
				// arithmetic below.
				return BonusWheelManager.GetTimeUntilNextBonusWheelSpin().TotalSeconds;
				
			case BindToDateTime.DAILY_TREASURE:
				// The timeout stays 0 here, so the result is 0 - 172800 = -172800 and the label
				// shows the zero text on the first tick.
				refDateTime = DateTimeCheat.UtcNow.AddSeconds(-172800);
				break;
			
			default:
				refDateTime = DateTimeCheat.UtcNow.AddSeconds(-172800);
				break;
			
		}
		
		// Example: for MORE_GAMES_BONUS_COLLECT with the last bonus 3600 s ago, this gives 86400 -
		// 3600 = 82800 s remaining.
		var lbcTimeRemaining = timeout - (DateTimeCheat.UtcNow - refDateTime).TotalSeconds;
		
		return lbcTimeRemaining;
		
	}
	
	public void SetTimeAndStartInvoking(double st) {
		time = st;	
	
		// Cancelling first keeps exactly one repeating UpdateTimer running when this is called
		// again.
		if ( isUpdating || IsInvoking("UpdateTimer") ){
			CancelInvoke("UpdateTimer");
		}
		
		if ( gameObject.activeSelf )
			InvokeRepeating("UpdateTimer", 0, 1.0f);
	}

	private void UpdateTimer() {
		
		// Once the time reaches zero, the repeat stops and the label is left on the zero text.
		if ( time <= 0 && gameObject.activeSelf ) {
			isUpdating = false;
			CancelInvoke("UpdateTimer");
			
			if ( textIsLocalizationKey && !string.IsNullOrEmpty(textWhenZero.Trim()) ) {
				timerLabel.text = Localization.Localize(textWhenZero);
			}
			else {
				timerLabel.text = textWhenZero;
			}
		}
		else {
			isUpdating = true;
			// The decrement comes before formatting, so the first tick, which fires at once,
			// already shows one second less than computed.
			time--;
		
			if ( convertToTimeSpan ) {
				
				var ts = System.TimeSpan.FromSeconds(time);
				
				if (string.IsNullOrEmpty(timePrefix.Trim())) {
					// Example: 3725 seconds is formatted as 1:02:05.
					timerLabel.text = ts.Hours.ToString("0") + ":" + ts.Minutes.ToString("00") + ":" +
						ts.Seconds.ToString("00");
				}
				else {
					timerLabel.text = Localization.Localize(timePrefix) + ts.Hours.ToString("0") + ":" + ts.Minutes.ToString("00") + ":" +
						ts.Seconds.ToString("00");
				}
				
			}
			else {
				timerLabel.text = time.ToString();
			}
		}

	}
	
	private void OnDestroy() {
		CancelInvoke("UpdateTimer");
	}
}
