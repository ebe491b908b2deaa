// Loads window prefabs named after their component type from a Resources folder and keeps the
// instances as children of this object, so each window exists once and is found by its type.
using System;
using UnityEngine;

public class PrefabsFromSlots : MonoBehaviour
{
	// The Resources folder holding the prefabs.
	public string folder = "prefabs/MonolithWindows";

	// Instantiates every prefab of the folder that is not here yet.
	public void Init()
	{
		foreach (UnityEngine.Object asset in Resources.LoadAll(folder, typeof(GameObject)))
		{
			GameObject prefab = asset as GameObject;
			if (prefab != null && transform.Find(prefab.name) == null)
			{
				OnLoadedAsset(NGUITools.AddChild(gameObject, prefab), prefab);
			}
		}
	}

	// Gives a new instance its prefab's name and leaves it hidden until it is shown.
	public void OnLoadedAsset(GameObject instance, GameObject prefab)
	{
		if (instance == null)
		{
			return;
		}
		instance.name = prefab != null ? prefab.name : instance.name;
		instance.SetActive(false);
	}

	// An instance already here with the component of that type name, or null.
	public Component FindStricklyTypeNamedPrefab(string typeName)
	{
		Type type = ComponentType(typeName);
		if (type == null)
		{
			return null;
		}
		Component[] found = GetComponentsInChildren(type, true);
		return found.Length > 0 ? found[0] : null;
	}

	// Instantiates the prefab named after the type, here, and returns its component of that type.
	public Component LoadStrictlyTypeNamedPrefab(string typeName)
	{
		Type type = ComponentType(typeName);
		if (type == null)
		{
			return null;
		}
		GameObject prefab = Resources.Load(folder + "/" + type.Name, typeof(GameObject)) as GameObject;
		if (prefab == null || prefab.GetComponent(type) == null)
		{
			return null;
		}
		GameObject instance = NGUITools.AddChild(gameObject, prefab);
		OnLoadedAsset(instance, prefab);
		return instance.GetComponent(type);
	}

	// The window of type T: the one here, or a newly loaded one; activate shows it.
	public T LoadStrictlyTypeNamedPrefab<T>(bool activate = false) where T : Component
	{
		Component component = FindStricklyTypeNamedPrefab(typeof(T).FullName);
		if (component == null)
		{
			component = LoadStrictlyTypeNamedPrefab(typeof(T).FullName);
		}
		if (component != null && activate)
		{
			NGUITools.SetActive(component.gameObject, true);
		}
		return component as T;
	}

	private static Type ComponentType(string typeName)
	{
		Type type = Type.GetType(typeName);
		if (type == null)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(typeName);
				if (type != null)
				{
					break;
				}
			}
		}
		return type != null && typeof(Component).IsAssignableFrom(type) ? type : null;
	}
}
