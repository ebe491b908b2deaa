/*
 * Turns off this object's collider outside the editor, so the object takes clicks only in the
 * editor.
 */
using UnityEngine;

public class FreeSpinsZeroCheat : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		if(!Application.isEditor)
			collider.enabled = false;
	}
}
