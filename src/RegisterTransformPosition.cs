/*
 * In Awake, registers position, or this object's own transform when unset, under name with the
 * manager; an empty name skips registration.
 */
using UnityEngine;

public class RegisterTransformPosition : MonoBehaviour {

	public Transform position;
	public string name;

	void Awake ()
	{
		if (TransformPositionManager.Instance == null || string.IsNullOrEmpty(this.name))
		{
			return;
		}

		if (position == null)
		{
			position = transform;
		}

		TransformPositionManager.Instance.RegisterPosition(name, position);
	}
}
