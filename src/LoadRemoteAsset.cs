/*
 * Downloads machine content bundles through Unity's WWW cache one at a time and keeps each loaded
 * AssetBundle in a static dictionary keyed by name. DownloadBundle either starts the Execute
 * coroutine or queues the request. Each run notifies the machine state manager, clears the current
 * name and version, and then Dequeue starts the next queued request. Awake wipes the whole cache
 * when the stored DLC version is older than the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadRemoteAsset : MonoBehaviour
{
	private const string ver_pref_key = "dlc_current_version";

	/// <summary>
	/// Set when a download starts and cleared only when Dequeue finds the queue empty. While it is
	/// set, DownloadBundle queues instead of starting a second coroutine.
	/// </summary>
	[SerializeField]
	private bool executing = false;
	private static LoadRemoteAsset instance;

	// Unity3D "The URL" must end on '/' (Yes, on MAC too!)
	[SerializeField]
	private string assetToLoad = "AdamEve";

	[SerializeField]
	private string urlToLoad = "The URL";

	[SerializeField]
	private int assetVersion = 1;

	/// <summary>
	/// Pending requests, oldest first, each with "asset" and "assetVersion" keys. The version is
	/// stored as text and parsed back in Dequeue.
	/// </summary>
	private List< Dictionary<string, string> > RequestsQueue = new List<Dictionary<string, string>>();

	public LoadRemoteAsset() {}

	/// <summary>
	/// Static and keyed by name only, so once a name is present, a request for any version of it is
	/// served from here.
	/// </summary>
	private static Dictionary<string,AssetBundle> loadedMachines = new Dictionary<string,AssetBundle> ();
	private static string fileExtension = ".unity3d";

	public static LoadRemoteAsset Instance
	{
		get 
		{ 
			if (instance == null) 
			{ 
				// AddComponent runs Awake at once, so the version check and DontDestroyOnLoad
				// happen before urlToLoad is built below from the resources path ({0}) and the DLC
				// version ({1}).
				instance = new GameObject("LoadRemoteAsset GameObject").AddComponent<LoadRemoteAsset>();
				string defaulturlFormat = "https://cdn.content-host.example/{0}/v{1}/";
				if (AllowedDevices.CompanyDevice())
					defaulturlFormat = "https://static-content.content-host.example/{0}/v{1}/";

				instance.urlToLoad = string.Format(defaulturlFormat, App.Configuration.appConfig.ResourcesDataPath, LevelManager.Instance.DLC_Version);
			}	      	
			return instance; 	
		}
	}

    void Awake()                              
    { 
        DontDestroyOnLoad(gameObject);
        UpdateCurrentVersion();
    }

    void UpdateCurrentVersion()
    {
        // Defaulting to the current version means a first launch never clears the cache. Example:
        // stored 3 and current 4 runs CleanCache and then saves 4; stored 4 and current 4 clears
        // nothing.
        int dlcVersion = PlayerPrefs.GetInt(ver_pref_key, LevelManager.Instance.DLC_Version);
        if (dlcVersion < LevelManager.Instance.DLC_Version)
        {
            Caching.CleanCache();
        }

        PlayerPrefs.SetInt(ver_pref_key, LevelManager.Instance.DLC_Version);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// A queued request is dropped if the same name is already queued, even when its version
	/// differs.
	/// </summary>
	public void DownloadBundle(string bundleName, int bundleVersion) //if called while already executing will add to queue.
	{
		if (executing)
		{
			EnqueueRequest(bundleName, bundleVersion);
			return;
		}

		//set current
		assetToLoad = bundleName;
		assetVersion = bundleVersion;
        
		StartCoroutine(Execute());
        
	}

	public AssetBundle GetBundle(string bundleName)
	{
		if (loadedMachines.ContainsKey(bundleName))
			return loadedMachines[bundleName];
		return null;
	}

	
    public bool AssetLoaded(string bundleName, int version = -1) //query if an asset with the given signature is loaded
    {
		if (loadedMachines.ContainsKey(bundleName))
			return true;
		if (executing)
			return false;
		
		// Only a non-negative version already in Unity's cache is loaded here. Otherwise, or while
		// any download runs, a bundle missing from the dictionary reports false.
		if(version >= 0 && Caching.IsVersionCached(urlToLoad + bundleName + fileExtension, version))
        {
            WWW wwwBundle = WWW.LoadFromCacheOrDownload(urlToLoad + bundleName + fileExtension, version);
            if(wwwBundle != null)
            {
                if(!wwwBundle.isDone || wwwBundle.error != null)
                {
                    wwwBundle.Dispose();
                    return false;
                }
                else if(!loadedMachines.ContainsKey(bundleName))
                {
                    loadedMachines.Add(bundleName, wwwBundle.assetBundle);
                    wwwBundle.Dispose();
                    return true;
                }
                wwwBundle.Dispose();
            }
        }

        return false;
    }    

	// ENQUEING STUFF HERE -- request should not start while on is already

	void EnqueueRequest(string assetToLoad, int assetVersion) 
	{ 
		if (AlreadyQueued(assetToLoad))
			return;

		RequestsQueue.Add(new Dictionary<string, string>() { {"asset", assetToLoad}, {"assetVersion", assetVersion.ToString()} });
	}
	
	bool AlreadyQueued(string assetToLoad)
	{
		foreach(Dictionary<string, string> dict in RequestsQueue)
		{
			if (dict["asset"] == assetToLoad)
				return true;
		}
		
		return false;
	}

	IEnumerator Execute()
	{
		// For a bundle already held, the notification fires without setting executing, and Cleanup
		// and Dequeue run before the coroutine first yields.
		int desiredVersion = assetVersion;
        if (loadedMachines.ContainsKey(assetToLoad))
        {
            NotifyAssetDownloaded();
        }
        else
        {
			executing = true;
			WWW loadingClass = WWW.LoadFromCacheOrDownload(urlToLoad + assetToLoad + fileExtension, desiredVersion);
			yield return loadingClass;

			// On failure nothing is added or notified. The error is saved under "dlc_error" and
			// the queue still moves on.
			if (loadingClass.error != null)
			{
				Debug.LogWarning("LoadRemoteAssets :: Error loading: " + assetToLoad + ": " + loadingClass.error);
				PlayerPrefs.SetString("dlc_error", assetToLoad + ": " + loadingClass.error);
			}
			else
			{
				if (!loadedMachines.ContainsKey(assetToLoad)) 
				{
					loadedMachines.Add(assetToLoad, loadingClass.assetBundle);
				}
				
				NotifyAssetDownloaded();
			}
			loadingClass.Dispose();
        }
		Cleanup ();
		Dequeue ();
	}

	
	public string GetMetaInfo(string machineName)
	{
		// Returns string.Empty when the bundle is not loaded; the overload returns null for a
		// loaded bundle that has no DLC_Info text.
		if (!loadedMachines.ContainsKey(machineName))
			return string.Empty;
		return GetMetaInfo (loadedMachines [machineName]);
	}

	public string GetMetaInfo(AssetBundle bundle)
	{
		// We assume that the developer has compressed into each AssetBundle,
		// a plain-text file with the name that you see below. This file
		// contains some meta information about the DLC.
		TextAsset metaDataInfoExtension = bundle.Load ("DLC_Info", typeof(TextAsset)) as TextAsset;
		if (metaDataInfoExtension != null)
		{
			return metaDataInfoExtension.text;
		}
		return null;
	}

	void NotifyAssetDownloaded()
	{
		// Reads assetToLoad, so it must run before Cleanup nulls it.
		if (MachineStateManager_03.Instance != null)
		{
			MachineStateManager_03.Instance.NotifyMachineDownloaded(assetToLoad);
			return;
		}
	}

	private void Cleanup()
	{
		assetVersion = 0;
		assetToLoad = null;
	}

	void Dequeue ()
	{
		// This is the only place executing returns to false.
		if (RequestsQueue.Count > 0) 
		{
			//grab the next one 
			Dictionary<string, string> nextRequest = RequestsQueue[0];
			RequestsQueue.RemoveAt(0);
			//update our params
			assetToLoad = nextRequest["asset"];
			assetVersion = int.Parse(nextRequest["assetVersion"]);
			//go for it.
			StartCoroutine(Execute());
		}
		else //finsihed with queue
			executing = false;
	}


}
