/*
 * Runs Resources.UnloadUnusedAssets on request, one run at a time and not again within
 * secondsToSkip of the last finish. Skipped calls are dropped, not deferred.
 */
using UnityEngine;
using System.Collections;
using System;

public class ResourceCleaner : MonoSingletonSelfGenerating<ResourceCleaner> 
{
	private bool executing = false;
    
    private const int secondsToSkip = 2; //most user loops exceed this anyway, this just makes it some time always at least

    /// <summary>
    /// Starts a minute in the past so the first Release always passes the time check.
    /// </summary>
    private DateTime lastExecuted = DateTime.UtcNow.AddMinutes(-1);
    
    public void Release()
	{
		if (executing) return;
        if (SLCWrapper.isQuitting)
            return; //don't call any delayed calls when quitting: they are destroyed before quit and UnityException is thrown

        // Measured from when the last unload finished. Example: with a finish at 10.0 s, a call at
        // 11.5 s is skipped and a call at 12.1 s runs.
        if ((DateTime.UtcNow - lastExecuted).TotalSeconds < secondsToSkip)
        {
            return;
        }

        StartCoroutine(CleanCoroutine());
    }

    IEnumerator CleanCoroutine()
    {
        executing = true;        
        
        yield return Resources.UnloadUnusedAssets();
        
        executing = false;
        lastExecuted = DateTime.UtcNow;
    }

}
