/*
 * Always deactivates its own GameObject in Start; it checks no condition.
 */
using UnityEngine;

public class HideIfNotDEV : MonoBehaviour {

	// Use this for initialization
	void Start () {
		NGUITools.SetActive(gameObject, false);
	}
}
