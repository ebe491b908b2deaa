/*
 * Sells power-spin multiplier packs. It recognises purchase ids from a fixed table of three packs.
 * On a purchase it posts an OnPowerupPurchaseSucceeded notification whose "multiplier" entry
 * carries the pack's multiplier for listeners to apply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using Com.Prime31;

public class PowerSpinPurchaseHandler : SpecialPurchaseHandler
{
	public override string PackageId
	{
		get { return "BLAH BLAH BLAH"; }
	}

	/// <summary>
	/// Lookups use ContainsValue, so an id matches a pack if it equals any of that pack's values.
	/// For example, "slots_powerspin7" yields multiplier 4.
	/// </summary>
	private static List<Dictionary<string, object>> SpecialPurchases = new List<Dictionary<string, object>>()
	{
		new Dictionary<string, object>() 
		{ 
			{"id", "slots_powerspin6"},
			{"price", "3.99"},
			{"multiplier", 3}
		},
		new Dictionary<string, object>() 
		{ 
			{"id", "slots_powerspin7"},
			{"price", "4.99"},
			{"multiplier", 4}
		},
		new Dictionary<string, object>() 
		{ 
			{"id", "slots_powerspin8"},
			{"price", "5.99"},
			{"multiplier", 5}
		}
	};

	public override void HandlePurchase(ref PurchaseModel purchased)
	{
		if (string.IsNullOrEmpty(purchased.Id))
		{
			Debug.LogError("WHOOPS. Purchase id is null!");
			return;
		}

			
		// An id not found in the table still posts the notification, with multiplier 0.
		int multiplier = 0;
		foreach (var loots in SpecialPurchases)
		{
			if (loots.ContainsValue(purchased.Id))
			{
				if (loots.ContainsKey("multiplier"))
					multiplier = (int)loots["multiplier"];
			}
		}

		Hashtable notifInfo = new Hashtable();
		notifInfo.Add("multiplier", multiplier);

		NotificationCenter.DefaultCenter.PostNotification(this, "OnPowerupPurchaseSucceeded", notifInfo);
	}

	public static void SpecialPurchase(string id)
	{
		PurchaseProxy.Purchase(id);
	}

	public override bool CanHandlePurchase(string id)
	{
		foreach (var loots in SpecialPurchases)
		{
			if (loots.ContainsValue(id))
			{
				return true;
			}
		}
		return false;
	}
}
