/*
 * On enable, sets up the ticket purchase buttons for the current event. It derives a store alias
 * from the first configured purchase package, fetches the ticket packages for the event type and
 * that alias, and fills the buttons in list order. Buttons past the end of the list are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventsTicketStorePopup : MonoBehaviour
{
	//Purchase button template
	public PurchaseButton[] purchaseButtons;

	void OnEnable()
	{
		Initialize();
	}

	void Initialize()
	{
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.currentGameEvent == null)
		{
			return;
		}

		string tempStr = App.Configuration.storeConfig.purchasePackages[0];
		// The alias is everything before "_credits", so "abc_credits_10" gives "abc". If
		// "_credits" is absent, IndexOf returns -1 and Substring throws.
		string storeToPurchaseAlias = tempStr.Substring(0, tempStr.IndexOf("_credits"));
		
		List<Dictionary<string, object>> packageList = PackagesManager.GetTicketPackages(EventTicketPurchaseHandler.GetEventType(), storeToPurchaseAlias);

		for(int i=0; i<purchaseButtons.Length; ++i)
		{
			if(i < packageList.Count)
			{
				// A package whose id lacks the event type leaves its button in whatever state it
				// already had.
				if(packageList[i]["id"].ToString().Contains(EventTicketPurchaseHandler.GetEventType()))
				{
					NGUITools.SetActive(purchaseButtons[i].gameObject, true);

					// regular_price is used when present, otherwise sale_price. The package id is
					// then used as a format pattern filled with the store alias.
					string tempPrice = packageList[i].ContainsKey("regular_price") ? packageList[i]["regular_price"].ToString() : packageList[i]["sale_price"].ToString();
					purchaseButtons[i].SetupButton(tempPrice, packageList[i]["quantity"].ToString(), string.Format(packageList[i]["id"].ToString(), storeToPurchaseAlias)); 
				}
			}
			else
			{
				NGUITools.SetActive(purchaseButtons[i].gameObject, false);
			}
		}
	}
}
