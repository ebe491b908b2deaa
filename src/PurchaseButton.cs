/*
 * Shows a ticket package's price and amount. On click, it passes its stored purchase id to
 * `PurchaseProxy`.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour
{
	[SerializeField] UILabel ticketAmountLabel;
	[SerializeField] UILabel price;
	string purchaseID;
	PurchaseModel pModel;

	public void SetupButton(string _price, string _ticketAmount, string _purchaseID)
	{		
		price.text = _price;
		ticketAmountLabel.text = _ticketAmount;
		purchaseID = _purchaseID;
	}
	
	void PurchasePackage()
	{
		PurchaseProxy.Purchase(purchaseID);
	}
	
	void OnClick()
	{
		PurchasePackage();
	}
}
