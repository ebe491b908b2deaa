// Spins its object around an axis at a steady speed while enabled.
using UnityEngine;

public class rotate : MonoBehaviour
{
	// Degrees per second around each axis.
	public Vector3 degreesPerSecond = new Vector3(0f, 0f, 90f);

	void Update()
	{
		transform.Rotate(degreesPerSecond * Time.deltaTime);
	}
}
