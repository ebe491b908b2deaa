/*
 * Exposes the ad-forcing calls as public methods, so UI buttons can invoke them without any
 * arguments.
 */
using UnityEngine;

public class DebugAdsHacks : MonoBehaviour {

    public void ForceAdsToShow()
    {
        AdsWrapper.ForceAdsToShow();
    }

    public void ForceVideoAdsToShow()
    {
        AdsWrapper.ForceVideoAdsToShow();
    }

    public void ForceChartboostAdsToShow()
    {
        AdsWrapper.ForceChartboostOnly();
    }

    public void ForceApplovinAdsToShow()
    {
        AdsWrapper.ForceApplovinOnly();
    }
}
