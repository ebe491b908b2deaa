/*
 * When enabled, it shows half the credits of the first package nearest to price 0, for example
 * 3000 becomes "+1,500".
 */
using UnityEngine;

public class FacebookLoginReceiptPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel creditsAmountLabel;

    void OnEnable()
    {
        decimal halfPriceCredits = StoreController.GetNearestPackagesToPrice(Consumable.credits, 0, 1)[0].Credits / 2; 
        creditsAmountLabel.text = "+" + halfPriceCredits.ToString("##,##0");
    }

    void Collect()
    {
    }
}
