/*
 * Creates the player profile UI from a Resources prefab as a child of this object and keeps both
 * across scene loads.
 */
using UnityEngine;

public class PlayerProfileOnDemand : MonoSingletonSelfGenerating<PlayerProfileOnDemand>
{
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		var playerProfilePrefab = Resources.Load("prefabs/UIRoot_2D_PlayerProfile");
		var instance = Instantiate(playerProfilePrefab) as GameObject;
		instance.name = "Player Profile (instanced)";
		instance.transform.parent = this.transform;
		DontDestroyOnLoad(instance);	
	}
}
