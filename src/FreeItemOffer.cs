/*
 * Tracks a one-time free item offer in PlayerPrefs and swaps which of two button objects is
 * active: the free one until the offer is claimed, then the normal one.
 */
using UnityEngine;

public class FreeItemOffer : MonoBehaviour {

    public GameObject freeItem;
    public GameObject normalItem;
    int gotFreeAlready = 1;

    public void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on first run the offer counts as
        // available and the free button shows.
        gotFreeAlready = PlayerPrefs.GetInt("GotFreeItemAlready");
        SetFreeItemButtonState();
    }

    public void ActivatedFreeItem() {
        PlayerPrefs.SetInt("GotFreeItemAlready", 1);
        gotFreeAlready = 1;
        SetFreeItemButtonState();
    }

    public bool isFreeOfferAvailable() {
        if (gotFreeAlready == 1) { print("Free offer has been spent..."); return false; }
        print("Free offer available!");
        return true;
    }

    public void SetFreeItemButtonState() {
        if (gotFreeAlready == 1) {
            NGUITools.SetActive(normalItem, true);
            NGUITools.SetActive(freeItem, false);
        }
        else {
            NGUITools.SetActive(freeItem, true);
            NGUITools.SetActive(normalItem, false);
        }
    }
}
