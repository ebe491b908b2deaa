/*
 * Builds a fixed number of radio buttons for one currency tab and buys the selected one. Awake
 * creates the buttons under the grid once. Setup fills them with purchases sorted by descending
 * sale price, removes surplus buttons and picks a default selection. The buttons report back
 * through Selected, which tracks the index BuyClicked uses. A buy flag lets callers ask afterwards
 * whether a purchase came from this tab and whether it was the default pack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreTabContentsRadio : MonoBehaviour
{
	public GameObject buyButton;

	public GameObject RadioButtonPrefab;

	public UIGrid RadioButtonGrid;

	public Consumable TabType;

	public int numButtonsToMake = 6;

	private StoreTabContentsRadioButton defaultSelectedButton;

	/// <summary>
	/// Stays -1 until the first Selected call; BuyClicked indexes with it, so a button must be
	/// selected before buying.
	/// </summary>
	private int selectedIndex = -1;

	protected List<StoreTabContentsRadioButton> radioButtons = new List<StoreTabContentsRadioButton>();

	private bool buyClickedHereLast;

	private void Awake()
	{
		for (int i = 0; i < numButtonsToMake; i++)
		{
			GameObject buttonObject = NGUITools.AddChild(RadioButtonGrid.gameObject, RadioButtonPrefab);
			StoreTabContentsRadioButton component = buttonObject.GetComponent<StoreTabContentsRadioButton>();
			radioButtons.Add(component);
		}
		RadioButtonGrid.Reposition(false);
		UIEventListener.Get(buyButton).onClick += BuyClicked;
	}

	public void Selected(StoreTabContentsRadioButton button)
	{
		int previousSelectedIndex = selectedIndex;
		for (int i = 0; i < radioButtons.Count; i++)
		{
			if (button == radioButtons[i])
			{
				selectedIndex = i;
				break;
			}
		}
		// The first selection, coming from -1, is not sent to VipPreviewer; only later changes to
		// a different button are.
		if (previousSelectedIndex != selectedIndex && previousSelectedIndex != -1)
		{
			VipPreviewer.NewPackSelected(button.Package);
		}
	}

	public void BuyClicked(GameObject sender = null)
	{
		buyClickedHereLast = true;
		PurchaseProxy.Purchase(new PurchaseModel
		{
			Id = radioButtons[selectedIndex].packageId,
			DefaultPackage = (radioButtons[selectedIndex].IsDefault ? 1 : 0)
		});
	}

	public void Setup(Consumable consumable)
	{
		TabType = consumable;
		buyClickedHereLast = false;
		List<PurchaseModel> displayPurchases = StoreController.GetDisplayPurchases(consumable, numButtonsToMake, PackagePreference.LAST_PURCHASE);
		// Highest sale price comes first, so the best-value flag on button 0 marks the most
		// expensive pack.
		displayPurchases.Sort((PurchaseModel x, PurchaseModel y) => (x.SalePrice > y.SalePrice) ? (-1) : 1);
		radioButtons[0].IsBestValue = true;
		for (int i = 0; i < displayPurchases.Count; i++)
		{
			radioButtons[i].Setup(displayPurchases[i], this);
		}
		// Surplus buttons are deactivated and also removed from the list, so later calls see the
		// shorter list.
		while (displayPurchases.Count < radioButtons.Count)
		{
			int num = radioButtons.Count - 1;
			NGUITools.SetActive(radioButtons[num].gameObject, state: false);
			radioButtons.RemoveAt(num);
		}
		EstablishDefaultSelection();
	}

	private void EstablishDefaultSelection()
	{
		for (int i = 0; i < radioButtons.Count; i++)
		{
			radioButtons[i].SelectedAsDefault(false);
		}
		// New players, or those whose last purchase cost less than the most-popular pack, default
		// to that pack. Otherwise the cheapest pack priced at or above the last purchase wins,
		// since the list runs dearest first; e.g. packs 20, 10, 5 and a last price of 8 choose 10.
		if (App.Player.TotalPurchase <= 0f || App.Player.LastPurchasePrice < App.Configuration.storeConfig.MostPopularPackPrice)
		{
			defaultSelectedButton = radioButtons.FirstOrDefault((StoreTabContentsRadioButton r) => r.IsMostPopular);
		}
		else if (radioButtons.Exists((StoreTabContentsRadioButton r) => r.Package.SalePrice >= App.Player.LastPurchasePrice))
		{
			defaultSelectedButton = radioButtons.LastOrDefault((StoreTabContentsRadioButton r) => r.Package.SalePrice >= App.Player.LastPurchasePrice);
		}
		else
		{
			defaultSelectedButton = radioButtons.FirstOrDefault((StoreTabContentsRadioButton r) => r.IsMostPopular);
		}
		defaultSelectedButton.SelectedAsDefault(isSelected: true);
	}

	public void Refresh()
	{
		Setup(TabType);
	}

	public bool DidUserPurchaseFromHere()
	{
		return buyClickedHereLast;
	}

	public bool DidUserPurchaseDefault(string sku)
	{
		if (!buyClickedHereLast)
		{
			return false;
		}
		// Counts as a default purchase only if the sku belongs to this tab's currency and matches
		// a button flagged as default.
		Consumable consumable = PurchasesHandler.DeterminePackageType(sku);
		if (consumable != TabType)
		{
			return false;
		}
		string text = sku;
		for (int i = 0; i < radioButtons.Count; i++)
		{
			if (radioButtons[i].IsDefault && radioButtons[i].packageId == text)
			{
				return true;
			}
		}
		return false;
	}

	public void TagAsMultiplierUnlock(int index)
	{
		// Marks the pack at index as the multiplier wheel and selects it as default;
		// ClearSpecialMode clears the flag on every button.
		radioButtons[index].IsMultiplierWheel = true;
		radioButtons[index].SelectedAsDefault(true);
		radioButtons[index].UpdateDisplay(0);
	}

	public void ClearSpecialMode()
	{
		foreach (StoreTabContentsRadioButton radioButton in radioButtons)
		{
			radioButton.IsMultiplierWheel = false;
			radioButton.UpdateDisplay(0);
		}
	}
}
