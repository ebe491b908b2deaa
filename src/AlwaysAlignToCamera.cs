/*
 * After each frame's updates, resets this object's world rotation to identity, cancelling any
 * rotation from its parents.
 */
using UnityEngine;

public class AlwaysAlignToCamera : MonoBehaviour {
	
	public void LateUpdate () {
		transform.rotation = Quaternion.identity;
	}
}
