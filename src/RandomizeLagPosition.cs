/*
 * Once at start, adds a random amount to the LagPosition speed, from zero up to addRandomAmount on
 * each axis, so instances do not all lag alike.
 */
using UnityEngine;


[RequireComponent(typeof(LagPosition))]
public class RandomizeLagPosition : MonoBehaviour
{
	public Vector3 addRandomAmount = new Vector3(8f,8f,0f);
	
	void Start ()
	{
		LagPosition lagTemp = gameObject.GetComponent<LagPosition>();
		lagTemp.speed += new Vector3(UnityEngine.Random.Range(0f, addRandomAmount.x), UnityEngine.Random.Range(0f, addRandomAmount.y), UnityEngine.Random.Range(0f, addRandomAmount.z));
	}	
}
