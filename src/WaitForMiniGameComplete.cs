using UnityEngine;

/// <summary>
/// Adds the option to wait for a minigame to complete
/// </summary>
public class WaitForMiniGameComplete : MonoBehaviour
{
	public void Start()
	{
		// Listen for when the minigame is completed
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");
	}
	
	// Minigame complete so start hiding
	public void OnMiniGameComplete(Notification notification)
	{
		// Waits 2.2 seconds after the minigame ends before hiding this object.
		Invoke("SetInactive", 2.2f);
	}
	
	/// <summary>
	/// Hiding is permanent here; nothing in this component activates the object again.
	/// </summary>
	private void SetInactive()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
