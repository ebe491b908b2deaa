/*
 * A tab for one present. It shows its number, swaps the number for a tick once locked, and
 * switches a highlight background on or off.
 */
using UnityEngine;

public class PresentTab : PurchaseTab
{
	[SerializeField] private GameObject bgSpriteHighlight;

	public void SetupTab(int index, bool tabLocked, bool tabHighlight)
	{
		numLabel.text = index.ToString();
		LockPurchasedTab(tabLocked);
		HighlightTab(tabHighlight);
	}

	public override void LockPurchasedTab(bool val)
	{
		tickObj.SetActive(val);
		numLabel.gameObject.SetActive(!val);
	}

	public void HighlightTab(bool val)
	{
		bgSpriteHighlight.SetActive(val);
	}
}
