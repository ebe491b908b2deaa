/*
 * Hides every listed object on enable, then a coroutine shows them in array order, one per
 * interval after the start delay.
 */
using UnityEngine;
using System.Collections;
public class ActivateSequence : MonoBehaviour 
{
/// <summary>
///	Deactivate objects
///	Once it is finished, activate the next one
///	Note: This script does	not work well wtith tween, if object become active immediately when the script calls, the next tween will starts from the beginning, not where it finishs.
/// </summary>

	public GameObject[] gameObjects;
	
	public float delay;
	
	public float interval = 0.30f;
	
	public bool deactivateSelfWhenFinished = false;
	
	/// <summary>
	/// Hiding first means each enable replays the sequence from all hidden.
	/// </summary>
	void OnEnable() 
	{	
		foreach(GameObject g in gameObjects)
		{			
			NGUITools.SetActive(g, false);
		}
		
		StopCoroutine("PlaySequence");
		StartCoroutine("PlaySequence");
	}
	
	
	void OnDisable()
	{
		foreach(GameObject g in gameObjects)
		{
			NGUITools.SetActive(g, false);
		}
	}
	
	
	IEnumerator PlaySequence()
	{
		if(delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		
		
		foreach(GameObject g in gameObjects)
		{
			// The pause comes before each object, so with delay 1 and interval 0.3, three objects
			// appear at 1.3, 1.6 and 1.9 seconds.
			yield return new WaitForSeconds(interval);
			NGUITools.SetActive(g, true);
		}
		
		
		// Disabling this object also runs OnDisable, which hides the listed objects again.
		if(deactivateSelfWhenFinished) NGUITools.SetActive(gameObject, false);
	}
	
}
