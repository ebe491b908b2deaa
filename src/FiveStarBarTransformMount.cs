/*
 * Turns off this object's collider on Awake so it receives no raycast hits.
 */
using UnityEngine;

public class FiveStarBarTransformMount : MonoBehaviour
{
	void Awake()
	{
		if (collider)
		{
			collider.enabled = false;
		}
	}
}
