/*
 * On Awake, instantiates every prefab in prefabsToLoadInOrder under spawnTarget as a child, in
 * array order.
 */
using UnityEngine;

public class ContentLoader : MonoBehaviour {
	
	public GameObject[] prefabsToLoadInOrder;
	
	public GameObject spawnTarget;
	
	// Use this for initialization
	void Awake () {
		
		for(int index = 0; index < prefabsToLoadInOrder.Length; index++)
		{
			NGUITools.AddChild(spawnTarget, prefabsToLoadInOrder[index]);
		}
		
	}
}
