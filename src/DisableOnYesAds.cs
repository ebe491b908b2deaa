/*
 * Hides its own GameObject whenever it is enabled while the player sees ads, and also when the
 * remove-ads purchase event fires. It subscribes only on the first enable and unsubscribes on
 * destroy.
 */
using System;

using UnityEngine;

public class DisableOnYesAds : MonoBehaviour
{
    bool hasInitialized;

    void OnEnable()
    {
        Initialize();
        CheckToDisable();
    }

    void Initialize()
    {
        if (!hasInitialized)
        {
            RemoveAdsPurchasedHandler.RemoveAdsPurchased += HandleRemoveAdsPurchased;
            hasInitialized = true;
        }
    }

    void HandleRemoveAdsPurchased(object sender, EventArgs e)
    {
        NGUITools.SetActive(gameObject, false);
    }

    void CheckToDisable()
    {
        if (RemoveAdsPurchasedHandler.PlayerSeesAds)
        {
            NGUITools.SetActive(gameObject, false);
        }
    }

    void OnDestroy()
    {
        RemoveAdsPurchasedHandler.RemoveAdsPurchased -= HandleRemoveAdsPurchased;
    }
}
