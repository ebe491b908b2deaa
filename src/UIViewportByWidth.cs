/*
 * Fits this camera's viewport to the on-screen rectangle between two world anchors seen by a
 * source camera, and sets its orthographic size in proportion to that rectangle's width. The work
 * runs every frame in LateUpdate, in edit mode as well.
 */
using UnityEngine;

/// <summary>
/// This script allows you to use a region of another camera to display your 2D elements.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera By Width")]
public class UIViewportByWidth : UIViewport
{
	Camera mCam2;

	void Start()
	{
		mCam2 = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}


	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen points are divided by the screen size to get a 0–1 viewport rect. The y
			// origin comes from the bottom-right anchor because screen y grows upward.
			Rect rect = new Rect(tl.x/Screen.width
									, br.y/Screen.height
									, (br.x - tl.x)/Screen.width
									, (tl.y -br.y)/Screen.height);
			
				// For example, anchors at x = 250 and x = 750 on a 1000-pixel screen give a width
				// of 0.5, so the size is fullSize × 0.5.
				float size = fullSize * rect.width;
			
			// The camera is written only when a value has changed.
			if (rect != mCam2.rect)
			{
				mCam2.rect = rect;
			}
			
			if (mCam2.orthographicSize != size)
			{
				mCam2.orthographicSize = size;
			}
		}
	}
}
