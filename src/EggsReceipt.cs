/*
 * Adds nothing to PurchaseReceipt; its enable log shows this subclass's name.
 */
using UnityEngine;

public class EggsReceipt : PurchaseReceipt {
	
}
