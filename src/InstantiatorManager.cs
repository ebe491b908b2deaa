using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// New Inforamtion ALERT-ALEART Warning bInstantiator manager is strictly for game prefabs 
/// that are in the game folder under the games/ folder as of the current version of the client
/// this manager should also not be used for any prefab instantced on to any scene as gameobject
/// as for special case of when special items need to be added to the client as soon as possible 
/// via the game engine to the either the persistant root gameobeject or to the gui camera 2d sibling which
/// get instantced right at application start gameobjects instantiator manager comes in handy
/// </summary>
public class InstantiatorManager : PersistentGameObject {
	
	/// <summary>
	/// Holds the six candidate prefab paths, rebuilt for each load.
	/// </summary>
	private string[] paths = new string[6];
	private static GameObject goScratch;
	private static Component compScratch;
	
	/// <summary>
	/// A null value marks a type whose load is pending, so a second request doesn't queue another
	/// load.
	/// </summary>
	private static Dictionary<string, Component> compIdToComponentHash = new Dictionary<string, Component>();
	private static Dictionary<string, List<System.Action<Component>>> compIdToCallbackHash = new Dictionary<string, List<System.Action<Component>>>();
	
	private static List<Component> delayedParentingList = new List<Component>();
	private static List<string> delayedIdsToCoroutineLoad = new List<string>();
	private static Dictionary<string, bool> delayedParentToInstantiatorRootList = new Dictionary<string, bool>();

	//determines if to Delete callbacks when components have loaded in System.Action list
	public static bool deleteCallbacksAfterUse = true;
	
	public static void RegisterInstance(string typeId,Component comp)
	{
		RegisterInstance(typeId, comp, true, false);
	}
	
