using UnityEngine;
using System.Collections;
using System;

using P31RestKit.Purchases;
using Classic;

/// <summary>
/// After SubscriptionHandler verifies and assigns the subscription to the user, the first
/// step is to give him some "animation", which for the moment is a banner showing the total
/// amount collected. When the app resumes after enough time has passed it will do a check again just to
/// make sure.
/// </summary>
public class SubscriptionsManager : MonoSingletonSelfGenerating<SubscriptionsManager>
{
	#region INSPECTOR_FIELDS
	[SerializeField] SubscriptionBanner OnCollectBanner;
	#endregion

	#region PRIVATE_FIELDS
	DateTime lastCheckIn;
	bool collecting = false;
	int secondsToSkip = 300; // Seconds to skip
	#endregion
	
	#region EVENT, UNITY LOGIC HANDLING
	void Start()
	{
		if (!App.Configuration.storeConfig.SubscriptionsEnabled) {
            NGUITools.Destroy(gameObject);
			return;
		}
		
		CheckIn ();
	}

	public void PurchaseSubscription()
	{
		StartCoroutine (Purchase ());
	}
	
	void CheckIn()
	{
		lastCheckIn = DateTime.UtcNow;
         if(DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription != null) DoCollect();
	}
	
	void DoCollect()
	{
		if(collecting)
		    return;
		
		collecting = true;
		Debug.Log ("SubscriptionsManager. Attempting to Collect, since enough time has passed.");
        DefaultHandler<SubscriptionHandler>.Instance.CollectWithServer();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
        if(!pauseStatus)
        {
            if ((DateTime.UtcNow - lastCheckIn).TotalSeconds > secondsToSkip)
                CheckIn();
        }
	}

	IEnumerator Purchase()
	{
		yield return new WaitForEndOfFrame ();
		PurchaseProxy.Purchase(App.Configuration.storeConfig.subscription);
	}

    public void AnimateCollectSubscription(decimal amountToCollect)
    {
        if(OnCollectBanner)
        {
            OnCollectBanner.SetQuantity(amountToCollect);            
            NGUITools.SetActive(OnCollectBanner.gameObject, true);
        } else
        {
            Debug.LogError("SubscriptionManager. No banner to show!");
        }

        collecting = false;
        lastCheckIn = DateTime.UtcNow;
		StartCoroutine(DisplayCoinsCollected());
    }
	
	IEnumerator DisplayCoinsCollected()
	{
		yield return new WaitForSeconds(1.0f);
		NotificationCenter.DefaultCenter.PostNotification (this, "UpdatePlayerStats");
	}

	#endregion

}
