/*
 * Registers itself in the static mountPointDictionary under its id at Awake and removes itself on
 * destroy. At Start, or when forceMount is called, it raises mountPointStart so waiting
 * UIAttachToMountPoint objects can attach.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This component acts like a mount point transform. When it enables/disables it will (un)mount any dependant UI components attached to it
/// </summary>
[ExecuteInEditMode]
public class UIMountPoint : MonoBehaviour {

	[SerializeField]
	[HideInInspector]
	public string id;

	public static Dictionary<string, UIMountPoint> mountPointDictionary = new Dictionary<string, UIMountPoint>();

	void Awake(){
		cacheMountPoint();
	}
	
	
	// Use this for initialization
	void Start ()
	{
		UIAttachToMountPoint.mountPointStart();
	}

	public void forceMount()
	{
		UIAttachToMountPoint.mountPointStart();
	}

	public void cacheMountPoint(){
		// If the id is already taken, the mount point registered first is kept.
		if(!mountPointDictionary.ContainsKey(id))
		{
			mountPointDictionary.Add(id, this);
		}

	}
	
	void OnDestroy(){
		UIMountPoint registered;
		if(mountPointDictionary.TryGetValue(id, out registered) && ReferenceEquals(registered, this))
		{
			mountPointDictionary.Remove(id);
		}
	}

}
