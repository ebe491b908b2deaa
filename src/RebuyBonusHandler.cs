/*
 * Tracks the rebuy bonus window, which runs 25 hours from the player's last purchase, and grants
 * extra credits on purchases made inside it. ProcessPurchase checks the window through
 * GetRebuyTimeRemaining, pays the bonus and flags the purchase, then reschedules the reminder
 * notification whether or not a bonus was paid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pririto.plugins;
using P31RestKit;

public class RebuyBonusHandler : DefaultHandler<RebuyBonusHandler>
{
	public const decimal REBUY_BONUS_MULT = 0.25M;
	
	private bool didNotification = false;
	private bool didTracking = false;

	[SerializeField]
	private double expireTimeNotificationHours = 23;

	//--------------------------------------
	//  PUBLIC METHODS
	//--------------------------------------
	public TimeSpan GetRebuyTimeRemaining()
	{
		TimeSpan timeLeft = DateTimeCheat.UtcNow - App.Player.last_purchase;
		if ( timeLeft < TimeSpan.Zero )
		{
			return TimeSpan.Zero;
		}
		// Example: 10 hours after the last purchase this gives 15 hours left; after 30 hours it
		// gives -5 hours, which callers treat as expired because they only test for more than
		// zero.
		return (TimeSpan.FromHours(25)) - timeLeft;
	}
	
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		if ( GetRebuyTimeRemaining() > TimeSpan.Zero && currentPurchase.Credits > 0 )
		{
			// The bonus covers VIP credits too: 1000 credits plus 200 VIP credits at 0.25 gives
			// 300, with midpoints rounded away from zero.
			decimal amountToReward = Math.Round((currentPurchase.Credits + currentPurchase.VipAddedCredits)* REBUY_BONUS_MULT, MidpointRounding.AwayFromZero);
			RewardPlayer(Consumable.credits, amountToReward);
			currentPurchase.AddInstruction(PurchaseCommands.Do_Rebuy_Bonus);
		}	
		ScheduleNotificationReminder();		
	}
	
	//--------------------------------------
	//  PRIVATE METHODS
	//--------------------------------------
	private void ScheduleNotificationReminder()
	{
		LocalNotificationsPlugin.KillNotification(NotificationType.REBUY_BONUS);
		DateTime utc = DateTime.UtcNow.AddHours(expireTimeNotificationHours);
		string message = Localization.Localize("NM_DAILY_18", string.Empty);
		Dictionary<string, object> datasetDictionary = new Dictionary<string, object>();
		datasetDictionary.Add("notification_type", "18");
		LocalNotificationsPlugin.PostNotification(NotificationType.REBUY_BONUS, utc, NotificationInterval.NO_INTERVAL, null, message, datasetDictionary);		
	}
}
