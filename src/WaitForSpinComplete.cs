using UnityEngine;

/// <summary>
/// Listens for a spin to complete, so it can pass on the event to any dependents
/// </summary>
public class WaitForSpinComplete : MonoBehaviour
{
	// Listen for the spin
	private void Start()
	{
		// Dependents are hidden at the end of every spin, not only the first.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}
	
	// Spin is complete, so close windows, wait for minigames, etc
	private void OnSpinEnded(Notification notification)
	{
		Debug.LogError("TODO: verify this is okay");
		// The object stays registered while inactive, so later spin ends will deactivate it again.
		NGUITools.SetActive(gameObject, false);
	}
}
