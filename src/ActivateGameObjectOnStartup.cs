/*
 * Activates each listed object through NGUITools when this component starts.
 */
using UnityEngine;

public class ActivateGameObjectOnStartup : MonoBehaviour {
	public GameObject[] activateGameObject;
	// Use this for initialization
	void Start () {
		foreach (GameObject gameObject in activateGameObject) {
			NGUITools.SetActive(gameObject, true);
		}
	}
}
