/*
 * Hands out one clone per source window name. Each clone is created under externalWindowsParent,
 * placed on this object's layer, and reused on later requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExternalStoreWindowControl : MonoBehaviour {

    [SerializeField]
    private GameObject externalWindowsParent;

    private Dictionary<string,GameObject> windowDuplicates = new Dictionary<string, GameObject>();

    public GameObject GetDuplicateWindow (GameObject window)
    {
        string windowName = window.name;
        // The cache is keyed by name, so two different windows that share a name get the same
        // clone.
        if (windowDuplicates.ContainsKey(windowName))
        {
            return windowDuplicates[windowName];
        }

        // A clone that is passed back in is returned unchanged instead of being cloned again.
        if (windowDuplicates.ContainsValue(window))
        {
            Debug.LogError("You tried to make a duplicate of something that is already a duplicate, you sicko. :) It's okay. Not making a duplicate -- just returning your existing duplicate (" + window.name + ")");
            return window;
        }

        GameObject newDuplicate = NGUITools.AddChild(externalWindowsParent, window);
        NGUITools.SetLayer(newDuplicate, gameObject.layer);
        
        windowDuplicates.Add(windowName, newDuplicate);

        return newDuplicate;
    }

}
