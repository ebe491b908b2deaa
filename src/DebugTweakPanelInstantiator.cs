/*
 * Waits two seconds after Start, then loads the DebugTweakPanel prefab from Resources and adds it
 * as a child of this object. The object is destroyed at once on devices that fail
 * AllowedDevices.CompanyDevice, or after DontShow(true). LoadInstantly zeroes the shared deadline,
 * so a waiting coroutine finishes on its next frame.
 */
using UnityEngine;
using System.Collections;

public class DebugTweakPanelInstantiator : MonoBehaviour
{
	static float loadAtTime = 0;
	/// <summary>
	/// Static, so a DontShow(true) choice outlives this object and makes later instances destroy
	/// themselves in Start.
	/// </summary>
	static bool dontShow = false;
	void Start ()
	{
		loadAtTime = 0;
		if(!AllowedDevices.CompanyDevice() || dontShow)
		{
			Destroy(gameObject);		
			return;
		}
		
		StartCoroutine(Load(2.0f));
	}

	IEnumerator Load(float delayTime)
	{
		loadAtTime = Time.time + delayTime;
		while(Time.time < loadAtTime)
 		{
			yield return null;	
		}
				
		GameObject tweakPanelPrefab = Resources.Load("prefabs/DebugTweakPanel/DebugTweakPanel", typeof(GameObject)) as GameObject;

		if(!tweakPanelPrefab)
		{
			Debug.LogError("DebugTweakPanel could not be found. Unity free is untested", gameObject);
			yield break;
		}
		
		GameObject go = NGUITools.AddChild(gameObject, tweakPanelPrefab);
	}
	
	public static void LoadInstantly()
	{
		loadAtTime = 0;
	}
	
	public void DontShow(bool state)
	{
		dontShow = state;
		if(state == true)
			transform.DestroyChildren();
	}
}
