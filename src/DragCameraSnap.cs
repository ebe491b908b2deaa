/*
 * When a press ends, springs the linked draggable camera to a fixed horizontal position derived
 * from snapSize.
 */
using UnityEngine;

public class DragCameraSnap : MonoBehaviour
{
	private UIDraggableCamera dragCamera;
	public int snapSize = 320;

	// Use this for initialization
	public void Start()
	{
		UIDragCamera uidc = GetComponent<UIDragCamera>();
		dragCamera = uidc.draggableCamera;
	}

	public void OnPress(bool isPressed)
	{
		if (!isPressed && dragCamera != null)
		{
			Vector3 pos = dragCamera.transform.localPosition;
			// Only x changes, and the current x is ignored: with snapSize 320 every release
			// targets x = -160, while y and z are kept.
			pos.x = (0.5f) * -snapSize;


			SpringPosition sp = SpringPosition.Begin(dragCamera.gameObject, pos, 13f);
			sp.enabled = true;
			sp.worldSpace = false;
		}
	}
}
