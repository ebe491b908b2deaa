/*
 * When enabled, the window picks two different random perks from SalesHandler.GameTimedSalesPerks,
 * shows one in each BonusPerkDisplay and tracks the chosen one in current. The select handlers
 * keep the two checkboxes opposite, and perk A is checked after each pick. Activating grants
 * current at its LTO price point, confirms with BonusPerk, refreshes any SecretGiftIndicator and
 * hides the window.
 */
using System;

using System.Linq;
using UnityEngine;

public class BonusPerkAwardWindow : MonoBehaviour
{
	private SaleType current;
	private SaleType perkASaleType, perkBSaleType;

	public BonusPerkDisplay perkA;
	public BonusPerkDisplay perkB;
	
	public BonusPerkAwardWindow()
	{}

	public void OnEnable()
	{
		RandomizePerks();
	}

	private void RandomizePerks()
	{
		var wrapper = SalesHandler.GameTimedSalesPerks.ToList();

		// With fewer than two perks it returns early, so the earlier perk types and selection stay
		// as they were.
		if (wrapper == null || wrapper.Count < 2) { return ; }

		// Count 3 and a roll of 9998 give index 9998 % 3 = 2.
		int Aindex = UnityEngine.Random.Range(0, 10000) % wrapper.Count;
		perkASaleType = (SaleType)wrapper[Aindex];

		perkA.Refresh(perkASaleType);
		wrapper.RemoveAt(Aindex); // Remove the first so we can't get a duplicate at the second random pick

		// This draws from the remaining perks, so Bindex can never point back at perk A.
		int Bindex = UnityEngine.Random.Range(0, 10000) % wrapper.Count;
		perkBSaleType = (SaleType)wrapper[Bindex];
		perkB.Refresh(perkBSaleType);
		
		// By default the first is selected
		SelectPerkA(true);
	}

	void OnClickActivateFreePerk()
	{
		var th = TimedSalesHandler.Instance;
		float price = TimedSalesHandler.Instance.GetPricePointForLTO(current);

		th.GrantSale(current, 0, price);

		BonusPerk.ConfirmGranted();

		SecretGiftIndicator secretGift = UnityEngine.Object.FindObjectOfType<SecretGiftIndicator>();
		if (secretGift != null)
		{
			secretGift.UpdateLevelCounter();
		}

		gameObject.SetActive(false);
	}

	void SelectPerkA(bool value)
	{
		current = value ? perkASaleType : perkBSaleType;

		perkB.SetCheckStatus(!value);
		perkA.SetCheckStatus(value);
	}

	void OnSelectA(bool value)
	{
		SelectPerkA(value);
	}

	void OnSelectB(bool value)
	{
		// Passing the inverse flag maps checking B to perkBSaleType, and unchecking B to perk A.
		SelectPerkA(!value);
	}
	
}
