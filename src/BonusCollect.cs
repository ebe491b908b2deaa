/*
 * Tracks the periodic bonus. The collect or timer state comes from comparing the time since the
 * player's last collection with Economy's interval. The bonus amount comes from Economy or, when
 * one is found, a MachineLeveling instance, and is doubled while the double-collect special is
 * active. Local notifications are rescheduled for when the next bonuses become due.
 */
using UnityEngine;
using pririto.storage;
using pririto.plugins;
using System.Collections.Generic;
using System;

public class BonusCollect {

	protected const string TIMER_STATE = "timer_state";
	protected const string COLLECT_STATE = "collect_state";
	
	// UI
	public GameObject CollectGroup;
	public GameObject TimeGroup;
	
	public CountdownTimerLabel countdownTimerLabel;
	
	[HideInInspector]
	public GameObject bonusSpinUI;

	public static string state = string.Empty;
	
	public GeneralCoinStack[] coinStacks;
	
	private int editorClicks = 0;
	
	public static int getBonus {
		get { return CalculateBonus(); }
	}

	public static bool CanCollect() {
		
		// gotta wait a day, don't you?	
		double delay = CalculateTime();
	
		// CalculateTime turns positive once the full interval has passed. With an 86400 s
		// interval, a collection 90000 s ago gives 3600, so collecting is allowed.
		if (delay > 0) {
			return true;
		}
		
		return false;
	}
	
	public static void HardReset() {
		App.Player.last_daily_credits = JsonDictionary.UnixTimeZero;
		ResetState();
	}
	
	#region Data.State stuff

	protected void OnDataReady() {
		SetUpState();
	}
		
	public static double CalculateTime() {
		DateTime lastCollect = App.Player.last_daily_credits;
		TimeSpan timeSpan = DateTimeCheat.UtcNow - lastCollect;
		return timeSpan.TotalSeconds - Economy.getPeriodicIntervalSeconds();
	}

	public static int CalculateBonus(bool isAmplitude = false) {
		
		// With isAmplitude set, a base bonus of zero or less returns 0 before the leveling check.
		if (isAmplitude && Economy.periodicCreditBonus <= 0) {
			return 0;
		}

		int bonus = Economy.periodicCreditBonus;
		
		MachineLeveling levelManager = InstantiatorManager.GetInstanceOfType ("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
		if (levelManager != null) {
			bonus = levelManager.getTotalBonus();	
		}
		
		int multiplier = 1;
		if (SpecialsManager.IsActive(SpecialsManager.double_bonus_collect)) {
			multiplier = 2;
		}

		// For example, a leveling total of 800 with the special active gives 1600, whatever the
		// base.
		return bonus * multiplier;
	}

	private static void onMachineLeveling(Component comp){}
	
	public static void ResetState() {
		// Backdating by 64 hours opens collection whenever the interval is under 64 hours.
		App.Player.last_daily_credits = DateTimeCheat.UtcNow.AddHours(-64);
		App.Player.SaveState();
		
		SetUpState();
	}
	
	public static void SetUpState() {
		
		if (CalculateTime() > 0) {
			state = COLLECT_STATE;
			
		} else {
			state = TIMER_STATE;
			
		}
	}
	
	public static void SchedulePushNotifications() {
		try {
			LocalNotificationsPlugin.KillNotification(NotificationType.BONUS_CREDITS);		
			
			int secondsToWait = Economy.getPeriodicIntervalSeconds();
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("notification_type", "1");

			// The earlier bonus notification is removed first, then two are posted: 5 seconds
			// after one interval and 5 seconds after two intervals from now.
			LocalNotificationsPlugin.PostNotification(NotificationType.BONUS_CREDITS, DateTime.UtcNow.AddSeconds(secondsToWait+5), null, data);
			LocalNotificationsPlugin.PostNotification(NotificationType.BONUS_CREDITS, DateTime.UtcNow.AddSeconds((secondsToWait*2)+5), null, data);
				
		} catch (Exception e) {
			Debug.LogError("BonusColletc.SchedulePushNotifications(): " + e.Message + ", " + e.StackTrace);
		}
	}
		
	#endregion
}
