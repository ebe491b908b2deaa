/*
 * Snaps the local position to setPositon on start and on every enable.
 */
using UnityEngine;

public class SetPositionOnStart : MonoBehaviour
{
	public Vector3 setPositon;
	
	void Start ()
	{
		transform.localPosition = setPositon;
	}	

	void OnEnable (){
		transform.localPosition = setPositon;
	}
}
