/*
 * Keeps every child object tagged "AdsState" active only while AdsWrapper.CanShowAds() is true.
 * Awake collects the tagged children, including inactive ones. The check runs again on enable, on
 * resume from pause, on a remove-ads purchase, and on the OnDataReady and OnLevelUp notifications.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class SlotsRemoveAdsTagHandler : MonoBehaviour
{
    [SerializeField] private List<GameObject> RemoveAdsObjects = new List<GameObject>();
    void Awake()
    {
        // Cleared first because the list is serialized; without this, every Awake in edit mode
        // would add duplicates.
        RemoveAdsObjects.Clear();
        Transform[] foundObjects = GetComponentsInChildren<Transform>(true);
        foreach(Transform t in foundObjects)
        {
            if(t.tag == "AdsState")
            {
                RemoveAdsObjects.Add(t.gameObject);
            }
        }
    }
    void Start()
    {
        // Paired with the removal in OnDestroy, so the static event keeps no handler for a
        // destroyed object.
        RemoveAdsPurchasedHandler.RemoveAdsPurchased += this.HandleRemoveAdsPurchased;
    }
    void OnDestroy()
    {
        RemoveAdsPurchasedHandler.RemoveAdsPurchased -= this.HandleRemoveAdsPurchased;
    }
    #region events
    void OnEnable()
    {
        // Observers and the check are skipped in edit mode, where this component also runs.
        if(Application.isPlaying)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelUp");
            CheckActive();
        }
    }
    void HandleRemoveAdsPurchased (object sender, EventArgs e)
    {
        CheckActive();
    }
    void OnDataReady()
    {
        CheckActive();
    }
    void OnLevelUp()
    {
        CheckActive();
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if(Application.isPlaying)
        {
            if(!pauseStatus)
            {
                CheckActive();
            }
        }
    }
    void OnDisable()
    {
        if(null != NotificationCenter.DefaultCenter)
        {
            NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
            NotificationCenter.DefaultCenter.RemoveObserver(this, "OnLevelUp");
        }
    }
    #endregion
    void CheckActive()
    {
        foreach(var obj in RemoveAdsObjects)
        {
            // All tagged objects get the same active state.
            NGUITools.SetActive(obj, AdsWrapper.CanShowAds());
        }
    }
}
