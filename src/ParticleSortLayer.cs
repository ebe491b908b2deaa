/*
 * Puts this object's particle renderer on the foreground sorting layer, order 2, at Start.
 */
using UnityEngine;

public class ParticleSortLayer : MonoBehaviour
{
	void Start ()
	{
		gameObject.GetComponent<ParticleSystem>().renderer.sortingLayerName = "foreground";
		gameObject.GetComponent<ParticleSystem>().renderer.sortingOrder = 2;
	}
}
