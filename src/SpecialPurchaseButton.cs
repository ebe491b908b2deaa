/*
 * Starts a purchase of the configured package name when NGUI sends OnClick.
 */
using UnityEngine;

public class SpecialPurchaseButton : MonoBehaviour 
{
	[SerializeField]
	private string PackageName = "jewel_crush_no_ads";

	private void OnClick()
	{
		doPurchase ();
	}

	private void doPurchase()
	{
		PurchaseProxy.Purchase (PackageName);
	}
}
