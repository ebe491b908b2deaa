/*
 * Reparents this object under the UIMountPoint registered under idToAttachTo. It tries in Awake,
 * in Start, and again each time a mount point starts and raises the static mountPointStart event.
 * Once attached it applies the optional scale and position resets, unsubscribes, and raises
 * attachToMountSuccess. The static awake, start and success actions are hooks that other code can
 * add handlers to.
 */
using UnityEngine;

public class UIAttachToMountPoint : MonoBehaviour {

	//don't expect inspector values to persist.
	//ScriptableObjects are recommended for something with state, but that much work isn't worth it here
	[HideInInspector]
	[SerializeField]
	public string idToAttachTo;
	public bool resetPos = false;
	public bool resetScale = true;
	public Vector3 customScale = Vector3.one;
	public Vector3 positionOffset = Vector3.zero;
	
	private bool attached = false;

	public static System.Action mountPointStart = () =>
	{

	};

	public static System.Action<Transform> attachToMountAwake = a =>
	{
		
	};
	public static System.Action<Transform> attachToMountStart = b =>
	{
		
	};

	public static System.Action<Transform> attachToMountSuccess = c =>
	{
		
	};

	//idea: allow clients to "ask" to be mounted to a (possibly inactive) transform. Then when it becomes active, automatically hook them into it.

	void Awake()
	{
		mountPointStart += onMountPointStart;
		attachToMountAwake(transform);
		tryAttach();
	}

	public void tryAttach()
	{
		if(attached)
		{
			return;
		}
		
		// The null check also skips a stored mount point that Unity has already destroyed.
		if(UIMountPoint.mountPointDictionary.ContainsKey(idToAttachTo) && UIMountPoint.mountPointDictionary[idToAttachTo] != null)
		{
			transform.parent = UIMountPoint.mountPointDictionary[idToAttachTo].transform;
			if(resetScale)
			{
				transform.localScale = customScale;
			}
			if(resetPos)
			{
				transform.localPosition = this.positionOffset;

			}
			attached = true;
			mountPointStart -= onMountPointStart;
			attachToMountSuccess(transform);
		}	

	}
	void Start()
	{	
		attachToMountStart(transform);
		tryAttach();

	}

	void onMountPointStart()
	{
		tryAttach();
	}

	void OnDestroy()
	{
		// Unsubscribes so the static event never calls back into a destroyed component.
		mountPointStart -= onMountPointStart;
	}

}
