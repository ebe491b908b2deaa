/*
 * Each time it is enabled, it shows an out-of-credits-flow interstitial ad and then deactivates
 * its own object half a second later.
 */
using System.Collections;
using UnityEngine;

public class DisplayAdWindow : MonoBehaviour
{
    void OnEnable()
    {
        AdsWrapper.ShowInterstitial(InterstitialContext.OOCFLOW);
        StartCoroutine(yieldDisable());
    }

    IEnumerator yieldDisable()
    {
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(gameObject, false);
    }
}
