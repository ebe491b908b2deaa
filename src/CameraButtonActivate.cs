// A button that opens or closes a camera screen: clicked, it tells every camera operator the screen's name (or its own operator directly), and the operator toggles.
using System;
using UnityEngine;

public class CameraButtonActivate : MonoBehaviour
{
	/// <summary>Raised with the screen name when such a button is clicked.</summary>
	public static event Action<string> onOperatorActivatorAwake;

	/// <summary>Name of the screen object to toggle.</summary>
	public string screenName;
	/// <summary>An operator to drive directly instead of by name.</summary>
	public CameraOperator cameraOperator;
	/// <summary>True opens the operator's screen, false closes it.</summary>
	public bool state = true;

	void OnClick()
	{
		if (cameraOperator != null)
		{
			if (state)
			{
				cameraOperator.TurnOn();
			}
			else
			{
				cameraOperator.TurnOff();
			}
			return;
		}
		if (onOperatorActivatorAwake != null && !string.IsNullOrEmpty(screenName))
		{
			onOperatorActivatorAwake(screenName);
		}
	}
}
