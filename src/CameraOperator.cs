/*
 * Toggles a UI object that carries a camera, and tells CameraManager to switch the other cameras
 * off or on to match. Each instance subscribes to the static CameraButtonActivate event in Awake,
 * and an event carrying its name flips it between TurnOn and TurnOff. TurnOn activates the object,
 * takes the camera found in its transform and asks the manager to disable the others after
 * openDelay. TurnOff re-enables them after closeDelay, and TurnOffImmediate does the same with
 * zero delay and no debug entry.
 */
using UnityEngine;

public class CameraOperator : MonoBehaviour
{
	/// <summary>
	/// Only assigned by a TurnOn that found a CameraManager; before that, TurnOff and
	/// TurnOffImmediate pass null to the manager.
	/// </summary>
	private Camera camera;
	public bool ignoreOnEnable;

	public float openDelay = 0.7f;
	public float closeDelay = 0.1f;

	void Awake ()
	{
		CameraButtonActivate.onOperatorActivatorAwake += onCalledByOperator;
	}
	void OnDestroy ()
	{
		// The event is static and would otherwise keep calling into this destroyed component.
		CameraButtonActivate.onOperatorActivatorAwake -= onCalledByOperator;
	}
	
	//is called by sender
	void onCalledByOperator (string nameToMatch)
	{
		// Unity appends "(Clone)" to the names of instantiated copies, so both forms match the
		// same sender name.
		if (this.gameObject.name == nameToMatch || this.gameObject.name == nameToMatch + "(Clone)")
		{
			if (this.gameObject.activeInHierarchy)
			{
				this.TurnOff();
			}
			else
			{
				this.TurnOn();
			}
		}
	}

	void OnEnable ()
	{
		if (!ignoreOnEnable)
		{
			TurnOn();
		}
	}

	public void TurnOn ()
	{
		if (AllowedDevices.CompanyDevice ())
		{
			string str = CameraManager.DebugCamEventsString;
			// Appends an NGUI color-tagged line with the frame number and hierarchy path to a
			// shared debug string; the color tag marks an ON event versus the OFF line in TurnOff.
			CameraManager.DebugCamEventsString = str + "[ccccff]+ ON:[-] " + Time.frameCount + " " + NGUITools.GetHierarchy (this.gameObject) + "\n";
		}

		if (CameraManager.Instance == null)
		{
			Debug.LogError ("CameraManager is missing from " + Application.loadedLevelName + ". Please check if it exists and/or add one. :3 [TurnOn()]");
		}
		else
		{
			NGUITools.SetActive (gameObject, true);

			camera = CameraManager.Instance.GetCameraInTransform (this.transform);
			CameraManager.Instance.DisableCamerasExcept (camera, openDelay, gameObject);
		}
	}
	
	public bool TurnOff ()
	{
		if (AllowedDevices.CompanyDevice ())
		{
			string str = CameraManager.DebugCamEventsString;
			CameraManager.DebugCamEventsString = str + "[ffd75f]- OFF:[-] " + Time.frameCount + " " + NGUITools.GetHierarchy (this.gameObject) + "\n";
		}
		if (CameraManager.Instance == null)
		{
			Debug.LogError ("CameraManager is missing from " + Application.loadedLevelName + ". Please check if it exists and/or add one. :3 [TurnOff()]");
			return false;
		}
		// Returns the manager's result, or false when there is no CameraManager.
		return CameraManager.Instance.EnableCamerasExcept (camera, closeDelay, gameObject);
	}

	public void TurnOffImmediate ()
	{
		if (CameraManager.Instance == null)
		{
			Debug.LogError ("CameraManager is missing from " + Application.loadedLevelName + ". Please check if it exists and/or add one. :3 [TurnOffImmediate()]");
		}
		else
		{
			CameraManager.Instance.EnableCamerasExcept (camera, 0, gameObject);
		}
	}
}
