// Keeps this object over another object seen by a different camera: the target's position through
// the world camera is placed at the same screen spot through the screen (UI) camera.
using UnityEngine;

public class WorldToScreenSpaceAnchor : MonoBehaviour
{
	public Transform anchorTo;
	public Camera worldCamera;
	public Camera screenCamera;
	// Keep this object's own depth instead of the one the conversion gives.
	public bool ignoreZ = false;
	// Anchor once, then stop following.
	public bool doOnce = false;

	private bool anchored;

	void LateUpdate()
	{
		if (doOnce && anchored)
		{
			return;
		}
		Anchor();
	}

	public void Anchor()
	{
		if (anchorTo == null)
		{
			return;
		}
		Camera world = worldCamera != null ? worldCamera : NGUITools.FindCameraForLayer(anchorTo.gameObject.layer);
		Camera screen = screenCamera != null ? screenCamera : NGUITools.FindCameraForLayer(gameObject.layer);
		Vector3 position = anchorTo.position;
		if (world != null && screen != null && world != screen)
		{
			Vector3 viewport = world.WorldToViewportPoint(position);
			position = screen.ViewportToWorldPoint(viewport);
		}
		if (ignoreZ)
		{
			position.z = transform.position.z;
		}
		transform.position = position;
		anchored = true;
	}
}
