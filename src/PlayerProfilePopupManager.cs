using UnityEngine;

[RequireComponent(typeof(PrefabsFromFolder))]
public class PlayerProfilePopupManager : MonoBehaviour 
{
	public GameObject FadeBG;
	private GameObject currentPopUp;
	private PrefabsFromFolder prefabsFromFolder;
	
	void Awake()
	{
		prefabsFromFolder = GetComponent<PrefabsFromFolder>();
	}
	
	/// <summary>
	/// Only one popup is shown at a time; any current popup is hidden before the new one is looked
	/// up.
	/// </summary>
	public T ShowPopUp<T>() where T : Component
	{
		if(currentPopUp != null)
		{
			NGUITools.SetActive(currentPopUp, false);
			currentPopUp = null;
		}
		
		var window = GetWindow<T>();
		
		//If we can't find that window type, return NULL.
		if(window == null)
		{
			NGUITools.SetActive(FadeBG, false);
			return null;
		}
		
		// FadeBG is switched on only when a window was found.
		currentPopUp = window.gameObject;
		NGUITools.SetActive(currentPopUp, true);
		
		NGUITools.SetActive(FadeBG, true);
		
		return window;
	}
	
	public T GetWindow<T>() where T : Component
	{
		// Also searches inactive children, since popups are kept hidden until shown.
		var components = gameObject.GetComponentsInChildren<T>(true);
		if (components.Length > 0)
			return components[0] as T;
		
		//If we can't find a child-itiative version, we're going to
		//look for a prefab with that exact type name.
		//This works if you named your window after the specific name of its class
		var prefab = prefabsFromFolder.LoadStrictlyTypeNamedPrefab<T>();
		if(prefab == null)
			Debug.LogError("PlayerProfilePopupManager - Unable to load a prefab of type " + typeof(T).ToString());
		return prefab;
	}
	
	public void CloseCurrentPopup()
	{
		if(currentPopUp != null)
		{
			NGUITools.SetActive(currentPopUp, false);
			currentPopUp = null;
			if(FadeBG.activeSelf)
				NGUITools.SetActive(FadeBG, false);
		}
	}
	
	/// <summary>
	/// LateUpdate catches popups closed from outside and turns off the fade background that would
	/// otherwise stay on.
	/// </summary>
	private void LateUpdate()
	{
        //If our current popup object isn't active,
        //we've been deleted/closed/hidden outside of
        //of our normal open/close. Make sure our FadeBG is
        //turned off
		if(currentPopUp != null && !currentPopUp.activeSelf)
		{
			currentPopUp = null;
			if(FadeBG.activeSelf)
				NGUITools.SetActive(FadeBG, false);
		}
	}
}
