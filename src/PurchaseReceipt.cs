/*
 * On enable, logs the concrete type name and the amount, then deactivates its GameObject.
 */
using UnityEngine;

public class PurchaseReceipt : MonoBehaviour
{
	public int 		amount;
	public UILabel 	amountLabel;
	
	void OnEnable() {
        Debug.LogError(this.GetType().ToString() + " - " + amount + " ");
        NGUITools.SetActive(this.gameObject, false);
	}
}
