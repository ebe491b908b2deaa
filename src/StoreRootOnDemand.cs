/*
 * When the singleton wakes, loads the StoreRoot prefab from Resources, instantiates it under this
 * object, keeps both alive across scene loads, and logs how long the load took in milliseconds.
 */
using UnityEngine;

public class StoreRootOnDemand : MonoSingletonSelfGenerating<StoreRootOnDemand>
{
	void Awake()
	{
		GameObject.DontDestroyOnLoad(gameObject);

		System.DateTime t1 = System.DateTime.UtcNow;
		Object storeRoot = Resources.Load("prefabs/StoreRoot");
		
		GameObject newStore = Object.Instantiate(storeRoot) as GameObject;
		newStore.name = "Store (instanced)";
		newStore.transform.parent = transform;

		Debug.Log(string.Format("StoreRootOnDemand: Took {0} millis to load",
		    (System.DateTime.UtcNow - t1).TotalMilliseconds.ToString("##,##0")));
		
		Object.DontDestroyOnLoad(newStore);
	}
}
