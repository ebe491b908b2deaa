/*
 * Starts multiplier wheel purchases and routes the results back to the wheel window. Purchase tags
 * the model with the wheel instruction and tracker point. ProcessPurchase ignores any purchase
 * without that instruction and otherwise forwards the sale price.
 */
using UnityEngine;

public class MultiplierWheelPurchaseHandler : DefaultHandler<MultiplierWheelPurchaseHandler>
{
    public void ProcessPurchase(ref PurchaseModel currentPurchase)
    {
        if (!currentPurchase.ContainsInstruction(PurchaseCommands.Process_Multiplier_Wheel))
        {
            return;
        }
        MultiplierWheelWindow.HandlePurchased(currentPurchase.SalePrice);
    }

    public void HandlePurchaseFailed()
    {
        MultiplierWheelWindow.HandlePurchaseFailed();
    }

    public void Purchase(string storePackageID)
    {
        var purchaseModel = new PurchaseModel
        {
            Id = storePackageID,
            TrackerPurchasePoint = TrackerPurchasePoints.Multiplier_Wheel
        };
        purchaseModel.AddInstruction(PurchaseCommands.Process_Multiplier_Wheel);

        PurchaseProxy.Purchase(purchaseModel);
    }
}
