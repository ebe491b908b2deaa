/*
 * A persistent, self-creating singleton that loads the map UI prefab for the current game and
 * instantiates it once. Start loads the prefab only for PharaohsPlunder. Update creates the
 * instance when a prefab is present, keeps it across scene loads, and hands its MapManager to
 * MapHandler.
 */
using UnityEngine;

public class MapRoot : MonoBehaviour
{
	private static MapRoot _instance;

	public GameObject uiMapRoot { get; set; }

	ResourceRequest request;
	System.DateTime start_time;

	bool initialized;
	bool loaded;
	
	GameObject prefabToUse;

	/// <summary>
	/// MapRoot singleton instance
	/// </summary>
	public static MapRoot Instance
	{
		get
		{
			if (_instance == null)
			{
				// The first access without an instance creates a new GameObject carrying MapRoot.
				var go = new GameObject("MapRoot (self-instantiated)");
				_instance = go.AddComponent<MapRoot>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}    

	private void Start()
    {
        // A map already instantiated by this component means there is nothing left to do, so it
        // disables itself.
        if (loaded)
        {
            enabled = false;
            return;
        }


		start_time = System.DateTime.UtcNow;
		if (GlobalGameNames.currentGame == GlobalGameNames.GameNames.PharaohsPlunder)
		{
			prefabToUse = SlotsResources.Load<GameObject>("UIMapRoot_" + App.Configuration.appConfig.gamePathName, ".prefab", true);
		}
	}

	private void Update()
	{
		if (prefabToUse && !initialized)
		{
			// The flags are set before instantiating, so this block runs at most once.
			initialized = true;
			loaded = true;

			var g = Instantiate(prefabToUse) as GameObject;
			switch(SlotsApp.game)
			{
			case GlobalGameNames.GameNames.PharaohsPlunder:
				g.name = "Map_PharaohsPlunder (Self-Instantiated)";
				break;
			default:
				g.name = "MapFairtale (instanciada)";
				break;
			}			
			DontDestroyOnLoad(g);
			// Disabling the component stops further Update calls once the map exists.
			enabled = false;
			uiMapRoot = g;
			MapHandler.Instance.mapManager = g.GetComponent<MapManager>();
		}
	}
}
