/*
 * Fills a fixed set of store item buttons with the purchases StoreController offers for one
 * currency, preferring the last purchased package. For credits, when a free item should show, the
 * final offered purchase is swapped for the new-user free package. The last button always receives
 * the final purchase of the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreTabContents : MonoBehaviour
{
	public StoreItemButton[] buttons;

	private Consumable tabType;

	public void Setup(string consumeableString)
	{
		// Enum.Parse is case-sensitive and throws when the string names no Consumable member.
		Setup((Consumable)Enum.Parse(typeof(Consumable), consumeableString));
	}

	public void Setup(Consumable consumable)
	{
		tabType = consumable;
		List<PurchaseModel> displayPurchases = StoreController.GetDisplayPurchases(consumable, buttons.Length, PackagePreference.LAST_PURCHASE);
		if (consumable == Consumable.credits && StoreController.ShouldShowFreeItem)
		{
			displayPurchases.RemoveAt(displayPurchases.Count - 1);
			displayPurchases.Add(MonoSingleton<StoreController>.Instance.GetFreeNewUserPackage());
		}
		for (int i = 0; i < displayPurchases.Count; i++)
		{
			buttons[i].Setup(displayPurchases[i]);
		}
		if (displayPurchases.Count < buttons.Length)
		{
			for (int j = 0; j < buttons.Length; j++)
			{
				if (j >= displayPurchases.Count - 1 && j != buttons.Length - 1)
				{
					NGUITools.SetActive(buttons[j].gameObject, state: false);
				}
			}
		}
		buttons[buttons.Length - 1].Setup(displayPurchases[displayPurchases.Count - 1]);
	}

	public void Refresh()
	{
		Setup(tabType);
	}
}