	/// <summary>
	/// Registers the instance with instantiator manager given a unique string ID for the components<Type>.
	/// </summary>
	/// <param name="typeId">Type identifier.</param>
	/// <param name="comp">Comp.</param>
	/// <param name="destroyDuplicates">If set to <c>true</c> destroy duplicates.</param>
	public static void RegisterInstance(string typeId,Component comp, bool destroyDuplicates,bool parentToInstantiatorRoot)
	{

		// An already registered instance wins; the newcomer is destroyed unless destroyDuplicates
		// is false.
		if(compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] != null)
		{
			Debug.LogWarning("InstantiatorManager: Tried to Register Instance of "+typeId+" , but instance is already registered !");

			if(destroyDuplicates)
			{
				Debug.LogWarning("InstantiatorManager: Deleting duplicate of "+typeId+" !");
				Destroy(comp.gameObject);
			}
		}
		else
		{

			if(compIdToComponentHash.ContainsKey(typeId)){compIdToComponentHash[typeId] = comp;}
			else{compIdToComponentHash.Add(typeId,comp);}

			if(parentToInstantiatorRoot){delayedParentingList.Add(comp);}
			
			// Queued waiters are called in order, then dropped if deleteCallbacksAfterUse is set.
			if(compIdToCallbackHash.ContainsKey(typeId) && compIdToCallbackHash[typeId] != null)
			{
				var len = compIdToCallbackHash[typeId].Count;
				
				for(var i = 0;i < len;i++)
				{
					if(compIdToCallbackHash[typeId][i] != null){compIdToCallbackHash[typeId][i](comp);}
				}
				
				if(deleteCallbacksAfterUse)
				{
					compIdToCallbackHash[typeId].Clear();
					compIdToCallbackHash.Remove(typeId);
				}
				
			}
		}
	}
	
	/// <summary>
	/// Gets the instance of type from loading from the resources.
	/// </summary>
	/// <returns>The instance of type from resources.</returns>
	/// <param name="typeId">Type identifier.</param>
	/// <param name="createIfDoesntExist">If set to <c>true</c> create if doesnt exist.</param>
	/// <param name="callback">Callback.</param>
	public static Component GetInstanceOfTypeFromResources(string typeId,bool createIfDoesntExist, System.Action<Component> callback,bool parentToInstantiatorRoot)
	{
		if(compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] != null)
		{
			return compIdToComponentHash[typeId];
		}
		else if(!compIdToComponentHash.ContainsKey(typeId) && createIfDoesntExist)
		{
			// A null placeholder is stored now and the load starts on the next Update.
			compIdToComponentHash.Add(typeId,null);
			
			if(!compIdToCallbackHash.ContainsKey(typeId))
			{
				compIdToCallbackHash.Add(typeId,new List<System.Action<Component>>());
				compIdToCallbackHash[typeId].Add(callback);
			}
			else
			{
				compIdToCallbackHash[typeId].Add(callback);
			}
			
			delayedParentToInstantiatorRootList.Add(typeId,parentToInstantiatorRoot);
			
			delayedIdsToCoroutineLoad.Add(typeId);
		}
		else if(callback != null)
		{
			if(!compIdToCallbackHash.ContainsKey(typeId))
			{
				compIdToCallbackHash.Add(typeId,new List<System.Action<Component>>());
				compIdToCallbackHash[typeId].Add(callback);
			}
			else
			{
				compIdToCallbackHash[typeId].Add(callback);
			}
		}
		
		
		return null;
	}

	private string loadAttemptsStrings;
	
	/// <summary>
	/// Tries each path in turn and stops at the first asset found; if none is found, waiters are
	/// never called.
	/// </summary>
	IEnumerator DoAttemptAsynchLoadFromPaths(string typeId)
	{	
		var i = 0;
		var paths = GetLoadPaths(typeId);
		
		loadAttemptsStrings = "";
		
		while(true)
		{	
			var request = Resources.LoadAsync(paths[i]);
			
			
			yield return request.isDone;
			
			if(request.asset != null)
			{
				goScratch = Instantiate(request.asset) as GameObject;
				compScratch = goScratch.GetComponent(typeId);
				goScratch.name += "(InstantiatorManager Loaded)";
				
				// The parenting flag was recorded when the load was requested, since the coroutine
				// only gets the id.
				if(delayedParentToInstantiatorRootList[typeId])
				{
					delayedParentingList.Add(compScratch);
				}
				
				if(compIdToCallbackHash.ContainsKey(typeId))
				{
					var len = compIdToCallbackHash[typeId].Count;
					i = 0;
					while(i < len)
					{
						if(compIdToCallbackHash[typeId][i] != null){compIdToCallbackHash[typeId][i](compScratch);}
						i++;
					}
					
					if(deleteCallbacksAfterUse)
					{
						compIdToCallbackHash[typeId].Clear();
						compIdToCallbackHash.Remove(typeId);
					}
				}
				
				break;
			}
			else
			{
				loadAttemptsStrings += "InstantiatorManager: Could not find resource at path: "+paths[i]+"\n";
				i++;
				if(i == paths.Length)
				{
					Debug.LogWarning(loadAttemptsStrings+"\n InstantiatorManager: Could not find resource: "+typeId+" from paths given!");
					break;
				}
				
			}
			
			
		}
		
	}
	
	public static Component GetInstanceOfType(string typeId,bool extraLookup = false,System.Action<Component> onInstanceLoad = null)
	{
		return GetInstanceOfType(typeId, extraLookup,onInstanceLoad,true);
	}
	
	/// <summary>
	/// Gets the instance of type iff has been registered before. else returns null. 
	/// and if create if doesnt exist and calls the callback funciton with its instance
	/// </summary>
	/// <returns>The instance of type.</returns>
	/// <param name="typeId">Type identifier.</param>
	/// <param name="createIfDoesntExist">If set to <c>true</c> create if doesnt exist.</param>
	/// <param name="parentToInstantiatorRoot"></param>
	/// <param name="callback">Callback.</param>
	public static Component GetInstanceOfType(string typeId,bool createIfDoesntExist,System.Action<Component> callback,bool parentToInstantiatorRoot)
	{
		if(compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] != null)
		{
			return compIdToComponentHash[typeId];
		}
			
		else if( (createIfDoesntExist && !compIdToComponentHash.ContainsKey(typeId))
		    || (createIfDoesntExist && compIdToComponentHash.ContainsKey(typeId) && compIdToComponentHash[typeId] == null))
		{


			goScratch = new GameObject(typeId+"(InstantiatorManager Createad)");
			compScratch = goScratch.AddComponent(typeId);
			
			if(compIdToComponentHash.ContainsKey(typeId)){compIdToComponentHash[typeId] = compScratch;}
			else{compIdToComponentHash.Add(typeId,compScratch);}
			
			
			if(parentToInstantiatorRoot){delayedParentingList.Add(compScratch);}
			
			
			if(compIdToCallbackHash.ContainsKey(typeId) && compIdToCallbackHash[typeId] != null)
			{
				var len = compIdToCallbackHash[typeId].Count;
				
				for(var i = 0;i < len;i++)
				{
					if(compIdToCallbackHash[typeId][i] != null){compIdToCallbackHash[typeId][i](compScratch);}
				}
				
				if(deleteCallbacksAfterUse)
				{
					compIdToCallbackHash[typeId].Clear();
					compIdToCallbackHash.Remove(typeId);
				}
				
			}
			
			return compScratch;
		}
		else if(callback != null)
		{
			if(!compIdToCallbackHash.ContainsKey(typeId))
			{
				compIdToCallbackHash.Add(typeId,new List<System.Action<Component>>());
				
				compIdToCallbackHash[typeId].Add(callback);
				
			}
			else
			{
				compIdToCallbackHash[typeId].Add(callback);
				
			}
			
		}
		
		return null;
	}
	
	string[] GetLoadPaths(string typeId)
	{
		paths = new string[6];
		
		// Search order runs from game-specific to generic; e.g. typeId "X" in game "g" tries
		// "game/g/X" first.
		paths[0] = "game/"+App.Configuration.appConfig.gamePathName+"/"+typeId;
		paths[1] = "game/"+App.Configuration.appConfig.gamePathName+"/"+typeId+"_"+App.Configuration.appConfig.gamePathName;
		
		paths[2] = typeId;
		paths[3] = typeId+"_"+App.Configuration.appConfig.gamePathName;
		
		paths[4] = "Prefabs/"+typeId;
		// Unlike paths 1 and 3, this one has no underscore before the game name.
		paths[5] = "Prefabs/"+typeId+App.Configuration.appConfig.gamePathName;
		
		return paths;
	}
	
	int i;
	int len;
	
	void Update()
	{
		
		len = delayedIdsToCoroutineLoad.Count;
		if(len > 0)
		{
			// Walks backwards so removing items doesn't shift those not yet visited.
			for(var i = len-1; i > -1;i--)
			{
				StartCoroutine(DoAttemptAsynchLoadFromPaths(delayedIdsToCoroutineLoad[i]));
				delayedIdsToCoroutineLoad.Remove(delayedIdsToCoroutineLoad[i]);
			}
		}
		
		len = delayedParentingList.Count;
		if(len > 0)
		{
			
			// Parenting waits until Update so components created in static calls get this object
			// as parent.
			i = len-1;
			while(i > -1){
				
				if(delayedParentingList[i] == null)
				{
					
					
					delayedParentingList.RemoveAt(i);
					Debug.LogWarning("InstantiatorManager: component was deleted before GameObject could be parented!");
				}
				else
				{
					// Reset to identity so the child sits at the root's origin with unit scale.
					delayedParentingList[i].transform.parent = this.transform;
					delayedParentingList[i].transform.localPosition = Vector3.zero;
					delayedParentingList[i].transform.localRotation = Quaternion.identity;
					delayedParentingList[i].transform.localScale = Vector3.one;
					
					delayedParentingList.Remove(delayedParentingList[i]);
				}
				i--;
			}
			
		}
	}
	
	public static void RemoveCallback(string typeId,System.Action<Component> callback)
	{
		if(compIdToCallbackHash.ContainsKey(typeId) && compIdToCallbackHash[typeId] != null)
		{
			compIdToCallbackHash[typeId].Remove(callback);
		}
		
	}
	
	
}
