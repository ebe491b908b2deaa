/*
 * Gives each T one cached static instance. When the cache is empty, the first active T in the
 * loaded scenes is found lazily and cached.
 */
using UnityEngine;

/// <summary>
/// A Monobehavior based singleton, which does the following: 
/// returns the singleton instance if it exists 
/// searches the object tree if the _instance is null
/// </summary>
/// <typeparam name="T"></typeparam>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _Instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed object as null, so a destroyed
            // cached instance leads to a fresh search. If no T exists, every access searches
            // again.
            if (MonoSingleton<T>._Instance == null)
            {
                MonoSingleton<T>._Instance = FindObjectOfType<T>();
            }

            return MonoSingleton<T>._Instance;
        }
    }
}
