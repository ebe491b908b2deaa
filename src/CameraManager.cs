// Switches the scene's cameras when a full-screen view opens or closes: the opening view's camera stays on while the others are turned off, and they come back when it closes.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoSingleton<CameraManager>
{
	/// <summary>Log of camera switches, shown by the debug camera panel.</summary>
	public static string DebugCamEventsString = string.Empty;

	public static Camera MainCamera
	{
		get { return Camera.main; }
	}

	public Camera CurrentlyActiveCamera { get; private set; }
	public GameObject CurrentlyActiveGameObject { get; private set; }

	private readonly List<Camera> switchedOff = new List<Camera>();

	public Camera GetCameraInTransform(Transform root)
	{
		return root == null ? null : root.GetComponentInChildren<Camera>(true);
	}

	/// <summary>After the delay, turns off every active camera but the one kept.</summary>
	public void DisableCamerasExcept(Camera keep, float delay, GameObject owner)
	{
		CurrentlyActiveCamera = keep;
		CurrentlyActiveGameObject = owner;
		StartCoroutine(SwitchOff(keep, delay));
	}

	private IEnumerator SwitchOff(Camera keep, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam != keep && !switchedOff.Contains(cam))
			{
				cam.enabled = false;
				switchedOff.Add(cam);
			}
		}
	}

	/// <summary>After the delay, turns the switched-off cameras back on and hides the closing view. False when there was nothing to restore.</summary>
	public bool EnableCamerasExcept(Camera except, float delay, GameObject owner)
	{
		if (switchedOff.Count == 0 && owner == null)
		{
			return false;
		}
		StartCoroutine(SwitchOn(except, delay, owner));
		return true;
	}

	private IEnumerator SwitchOn(Camera except, float delay, GameObject owner)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		foreach (Camera cam in switchedOff)
		{
			if (cam != null && cam != except)
			{
				cam.enabled = true;
			}
		}
		switchedOff.RemoveAll(cam => cam == null || cam != except);
		if (owner != null && owner != gameObject)
		{
			NGUITools.SetActive(owner, false);
		}
		if (CurrentlyActiveGameObject == owner)
		{
			CurrentlyActiveCamera = null;
			CurrentlyActiveGameObject = null;
		}
	}
}
