/*
 * A lazily created singleton that lives across scene loads. The first read of Instance makes a
 * host object with this component, then loads the "prefabs/Monolith" resource and instantiates it
 * as a separate object kept across scenes. After loading, the component disables itself.
 */
using System;
using UnityEngine;

/// <summary>
/// Monolith is a singleton and will auto instantiate with a call to Monolith.Instance.
/// </summary>
public class Monolith : MonoBehaviour
{
	System.DateTime start_time;
	bool loaded = false;
	private static Monolith _instance;

	public static Monolith Instance {
		get {
			// Awake runs inside AddComponent, so the host is already marked to survive scene loads
			// before the prefab is loaded.
			if ( _instance == null ) {
				GameObject parent = new GameObject(("MonolithInstantiator (self-instantiated)"));
				_instance = parent.AddComponent<Monolith>();
				if(!_instance.loaded)
					_instance.LoadMonolith();
			}
			return _instance;
		}
	}

	private void Awake(){
		DontDestroyOnLoad( gameObject );
	}

	private void LoadMonolith() {
		// The path is relative to a Resources folder. The cast to GameObject depends on that asset
		// being a prefab.
		UnityEngine.Object temp = Resources.Load("prefabs/Monolith");
		GameObject newMonolith = Instantiate( temp ) as GameObject;
		newMonolith.name = "Monolith Singleton (self-instantiated)";
		DontDestroyOnLoad( newMonolith );
		loaded = true;
		enabled = false;
	}

	private string doDebugTimeCalculation() {
		start_time = DateTime.UtcNow;
		return (((DateTime.UtcNow - start_time).TotalMilliseconds)/1000).ToString();
	}
}
