/*
 * Turns the collider off each time the object is enabled, and back on after the set number of
 * seconds.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class DisableCollisionUntilTime : MonoBehaviour
{	
	public float seconds = 0.5f;
	
	void OnEnable()
	{
		collider.enabled = false;
		
		CancelInvoke();
		Invoke("EnableButton", seconds);
	
	}
	
	void EnableButton()
	{
		collider.enabled = true;
	}
}
