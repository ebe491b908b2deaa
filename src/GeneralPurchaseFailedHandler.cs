/*
 * A purchase handler that claims no purchase id, has no package id and does nothing on purchase or
 * failure.
 */
using UnityEngine;


public class GeneralPurchaseFailedHandler : SpecialPurchaseHandler {

    [SerializeField]
    GameObject _purchaseFailedWindow;

    public override string PackageId { get { return null; } }

    public override void HandlePurchase(ref PurchaseModel purchased) {
    }

    public override void HandlePurchaseFailed() {
    }

    public override bool CanHandlePurchase(string id) {
        return false;
    }
}
