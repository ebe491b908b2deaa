/*
 * Resets the local scale to the set value on every enable.
 */
using UnityEngine;

public class SetScaleOnEnable : MonoBehaviour
{
	public Vector3 scale = new Vector3(1,1,1);
	public void OnEnable(){
		transform.localScale = scale;
	}
}
