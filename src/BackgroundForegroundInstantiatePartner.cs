/*
 * On Start, copies the assigned prefab under ActivateBackgroundBasedOnMachine.otherRoot and gives
 * the copy the prefab's own local scale.
 */
using UnityEngine;

public class BackgroundForegroundInstantiatePartner : MonoBehaviour {

	public GameObject instantiateThis;

	// Use this for initialization
	void Start () {
		GameObject clone = NGUITools.AddChild(ActivateBackgroundBasedOnMachine.otherRoot, this.instantiateThis);
		clone.transform.localScale = instantiateThis.transform.localScale;
	}
}
