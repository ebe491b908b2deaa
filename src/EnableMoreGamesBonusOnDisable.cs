/*
 * Holds an inspector-set priority and has an empty OnDisable handler.
 */
using UnityEngine;

public class EnableMoreGamesBonusOnDisable : MonoBehaviour {
	
	[SerializeField]
	private int priority = 128;
	
	private void OnDisable() {
	}
}
