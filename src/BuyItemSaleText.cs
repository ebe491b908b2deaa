/*
 * Relays the price and sale-price load messages it receives to the components on its parent via
 * SendMessage.
 */
using UnityEngine;

public class BuyItemSaleText : MonoBehaviour {
    void OnPriceLoaded() {
        transform.parent.SendMessage("OnPriceLoaded");
    }

    void OnSalePriceLoaded() {
        transform.parent.SendMessage("OnSalePriceLoaded");
    }   
}
