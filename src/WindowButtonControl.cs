/*
 * Wires the NGUI click event of every listed button and collider to one handler. That handler
 * disables all of them and schedules ReEnableButtons after inputDisabledTime seconds.
 */
using UnityEngine;

/// <summary>
/// This script disables buttons (UIButtons, or Colliders) when any button is clicked 
/// until the ReEnableButtons() method is explictly called
/// This is to prevent windows from popping up multiple times (such as when a button
/// is clicked twice before the animation to start showing another window)
/// </summary>
public class WindowButtonControl : MonoBehaviour
{
	/// <summary>
	/// buttons that will be disabled when any one is clicked
	/// </summary>
	[SerializeField]
	private UIButton[] inputButtons;
	/// <summary>
	/// colliders that will be disabled when any one is clicked
	/// </summary>
	[SerializeField]
	private Collider[] inputColliders;
	/// <summary>
	/// how long until the buttons are enabled again
	/// </summary>
	[SerializeField]
	private float inputDisabledTime = 1.5f;
	
	private void Awake()
	{
		// Listeners are added only here in Awake and never removed, so both arrays must already be
		// filled in the inspector.
		for (int index = 0; index < inputButtons.Length; index++) {
			UIEventListener.Get(inputButtons[index].gameObject).onClick += handleButtonClicked;
		}
		for (int index = 0; index < inputColliders.Length; index++) {
			UIEventListener.Get(inputColliders[index].gameObject).onClick += handleButtonClicked;
		}
	}
	
	private void handleButtonClicked(GameObject sender)
	{
		for (int index = 0; index < inputButtons.Length; index++) {
			inputButtons[index].isEnabled = false;
		}
		for (int index = 0; index < inputColliders.Length; index++) {
			inputColliders[index].enabled = false;
		}
		// Invoke counts scaled game time, so a raised Time.timeScale shortens the real wait. For
		// example, 1.5 s at timeScale 8 is about 0.19 s of real time.
		Invoke("ReEnableButtons", inputDisabledTime);
	}
	
	private void ReEnableButtons()
	{
		for (int index = 0; index < inputButtons.Length; index++) {
			inputButtons[index].isEnabled = true;
		}
		for (int index = 0; index < inputColliders.Length; index++) {
			inputColliders[index].enabled = true;
		}
	}
}
