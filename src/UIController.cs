/*
 * Opens the store's credits purchase window. The overload that takes a flag can first set the
 * store context to OUT_OF_CREDITS.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public void ShowCreditsStore()
    {
        StoreController.GetInstance().ShowBuyWindow(Consumable.credits, "none", true);
    }

    public void ShowCreditsStore(bool notEnoughCredits = false)
    {
        if (notEnoughCredits)
        {
            MonoSingleton<StoreClosedContextHandler>.Instance.Context = StoreOpenedContext.OUT_OF_CREDITS;
        }
        StoreController.GetInstance().ShowBuyWindow(Consumable.credits, "none", true);
    }
}
