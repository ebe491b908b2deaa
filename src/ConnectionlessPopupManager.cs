/*
 * Finds or loads popup windows by component type and shows them, either through
 * OtherWindowsManager's priority queue or by activating them directly. A window is identified by
 * its type's name string. FindPrefab checks a cache of loaded names, and LoadPrefab asks the
 * PrefabsFromFolder component to find or load a prefab with that name. DoGetWindow then turns the
 * name back into a Type and searches the manager's children and OtherWindowsManager's additional
 * roots. Each entry point runs this load-then-find sequence, and a missing Monolith does not stop
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ConnectionlessPopupManager : MonoSingleton<ConnectionlessPopupManager>
{
    private PrefabsFromSlots _slotsLoader = null;
    /// <summary>
    /// Used as a set of prefab names already loaded, with key and value the same string. Transient
    /// prefabs are never added, so every request for them goes through LoadPrefab again.
    /// </summary>
    Dictionary<string, string> prefabs = new Dictionary<string, string>();
    
    private PrefabsFromSlots slotsLoader
    {
        get
        {
            // Caches the PrefabsFromFolder found on this GameObject; while none is found, the
            // lookup repeats on every access.
            if (null == _slotsLoader) _slotsLoader = GetComponent<PrefabsFromFolder>();
            return _slotsLoader;
        }
    }

    public static T GetWindow<T>() where T : Component
    {
        if (Monolith.Instance == null)
        {
            D.LogClientError("Monolith is missing");
        }

        string prefab = MonoSingleton<ConnectionlessPopupManager>.Instance.PrefabName<T>();
        if (!MonoSingleton<ConnectionlessPopupManager>.Instance.FindPrefab(prefab))
            MonoSingleton<ConnectionlessPopupManager>.Instance.LoadPrefab(prefab);
        
        // Null when no instance of T is found under the searched roots.
        return MonoSingleton<ConnectionlessPopupManager>.Instance.DoGetWindow(prefab) as T;
    }

    public static T EnableWindow<T>(int priority = 128, bool doQueue = true) where T : Component
    {
        if (Monolith.Instance == null)
        {
            D.LogClientError("Monolith is missing");
        }

        string prefab = MonoSingleton<ConnectionlessPopupManager>.Instance.PrefabName<T>();
        return EnableWindowPopup(prefab,priority, doQueue) as T;
    }

    public static Component EnableWindow(string prefabType, int priority = 128, bool doQueue = true)
    {
        return EnableWindowPopup(prefabType, priority, doQueue);
    }

    private string PrefabName<T>()
    {
        // For a type outside any namespace this is the plain class name, e.g. SettingsWindow gives
        // "SettingsWindow". That string must match both the prefab and a type Type.GetType can
        // resolve.
        return typeof(T).ToString();
    }

    private bool FindPrefab(string prefabName)
    {
        return prefabs.ContainsKey(prefabName);
    }
    
    private void LoadPrefab(string prefabName)
    {
        bool foundExisting = false;

        // An existing instance is preferred over loading. foundExisting limits the active-state
        // warning below to freshly loaded prefabs.
        Component comp = slotsLoader.FindStricklyTypeNamedPrefab(prefabName);
        if (comp == null) comp = slotsLoader.LoadStrictlyTypeNamedPrefab(prefabName);
        else foundExisting = true;
        
        if (comp == null) {
            D.LogClientError("ConnectionlessPopupManager: It Wasn't possible to load a prefab with the name of " + prefabName + " in path 'MonoliythWindows', it also should has a component with the same name");
            return;
        }

        GameObject go = comp.gameObject;
        if (go.activeSelf && !foundExisting)
        {
            D.LogClientError("Prefab window " + go.name + " is marked active in the project."
                + " Active objects in path 'Resources/prefabs/MonolithWindows' will not obey the connectionless popup queue order and mess up the game visually."
                + " Please have all objects marked inactive in the project."
                + " Sincerely, Alex, Sam, and Robin");
        }

        // Windows with DestroyOnDisable or DestroyOnLevelWasLoaded are not cached, so FindPrefab
        // keeps failing for them.
        if (!IsTransient(go))
        {
            prefabs.Add(prefabName, prefabName);
        }
    }

    
    private static bool IsTransient(GameObject prefab)
    {
        if (prefab.GetComponent<DestroyOnDisable>() != null
            || prefab.GetComponent<DestroyOnLevelWasLoaded>() != null)
        {
            return true;
        }
        return false;
    }

    private Component DoGetWindow(string prefabName)
    {
        // Type.GetType with a name that has no assembly qualification only searches the calling
        // assembly and mscorlib; an unresolved name yields no window.
        Type prefabType = Type.GetType(prefabName);
        if (prefabType == null)
        {
            D.LogClientError("ConnectionlessPopupManager: Unable to load Component type " + prefabName);
            return null;
        }

        Component[] componentsInChildren = gameObject.GetComponentsInChildren(prefabType, true);
        Component desiredComponent = null;
        // Inactive children are included. One match becomes the candidate, several matches return
        // the first at once, and none falls through to the additional roots.
        switch (componentsInChildren.Length)
        {
            case 1:
                // only one
                desiredComponent = componentsInChildren[0];
                break;
            default:
                if (componentsInChildren.Length > 1)
                {
                    return componentsInChildren[0];
                }
                // No popup was found in this transform so we will check the lightweight slot popups
                break;
        }


        // A single match in an additional root replaces the earlier candidate, so the last root
        // with exactly one match wins. A root with several matches returns its first at once.
        foreach(var additionalRoot in OtherWindowsManager.Instance.additionalRoots)
        {
            componentsInChildren = additionalRoot.GetComponentsInChildren(Type.GetType(prefabName), true);
            switch (componentsInChildren.Length)
            {
                case 1:
                    // only one
                    desiredComponent = componentsInChildren[0];
                    break;
                default:
                    if (componentsInChildren.Length > 1)
                    {
                        return componentsInChildren[0];
                    }
                    break;
            }
        }
            
        
        // Unity's overloaded bool conversion turns a destroyed component into a plain null.
        return desiredComponent ? desiredComponent : null;
    }

    private static Component EnableWindowPopup(string prefabName, int priority, bool doQueue)
    {
        if (Monolith.Instance == null)
        {
            D.LogClientError("Monolith is missing");
        }

        if (!MonoSingleton<ConnectionlessPopupManager>.Instance.FindPrefab(prefabName))
            MonoSingleton<ConnectionlessPopupManager>.Instance.LoadPrefab(prefabName);

        Component component = MonoSingleton<ConnectionlessPopupManager>.Instance.DoGetWindow(prefabName);
        
        if (null == component) return null;

        // Queued windows go to OtherWindowsManager with their priority; otherwise the window is
        // activated directly.
        if (doQueue)
            OtherWindowsManager.Instance.ShowWindow(component.gameObject, priority);
        else
            NGUITools.SetActive(component.gameObject, true);

        return component;
    }
}
