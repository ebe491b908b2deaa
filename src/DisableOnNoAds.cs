/*
 * Hides a target object, which defaults to this object, for purchasers or when no_ads exceeds one,
 * and checks again on each enable. It subscribes once to the remove-ads purchase event, whose
 * handler hides this object itself, and unsubscribes on destroy.
 */
using System;

using UnityEngine;

public class DisableOnNoAds : MonoBehaviour
{
#pragma warning disable 0649

    [SerializeField]
    GameObject ObjectToDisableOrEnable;

#pragma warning restore 0649

    bool hasInitialized;

    void OnEnable()
    {
        Initialize();
        CheckToDisable();
    }

    void Initialize()
    {
        // The flag stops repeated enables from adding the handler more than once.
        if (!hasInitialized)
        {
            if (null == ObjectToDisableOrEnable)
            {
                ObjectToDisableOrEnable = gameObject;
            }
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
        if (AdsWrapper.IsPurchaser() || App.Player.no_ads > 1)
        {
            NGUITools.SetActive(ObjectToDisableOrEnable, false);
        }
        else
        {
            NGUITools.SetActive(ObjectToDisableOrEnable, true);
        }
    }

    void OnDisable()
    {
        // Skips the host object, which is already going inactive; a separate target is hidden
        // along with it.
        if (ObjectToDisableOrEnable != gameObject &&
            true == ObjectToDisableOrEnable.activeSelf)
        {
            NGUITools.SetActive(ObjectToDisableOrEnable, false);
        }
    }

    void OnDestroy()
    {
        RemoveAdsPurchasedHandler.RemoveAdsPurchased -= HandleRemoveAdsPurchased;
    }
}
