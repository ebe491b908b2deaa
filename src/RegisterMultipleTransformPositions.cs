/*
 * In Awake, registers the position array under name with the manager; an empty name or null array
 * skips registration.
 */
using UnityEngine;

public class RegisterMultipleTransformPositions : MonoBehaviour {
	public Transform[] position;
	public string name;

	void Awake ()
	{
		if (TransformPositionManager.Instance == null || string.IsNullOrEmpty(this.name))
		{
			return;
		}
		
		if (position == null)
		{
			return;
		}
		
		TransformPositionManager.Instance.RegisterPositions(name, position);
	}
}
