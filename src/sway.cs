/*
 * Rocks the local rotation back and forth between the left and right Euler angles at speed degrees
 * per second. It reverses direction each time the current target is reached.
 */
using UnityEngine;

public class sway : MonoBehaviour 
{
	
	private bool playReverse = false;
	public Vector3 left = Vector3.zero;
	public Vector3 right = Vector3.zero;
	public float speed = 1.0f;
	public bool randomizeSeedAndDirection = false;
	public Vector2 randomSpeed = new Vector2(0.5f, 2.0f);
	
	void Start()
	{
		if (randomizeSeedAndDirection)
		{
			//Random Speed in designated range
			int outcome = Random.Range(0,2);
			// outcome is 0 or 1 because the int overload of Random.Range excludes its upper bound.
			// A 0 negates left and a 1 negates right.
			left = new Vector3(left.x * (outcome < 1 ? -1 : 1), left.y * (outcome < 1 ? -1 : 1), left.z * (outcome < 1 ? -1 : 1));
			right = new Vector3 (right.x * (outcome < 1 ? 1 : -1), right.y * (outcome < 1 ? 1 : -1), right.z * (outcome < 1 ? 1 : -1));
			speed = Random.Range(randomSpeed.x, randomSpeed.y);
		}
	}

	void Update()
	{
		if (!playReverse)
		{
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(right), speed * Time.deltaTime);
			// Unity's quaternion equality is approximate, and RotateTowards lands exactly on the
			// target once the remaining angle is under one step, so this switch is reached.
			if (transform.localRotation == Quaternion.Euler(right))
			{
				playReverse = true;
			}
		}else{
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, Quaternion.Euler(left), speed * Time.deltaTime);
			if (transform.localRotation == Quaternion.Euler(left))
			{
				playReverse = false;
			}
		}
	}
}
