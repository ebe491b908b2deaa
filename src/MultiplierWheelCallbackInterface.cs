/*
 * Bundles optional delegates a multiplier wheel can call: feature name and win text, starting
 * amount, spin and close handlers with a Hashtable, and whether to show the collection display.
 * All start null.
 */
using System;
using System.Collections;
using UnityEngine;


public class MultiplierWheelCallbackInterface {
    public System.Func<string> GetLocalizedFeatureName = null;
    public System.Func<string> GetLocalizedFeatureWin = null;
    public System.Func<decimal> GetInitialMultiplierAmount = null;
    public System.Action<Hashtable> HandleMultiplierClosed = null;
    public System.Action<Hashtable> HandleMultiplierSpun = null;
    public System.Func<bool> ShowCollectionDisplay = null;
    /// <summary>
    /// Resets every delegate to null in one call.
    /// </summary>
    public void Clear()
    {
        GetLocalizedFeatureName = null;
        GetLocalizedFeatureWin = null;
        GetInitialMultiplierAmount = null;
        HandleMultiplierClosed = null;
        HandleMultiplierSpun = null;
        ShowCollectionDisplay = null;
    }
}
