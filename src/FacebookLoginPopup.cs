/*
 * When enabled, it shows half the credits of the first package nearest to price 0 with thousands
 * grouping, for example 1500 becomes "+750". Close deactivates the popup.
 */
using UnityEngine;

public class FacebookLoginPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel creditsAmountLabel;

    void OnEnable()
    {
        decimal halfPriceCredits = StoreController.GetNearestPackagesToPrice(Consumable.credits, 0, 1)[0].Credits / 2; 
        creditsAmountLabel.text = "+" + halfPriceCredits.ToString("##,##0");
    }

    void Connect()
    {
    }

    void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
