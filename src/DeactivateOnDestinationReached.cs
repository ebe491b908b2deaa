/*
 * Deactivates its object delay seconds after each destination-reached message, and a newer message
 * restarts the countdown.
 */
using UnityEngine;

public class DeactivateOnDestinationReached : MonoBehaviour
{
	public float delay;

	void DestinationReached()
	{
		CancelInvoke();
		Invoke("DisableSelf", delay);
	}
	
	void DisableSelf()
	{
		NGUITools.SetActive(gameObject,false);
	}
}
