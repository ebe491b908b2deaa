/*
 * Creates a Chartboost manager object once, initializes the SDK with the app credentials,
 * pre-caches two named interstitial locations and subscribes to the SDK's callbacks. It registers
 * itself with PluginObserverManager as an ad network, so other code can read its status through
 * isInitialized, isWorking and errorMessage. Static show methods display a cached interstitial by
 * location name. An optional callback, kept in a static field, runs when the SDK reports that the
 * interstitial closed. A single load failure sets the working flag to false, and nothing in this
 * class sets it back.
 */
using UnityEngine;
using ChartboostSDK;
using System;

public class ChartboostPlugin : PluginObserver
{
#region setup
    /// <summary>
    /// Shared by all instances. Once it is set, the constructor returns at once, so later
    /// constructions do not register another observer, create another manager object or subscribe
    /// the events again.
    /// </summary>
    static bool initialized = false;

    private const string prestitialZone = "prestitial";
    private const string interstitialZone = "interstitial";

    /**
     * Initializes Chartboost.
     */
    public ChartboostPlugin(string appId, string appSignature)
    {
        if (initialized) {
            return;
        }

        PluginObserverManager.Instance.AddObserver(this);

        // The name of this GameObject is passed to the native side so that its callbacks reach the
        // Chartboost component added here.
        GameObject chartboostGameObject = new GameObject("ChartboostManager");
        chartboostGameObject.AddComponent<Chartboost>();

        CBExternal.init(appId, appSignature);

        //Set the name of the gameObject that should receive callbacks from Objective-C
        CBExternal.setGameObjectName(chartboostGameObject.name);

        //Chartboost much caching an interstitial before it can be displayed
        Chartboost.cacheInterstitial(CBLocation.locationFromName(prestitialZone));
        Chartboost.cacheInterstitial(CBLocation.locationFromName(interstitialZone));

        // The handlers belong to the first instance. Because subscribing happens only once, each
        // SDK event calls its handler a single time.
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitialEvent;
        Chartboost.didDismissInterstitial    += didDismissInterstitialEvent;
        Chartboost.didCloseInterstitial      += didCloseInterstitialEvent;
        Chartboost.didClickInterstitial      += didClickInterstitialEvent;
        Chartboost.didCacheInterstitial      += didCacheInterstitialEvent;
        Chartboost.didDisplayInterstitial    += didShowInterstitialEvent;
        Chartboost.didFailToLoadMoreApps     += didFailToLoadMoreAppsEvent;
        Chartboost.didDismissMoreApps        += didDismissMoreAppsEvent;
        Chartboost.didCloseMoreApps          += didCloseMoreAppsEvent;
        Chartboost.didClickMoreApps          += didClickMoreAppsEvent;
        Chartboost.didCacheMoreApps          += didCacheMoreAppsEvent;
        Chartboost.didDisplayMoreApps        += didShowMoreAppsEvent;

        initialized = true;
    }
#endregion

#region PluginObserver implementation.
    /// <summary>
    /// Starts true, so the plugin reports working before any load result arrives.
    /// didFailToLoadInterstitialEvent is the only place that changes it.
    /// </summary>
    static bool _isWorking = true;

    public PluginObserverManager.ObserverType getType() {
        return PluginObserverManager.ObserverType.AdNetwork;
    }

    public string pluginName() {
        return "Chartboost";
    }

    /// <summary>
    /// Example: after initialization and one failed load, the result is "Plugin initialized. Not
    /// able to load ad network content. ".
    /// </summary>
    public string errorMessage(){
        if (!isInitialized()){
            return "Not initialized!";
        }
        string msg = "Plugin initialized. ";
        msg += isWorking() ? "Adnetwork working correctly. " : "Not able to load ad network content. ";
        return msg;
    }

    public bool isWorking() {
        return _isWorking;
    }

    public bool isInitialized() {
        return initialized;
    }

    void didFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error) {
        _isWorking = false;
    }

    void didDismissInterstitialEvent(CBLocation location) {
    }

    /// <summary>
    /// Runs the callback stored by the most recent callback-taking show call for either zone. The
    /// field is cleared before the call, so each stored callback runs on one close only.
    /// </summary>
    void didCloseInterstitialEvent(CBLocation location) {
        System.Action pending = callback;
        callback = null;
        if (pending != null){
            pending();
        }
    }

    void didClickInterstitialEvent(CBLocation location) {
    }

    void didCacheInterstitialEvent(CBLocation location) {
    }

    void didShowInterstitialEvent(CBLocation location) {
    }

    void didFailToLoadMoreAppsEvent(CBLocation location, CBImpressionError error) {
    }

    void didDismissMoreAppsEvent(CBLocation location) {
    }

    void didCloseMoreAppsEvent(CBLocation location) {
    }

    void didClickMoreAppsEvent(CBLocation location) {
    }

    void didCacheMoreAppsEvent(CBLocation location) {
    }

    void didShowMoreAppsEvent(CBLocation location) {
    }
#endregion


#region Ad Triggers
    /// <summary>
    /// One slot serves both zones. Each callback overload overwrites it, and the overloads without
    /// a callback leave it unchanged.
    /// </summary>
    static System.Action callback;

    /// <summary>
    /// Returns silently if the constructor has not run yet, so an early call shows nothing and
    /// raises no error.
    /// </summary>
    public static void showPrestitial() {
        if (!initialized) {
            return;
        }

        showZone(prestitialZone);
    }

    public static void showPrestitial(System.Action callbackFunc) {
        if (!initialized) {
            return;
        }

        showZone(prestitialZone);
        callback = callbackFunc;
    }

    public static void showInterstitial() {
        if (!initialized) {
            return;
        }

        showZone(interstitialZone);
    }

    public static void showInterstitial(System.Action callbackFunc) {
        if (!initialized) {
            return;
        }

        showZone(interstitialZone);
        callback = callbackFunc;
    }

    /// <summary>
    /// The zone string is used as the location name, which matches the names cached in the
    /// constructor.
    /// </summary>
    private static void showZone(string zone){
        Chartboost.showInterstitial(CBLocation.locationFromName(zone));
    }
#endregion
}
