/*
 * Plays a staggered burst of flying rubies each time the object is enabled, adding one every
 * interval seconds and then the final object. It then tells the flying-symbol handler to check for
 * a level-up once the last flight should have landed.
 */
using UnityEngine;
using System.Collections;

public class FlyingRubiesSequence : MonoBehaviour
{

	public GameObject[] gameObjects;
	public GameObject lastGameObject;
	public bool deactivateSelfWhenFinished;
	public float interval = 0.083f;

	private float flyTime;
	int numberOfRubiesToShow = 1;

	// Use this for initialization
	void OnEnable()
	{
		// gameObjects must hold at least one item with a FlyToTarget; that item's time is used as
		// the flight time for all of them.
		flyTime = gameObjects[0].GetComponent<FlyToTarget>().time;
		// Example: 5 rubies per symbol with 3 objects shows 3.
		numberOfRubiesToShow = (int)System.Math.Min(Economy.rubyPerSymbol, gameObjects.Length);
		// Deactivate all symbols
		foreach (GameObject g in gameObjects)
		{
			NGUITools.SetActive(g, false);
		}
		NGUITools.SetActive(lastGameObject, false);

		// Stopping by name first makes the sequence restart from the beginning when the object is
		// re-enabled during a run.
		StopCoroutine("PlaySequence");
		StartCoroutine("PlaySequence");
	}

	void OnDisable()
	{
		foreach (GameObject g in gameObjects)
		{
			NGUITools.SetActive(g, false);
		}
	}

	IEnumerator PlaySequence()
	{
		for (int i = 0; i < numberOfRubiesToShow; i++)
		{
			NGUITools.SetActive(gameObjects[i], true);
			yield return new WaitForSeconds(interval);
		}
		NGUITools.SetActive(lastGameObject, true);
		// The delay covers the last gap plus one flight, for example 0.083 plus flyTime.
		FlyingExpSymbolHandler.Instance.OnAnimationEnd(interval + flyTime);
		if (deactivateSelfWhenFinished)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
