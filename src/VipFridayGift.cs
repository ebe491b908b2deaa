/*
 * Grants a weekly Friday credit gift to players whose total purchases exceed 90. Initialize runs
 * 2.5 seconds after Start through AsyncExecution, and OnDataReady is ignored while that wait is
 * pending. After that, OnDataReady, OnBonusCollected and OnEnable all retry collectVipFridayGift,
 * which opens VIPGiftPopup when the player qualifies and has not collected today. The popup's
 * collect path calls GrantVipFridayGift, which pays the credits and stamps the date that blocks
 * repeats. Initialize also schedules a weekly reminder notification.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pririto.plugins;

public class VipFridayGift : MonoSingleton<VipFridayGift> {
	private const decimal GIFT_MULTIPLIER = 0.5m;
	/// <summary>
	/// Static, so the reminder is scheduled at most once per process even if several instances
	/// initialize.
	/// </summary>
	private static bool isNotifictionScheduled = false;

	public static bool PlayerIsWhale { get { return App.Player.TotalPurchase > 90f; } }
	public static bool IsFriday { get { return DateTimeCheat.Today.DayOfWeek == DayOfWeek.Friday; } }
	/// <summary>
	/// True only Monday through Thursday. Friday, Saturday and Sunday each make one of the three
	/// tests fail.
	/// </summary>
	public static bool IsDayOfTheWeek 
	{
		get 
		{
			DayOfWeek dayOfTheWeek = DateTimeCheat.Today.DayOfWeek;
			bool isNotFriday = dayOfTheWeek != DayOfWeek.Friday;
			bool isNotSaturday = dayOfTheWeek != DayOfWeek.Saturday;
			bool isNotSunday = dayOfTheWeek != DayOfWeek.Sunday;
			return isNotFriday && isNotSaturday && isNotSunday;
		}
	}

	private bool isInitialized = false;
	private bool asyncing         = false;

	public void Awake() {
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBonusCollected");
	}

	void Start()
	{
		DoAsync();
	}

	private void DoAsync()
	{
		asyncing = true;
		AsyncExecution.Instance.Async(Initialize, 2.5f);
	}

	private void OnDataReady()
	{
		if (this.asyncing)
		{
			return;
		}

		if (!isInitialized)
		{
			Initialize();
		}
		else
		{
			collectVipFridayGift();
		}
	}

	private void OnBonusCollected()
	{
		collectVipFridayGift();
	}

	private decimal GiftCreditsAmount
	{
		get
		{
			return GIFT_MULTIPLIER * Game.base199CreditPackSize;
		}
	}

	private void Initialize()
	{
		asyncing = false;
		if (isInitialized)
		{
			return;
		}

		// do this ASAP
		collectVipFridayGift ();
		ScheduleNotificationRemider();

		isInitialized = true;
	}

	public void OnEnable()
	{
		if (isInitialized)
		{
			collectVipFridayGift();
		}
	}

	public bool ShowVipFridayButton
	{
		get
		{
			if (!PlayerIsWhale)
			{
				return false;
			}
			return IsDayOfTheWeek;
		}
	}

	// this same method is used for all VIP friday gift popups
	public void collectVipFridayGift()
	{
		if (!PlayerIsWhale || !IsFriday) // are we Friday?
		{
			return;
		}
			
		// Compares against the stored date of the last grant. Once GrantVipFridayGift stamps
		// today, the popup stops appearing until a later Friday.
		if (App.Player.Properties.last_vip_gift_collected >= DateTimeCheat.Today) // Has the player already collected today?
		{
			return;
		}
		if(SlotsApp.game == GlobalGameNames.GameNames.TopDollar) // Special case for top dollar
			return;

		ConnectionlessPopupManager.GetWindow<VIPGiftPopup>().SetData(GiftCreditsAmount);
		ConnectionlessPopupManager.EnableWindow<VIPGiftPopup>(114, true);
	}

	public void GrantVipFridayGift()
	{
		decimal fridayGiftCredits = GiftCreditsAmount;
		decimal vipAdditionalAmount = DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(fridayGiftCredits);
		App.Player.AddCredits(fridayGiftCredits + vipAdditionalAmount);
		App.Player.Properties.last_vip_gift_collected = DateTimeCheat.Today;
		App.Player.SaveState();
	}

	private void ScheduleNotificationRemider()
	{
		// Schedule notification to remind players about friday's gift
		if (!PlayerIsWhale || isNotifictionScheduled)
		{
			return;
		}
		LocalNotificationsPlugin.KillNotification(NotificationType.VIP_FRIDAY);

		// Starting from tomorrow means a Friday today schedules the following Friday. The reminder
		// fires at 9:00 local time that day and repeats weekly.
		DateTime nextFriday = GetNextWeekday(DateTimeCheat.Today.AddDays(1), DayOfWeek.Friday);
		DateTime notificationTime = new DateTime(nextFriday.Year, nextFriday.Month, nextFriday.Day, 9, 0, 0, DateTimeKind.Local);
		string announcement = Localization.Localize("NM_DAILY_4", string.Empty);
		Dictionary<string, object> extraData = new Dictionary<string, object>();
		extraData.Add("notification_type","4"); // required: view type NOTIFICAITON_VIEW_TYPE

		LocalNotificationsPlugin.PostNotification(NotificationType.VIP_FRIDAY, notificationTime, NotificationInterval.WEEKLY, null, announcement, extraData);
		isNotifictionScheduled = true;
	}

	public static DateTime GetNextWeekday(DateTime start, DayOfWeek day)
	{
		// Adding 7 before the modulo keeps the result between 0 and 6. From a Saturday (6) to
		// Friday (5): (5 − 6 + 7) % 7 = 6 days. A start already on the target day adds 0.
		int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;
		return start.AddDays(daysToAdd);
	}

	/// <summary>
	/// HELPER FUNCTION: Sets friday/whale flags to TRUE for QA testing purposes
	/// For NOT Google Play Build - Dev/Qa/Admin Only 
	/// </summary>
	public void QAHACK_CollectVipFridaGift()
	{
		// Shows the popup without the whale and Friday checks, and only on devices that
		// AllowedDevices.CompanyDevice accepts.
		if (!AllowedDevices.CompanyDevice())
		{
			return;
		}
		
		ConnectionlessPopupManager.GetWindow<VIPGiftPopup>().SetData(GiftCreditsAmount);
		ConnectionlessPopupManager.EnableWindow<VIPGiftPopup>(114, true);
	}
}
