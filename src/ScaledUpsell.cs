// The upsell of three credit packages around the player's usual price; buying one raises
// PurchaseClicked so the window that shows it can close.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScaledUpsell : MonoBehaviour
{
	public event EventHandler PurchaseClicked;

	public GameObject[] buyButtons = new GameObject[0];
	public UILabel[] amountLabels = new UILabel[0];
	public UILabel[] priceLabels = new UILabel[0];

	private List<PurchaseModel> packages = new List<PurchaseModel>();

	void OnEnable()
	{
		// The packages are fetched again on every enable, and the list may hold fewer entries than
		// there are buttons.
		packages = StoreController.GetDisplayPurchases(Consumable.credits, buyButtons.Length, PackagePreference.Undefined);
		for (int i = 0; i < buyButtons.Length; i++)
		{
			// With three buttons and two packages, the third button is hidden and gets no handler.
			bool shown = i < packages.Count;
			NGUITools.SetActive(buyButtons[i], shown);
			if (!shown)
			{
				continue;
			}
			if (i < amountLabels.Length && amountLabels[i] != null)
			{
				amountLabels[i].text = packages[i].Credits.ToString(Game.numberFormatInt);
			}
			if (i < priceLabels.Length && priceLabels[i] != null)
			{
				priceLabels[i].text = packages[i].LocalPrice;
			}
			// Each click handler needs its own copy of the index, because the handlers would
			// otherwise share the loop variable i.
			int index = i;
			UIEventListener.Get(buyButtons[i]).onClick = go => Buy(index);
		}
	}

	private void Buy(int index)
	{
		// A stale index is ignored, since a later enable may have fetched fewer packages.
		if (index >= packages.Count)
		{
			return;
		}
		PurchaseProxy.Purchase(new PurchaseModel { Id = packages[index].Id });
		if (PurchaseClicked != null)
		{
			PurchaseClicked(this, EventArgs.Empty);
		}
	}
}
