/*
 * Finds the PerGamePrefabLoadList components on a prefab named by listNameToLoad, an underscore
 * and the game tag. In play mode it then instantiates every prefab each list names from that
 * list's subPath and hooks the new objects to UI mount points. A static name-to-object table,
 * shared by every loader that sets keepTrackOfExisting, stops a prefab name being instantiated
 * again while its earlier copy still exists. doForceMount and doDestroyAllAttachers are separate
 * passes that reparent or destroy attachers across the scene.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Drop this script onto a game object; on Awake it loads the per-game
 * prefab lists named by listNameToLoad and instantiates their prefabs.
 */
public class PerGamePrefabLoader : MonoBehaviour {
		
	PerGamePrefabLoadList[] prefabToLoadComp;
	private List<GameObject> instantiated= new List<GameObject>();
	/// <summary>
	/// Static, so entries outlive this loader and are seen by every instance. Keys are prefab names
	/// as written in prefabList, and values are the last copy made.
	/// </summary>
	static Dictionary<string, GameObject> existingObjects = new Dictionary<string, GameObject>();
	
	public bool keepTrackOfExisting;
	public string listNameToLoad = string.Empty;
	
	public PerGamePrefabLoadList[] getComps(){
		return prefabToLoadComp;
	}
	
	public List<GameObject> getInstantiated(){
		return instantiated;
	}
	void Awake () {
		
		doLoad();

	}
	
	void OnDestroy() {
		prefabToLoadComp = null;
		instantiated.Clear();
	}

	/// <summary>
	/// In play mode the game tag comes from the app configuration; otherwise it comes from the text
	/// of the currentGame resource. For listNameToLoad "Lobby" and tag "gameA", the prefab loaded
	/// is "Lobby_gameA" with ".prefab".
	/// </summary>
	public void doResourceLoad() {
		
		if (Application.isPlaying) 
			prefabToLoadComp = SlotsResources.Load <GameObject>(listNameToLoad + "_" + App.Configuration.appConfig.gamePathName, ".prefab", true).GetComponents<PerGamePrefabLoadList>();
		else{
			// Only in the editor the game object may not have been marked to gamePathName yet, so use the current game.
			TextAsset ta = Resources.Load<TextAsset>("perGameConfigs/currentGame");
			string gameTag = ta.text;
			prefabToLoadComp = SlotsResources.Load <GameObject>(listNameToLoad + "_" + gameTag, ".prefab", true).GetComponents<PerGamePrefabLoadList>();
		}
		
	}
	
	public void doLoad(){
		
		// The lists are looked up once, and later calls reuse the cached components until
		// OnDestroy clears them.
		if(prefabToLoadComp == null)
			doResourceLoad();

	    // Outside play mode the lists are loaded but nothing is instantiated.
	    if (Application.isPlaying)
	    {
		    for (int x = 0; x < prefabToLoadComp.Length; x++)
		    {
			    int arrayLength = prefabToLoadComp[x].prefabList.Count;
			    for (int i = 0; i < arrayLength; i++)
			    {
				    if (keepTrackOfExisting)
				    {
					    if (existingObjects.ContainsKey(prefabToLoadComp[x].prefabList[i]))
					    {
						    // A destroyed earlier copy compares equal to null in Unity, so that
						    // name is loaded again and its entry is overwritten below.
						    if (existingObjects[prefabToLoadComp[x].prefabList[i]] != null)
						    {
							    // Only this prefab is skipped; the rest of the lists still load.
							    continue;
						    }
					    }
				    }

				    GameObject temp =
					    (GameObject)
						    Instantiate(
							    SlotsResources.Load<GameObject>(
								    prefabToLoadComp[x].subPath + "/" + prefabToLoadComp[x].prefabList[i], ".prefab",
								    true));
				    if (keepTrackOfExisting)
				    {
					    if (existingObjects.ContainsKey(prefabToLoadComp[x].prefabList[i]))
						    existingObjects[prefabToLoadComp[x].prefabList[i]] = temp;
					    else
						    existingObjects.Add(prefabToLoadComp[x].prefabList[i], temp);
				    }
				    instantiated.Add(temp);

				    // Mount points, inactive children included, are cached before the attacher on
				    // the new root tries to attach.
				    UIMountPoint[] mns = temp.GetComponentsInChildren<UIMountPoint>(true);
				    for (int j = 0; j < mns.Length; j++)
				    {
					    mns[j].cacheMountPoint();
				    }

					UIAttachToMountPoint uams = temp.GetComponent<UIAttachToMountPoint>();
					if (uams)
				    {
					    
					    uams.tryAttach();
				    }
			    }
		    }
	    }
	}

	public void doForceMount(){
		// FindObjectsOfTypeAll also returns inactive objects, so attachers and mount points on
		// inactive objects are matched too.
		UIMountPoint[] mns = Resources.FindObjectsOfTypeAll<UIMountPoint>();
		UIAttachToMountPoint[] uams = Resources.FindObjectsOfTypeAll<UIAttachToMountPoint>();
		int mnslength = mns.Length;
		int uamslength = uams.Length;
		// Each handled attacher is parented to the first mount point whose id equals its
		// idToAttachTo. Its scale and local position are then set only when it asks for them.
		for(int x=0; x<uamslength;x++){
			// Only attachers whose root is in instantiated are handled. doLoad adds each
			// instantiated prefab to that list.
			if(instantiated.Contains(uams[x].transform.root.gameObject) == false){
				continue;
			}
			for(int z=0;z<mnslength;z++){
				if(mns[z].id == uams[x].idToAttachTo){
					uams[x].gameObject.transform.parent = mns[z].gameObject.transform;
					
					if (uams[x].resetScale){
						uams[x].gameObject.transform.localScale = uams[x].customScale;
					}
					if (uams[x].resetPos){
						uams[x].gameObject.transform.localPosition = uams[x].positionOffset;
					}
					break;
				}
			}
		}
	}
	
	public void doDestroyAllAttachers(){
		UIAttachToMountPoint[] uams = GameObject.FindObjectsOfType<UIAttachToMountPoint>();
		// FindObjectsOfType returns only active objects. Each attacher's whole game object is
		// destroyed at once, not at the end of the frame.
		for(int x=uams.Length-1; x>=0;x--){
			Debug.Log("Destroying: " + uams[x].gameObject.name);
			DestroyImmediate(uams[x].gameObject);
		}
	}

}
