/*
 * Self-creating singleton that loads the store prefab from Resources asynchronously and
 * instantiates it once. Both the loader and the store survive scene loads. Start begins the load,
 * and Update polls it and then disables itself.
 */
using UnityEngine;

public class StoreRoot : MonoBehaviour {
	ResourceRequest request;

	static StoreRoot _instance;
	public static StoreRoot Instance {
		get { 
			if (_instance == null) {
				GameObject go = new GameObject("StoreInstancer (self-instantiated)");
				_instance = go.AddComponent<StoreRoot>();
			}
			return _instance; 
		}
	}

	System.DateTime start_time;

	void Awake(){
		DontDestroyOnLoad (gameObject);
	}

	bool initialized = false;
	void Start () {
		if (loaded)
						return;
		if (Application.isEditor) 
		{
			// In the editor, opening the StoreRoot scene directly destroys this loader and loads
			// nothing.
			if(Application.loadedLevelName == "StoreRoot")
			{
				enabled = false;
				Destroy(gameObject);
				return;
			}
		}
		request = Resources.LoadAsync ("prefabs/StoreRoot");
    }
	
	bool loaded = false;
	void Update () {
				
				if (request.isDone && !initialized) {
						initialized = true;
						GameObject go = Instantiate (request.asset) as GameObject;
						go.name = "Store (instanced)";
						DontDestroyOnLoad (go);
						
			enabled = false;
						loaded = true;
		}
	}
}
