// Makes an object trail behind its parent's movement: each frame it eases toward where it sits relative to the parent, per axis at its own speed.
using UnityEngine;

public class LagPosition : MonoBehaviour
{
	/// <summary>How fast each axis catches up; higher follows more tightly.</summary>
	public Vector3 speed = new Vector3(10f, 10f, 10f);
	public bool ignoreTimeScale;

	private Vector3 relative;
	private Vector3 position;

	void OnEnable()
	{
		relative = transform.localPosition;
		position = transform.position;
	}

	void Update()
	{
		Transform parent = transform.parent;
		if (parent == null)
		{
			return;
		}
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 target = parent.TransformPoint(relative);
		position.x = Mathf.Lerp(position.x, target.x, Mathf.Clamp01(delta * speed.x));
		position.y = Mathf.Lerp(position.y, target.y, Mathf.Clamp01(delta * speed.y));
		position.z = Mathf.Lerp(position.z, target.z, Mathf.Clamp01(delta * speed.z));
		transform.position = position;
	}
}
