/*
 * Destroys this whole object destroyTime seconds after it starts.
 */
using UnityEngine;

public class SM_destroyThisTimed : MonoBehaviour
{
    public float destroyTime = 5.0f;
    public void Start()
    {
    	Destroy(gameObject, destroyTime);
	}
}
