/*
 * Loads the game's TransitionUI prefab asynchronously from Resources and instantiates it as an
 * object kept across scene loads. The loader also persists across scenes, and Instance creates one
 * on demand when none exists.
 */
using UnityEngine;
using System.Collections;
using System;

public class TransitionUILoader : MonoBehaviour {
    private ResourceRequest request;
    private DateTime start_time;

    private bool initialized = false;
    private bool loaded = false;

    private static TransitionUILoader _instance;

    public static TransitionUILoader Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject temp = new GameObject("TransitionUILoader (self-instantiated)");
                _instance = temp.AddComponent<TransitionUILoader>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator Start()
    {

		if (loaded)
		{
			yield break;
		}

        // Quick farfled fix to delay for a sec
        yield return new WaitForSeconds(.3f);

        start_time = DateTime.UtcNow;

		// With gamePathName "abc" the path is "game/abc/TransitionUI_abc".
		string loadAsset = string.Format ("game/{0}/TransitionUI_{0}", App.Configuration.appConfig.gamePathName);

        request = Resources.LoadAsync(loadAsset);

        // Polls the request once per frame until the asset has loaded.
        while (!request.isDone)
        {
            yield return null;
        }

        initialized = true;

        GameObject instanced = Instantiate(request.asset) as GameObject;
        instanced.name = "TransitionUI (instanced)";
        DontDestroyOnLoad(instanced);

        Debug.Log("VVVVVVV TransitionUI :: Loaded in " + (DateTime.UtcNow - start_time).TotalMilliseconds + "ms");
        // Disables the loader once the instance exists; loaded then records that the load has
        // finished.
        enabled = false;

		loaded = true;
    }
}
