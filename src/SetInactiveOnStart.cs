/*
 * Lets an object run its Awake and OnEnable, then deactivates it through NGUITools at Start.
 */
using UnityEngine;

public class SetInactiveOnStart : MonoBehaviour {

	void Start () 
    {
        NGUITools.SetActive(this.gameObject, false);
	}
}
