// Opens and closes the level map: after a level-up it opens with the character walking to the new
// level; from the map button it opens just to look. It outlives scene loads and is made on first use.
using UnityEngine;

public class MapHandler : MonoBehaviour
{
	private static MapHandler instance;

	// The map's manager, set by MapRoot when it builds the map.
	public MapManager mapManager;

	public bool IsMapOpen { get; private set; }

	public static MapHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<MapHandler>();
				if (instance == null)
				{
					GameObject go = new GameObject("MapHandler");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MapHandler>();
				}
			}
			return instance;
		}
	}

	// The map as the level-up shows it: the character moves to the player's level.
	public void OpenMap()
	{
		Open(true);
	}

	// The map opened from its button, to look around.
	public static void onOpenMapNormal()
	{
		Instance.Open(false);
	}

	// Called by the map once its closing fade is done.
	public void OnFinshedCloseMap()
	{
		IsMapOpen = false;
		if (mapManager != null && mapManager.autoTurnOffMap)
		{
			NGUITools.SetActive(mapManager.gameObject, false);
		}
	}

	private void Open(bool moveCharacter)
	{
		if (mapManager == null || IsMapOpen)
		{
			return;
		}
		IsMapOpen = true;
		mapManager.moveChar = moveCharacter;
		NGUITools.SetActive(mapManager.gameObject, true);
		mapManager.MapManagerTurnOn();
	}
}
