/*
 * Handles purchases of tickets for the current game event. It maps the active event's type to an
 * event key and a ticket consumable, then looks up that event's ticket packages. On a match it
 * credits the tickets and records the package's sale price on the purchase. CanHandlePurchase and
 * HandlePurchase build the package list the same way, from the first configured store package with
 * "_credits" cut off, so both agree on which ids belong here. With no current event, neither one
 * claims or handles anything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Com.Prime31;

public class EventTicketPurchaseHandler : SpecialPurchaseHandler
{
	public override string PackageId { get { return "_events_ticket1"; } }

	public const string CASINO_ROYALE = "casino_royale";
	public const string DOLLA_BILLZ = "dolla_billz";

	/// <summary>
	/// Only WinningsTarget and BigWins events map to a key; every other event type, including ones
	/// added later, falls through to an empty string.
	/// </summary>
	public static string GetEventType()
	{
		switch (MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent.type)
		{
			case GameEvent.Type.WinningsTarget:
				return CASINO_ROYALE;

			case GameEvent.Type.BigWins:
				return DOLLA_BILLZ;
		}
		return string.Empty;
	}

	public static Consumable GetEventConsumable()
	{
		if (GetEventType() == CASINO_ROYALE)
		{
			return Consumable.special_ticket_01;
		}
		else if (GetEventType() == DOLLA_BILLZ)
		{
			return Consumable.special_ticket_02;
		}
		// Any event without its own ticket falls back to the generic special consumable.
		return Consumable.special;
	}

	public override void HandlePurchase(ref PurchaseModel purchased)
	{
		int tickets = 0;

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null)
		{
			return;
		}

		//GetTicketPackages
		string storePackage_1 = App.Configuration.storeConfig.purchasePackages[0];  //get string "limited_time_deals_credits", before counter to software gets added
		// The first store package must contain "_credits"; otherwise IndexOf gives -1 and
		// Substring throws.
		string limited_time_deal_package = storePackage_1.Substring(0, storePackage_1.IndexOf("_credits"));  //removes _credits, ex limited_time_deals

		foreach (Dictionary<string, object> package in PackagesManager.GetTicketPackages(GetEventType(), limited_time_deal_package))
		{
			// Matching is by substring, not equality, and the loop does not stop, so the last
			// package whose id occurs in the purchase id sets both tickets and price.
			if (purchased.Id.Contains(package["id"].ToString()))
			{
				tickets = int.Parse(package["quantity"].ToString());
				// NumberStyles.Any lets the price carry currency symbols or thousands separators,
				// parsed by the current culture.
				purchased.SalePrice = float.Parse(package["sale_price"].ToString(), System.Globalization.NumberStyles.Any);
			}
		}

		if (tickets > 0)
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddTicket(tickets);

		Consumable ticket = GetEventConsumable();
		purchased.PurchaseType = ticket;
		// The synthetic amount is recorded for event-specific tickets even when no package matched
		// and tickets is 0.
		if (ticket != Consumable.special)
		{
			purchased.SyntheticAmountsList.Add(new ConsumableAmountPair(ticket, tickets, 1, ReceiptType.PURCHASE));
		}
	}

	public override void HandlePurchaseFailed()
	{
		// A failed ticket purchase stops the store window from reopening after receipts.
		StoreViewUI.ShowStoreWindowAfterReceipts = false;
	}

	public static void Purchase(string id)
	{
		PurchaseProxy.Purchase(new PurchaseModel()
		{
			Id = id,
		});
	}

	public override bool CanHandlePurchase(string id)
	{

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null)
		{
			return false;
		}

		//GetTicketPackages
		string storePackage_1 = App.Configuration.storeConfig.purchasePackages[0];  //get string "limited_time_deals_credits", before counter to software gets added
		string limited_time_deal_package = storePackage_1.Substring(0, storePackage_1.IndexOf("_credits"));  //removes _credits, ex limited_time_deals

		foreach (Dictionary<string, object> package in PackagesManager.GetTicketPackages(GetEventType(), limited_time_deal_package))
		{
			if (id.Contains(package["id"].ToString()))
				return true;
		}

		return false;
	}
}
