/*
 * Loads the game's SlotsSounds prefab asynchronously from Resources and instantiates it once.
 * Instance creates a hidden loader object when none exists. Start begins the request, and Update
 * polls it each frame until it is done, then keeps the spawned object across scenes and disables
 * itself so Update stops running.
 */
using System;
using UnityEngine;

public class SlotsSoundsLoader : MonoBehaviour {
	ResourceRequest request;
	DateTime start_time;
	bool initialized = false;
	bool loaded = false;

	static SlotsSoundsLoader _instance;

	public static SlotsSoundsLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject lobby = new GameObject("SlotsSoundsLoader (self-instantiated)");
				_instance = lobby.AddComponent<SlotsSoundsLoader>();
			}

			return _instance;
		}
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	void Start() {
		if (loaded)
			return;

		start_time = DateTime.UtcNow;

		// load sound manager
		string sound_path = string.Format("game/{0}/SlotsSounds_{0}", App.Configuration.appConfig.gamePathName);
		// With gamePathName "x", the path is "game/x/SlotsSounds_x".
		request = Resources.LoadAsync(sound_path);
	}

	void Update() {
		if (request.isDone && !initialized) {
			Debug.Log("\"If I decide to be an idiot, then I will be an idiot on my own accord.\"");
			initialized = true;

			// load sound manager
			GameObject sound_prefab = Instantiate(request.asset) as GameObject;
			sound_prefab.name = "SlotsSounds (instanced)";
			DontDestroyOnLoad(sound_prefab);
			Debug.Log("VVVVVVV SlotsSounds :: Loaded in " + (DateTime.UtcNow - start_time).TotalMilliseconds + "ms");

			enabled = false;
			loaded = true;
		}
	}
}
