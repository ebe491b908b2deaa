/*
 * Plays the key reward sound on the UI channel each time the window is enabled, and
 * OnKeyReachedDestination, run as a coroutine, plays the particles and deactivates the window
 * after hideDelay seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KeyEarnedWindow : MonoBehaviour
{
	
	public ParticleSystem particles;
	
	public float hideDelay = 0.2f;
	
	void OnEnable()
	{
		if (SlotsSounds.Instance == null)
		{
			Debug.Log("NULL??!?!");
		}
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.getKey,"UI",false);
	}
	
	IEnumerator OnKeyReachedDestination()
	{
		particles.Play();
		yield return new WaitForSeconds(hideDelay);	
		NGUITools.SetActive(gameObject,false);
	}
}
