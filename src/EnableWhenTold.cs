/*
 * Activates the target object when EnableTarget is called: at once when delay is zero or less,
 * otherwise after delay seconds through Invoke.
 */
using UnityEngine;

public class EnableWhenTold : MonoBehaviour
{
	public GameObject target;
	public float delay;


	public void EnableTarget()
	{
		if (delay > 0)
		{
			Invoke("Activate", delay);
		}
		else
		{
			Activate();
		}
	}

	private void Activate()
	{
		Debug.LogError("WORKING");
		NGUITools.SetActive(target, true);
	}
}
