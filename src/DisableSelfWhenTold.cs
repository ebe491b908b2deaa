using UnityEngine;

/// <summary>
/// Attach to an object to allow it to be disabled at a point in time after it is instantiated
/// Useful for allowing an object to be pre-instantiated but not show up until told to in a button press or otherwise.
/// </summary>
public class DisableSelfWhenTold : MonoBehaviour 
{
	public float delay = 0f;

	/// <summary>
	/// Re-enabling cancels any pending deactivation, so an object shown again is not hidden by an
	/// old timer.
	/// </summary>
	public void OnEnable()
	{
		CancelInvoke();
	}

	public void DisableSelf()
	{
		// A zero or negative delay deactivates the object at once.
		if (delay > 0f)
		{
			Invoke("Deactivate",delay);
		}
		else
		{
			Deactivate();
		}
	}

	void Deactivate()
	{
		NGUITools.SetActive (this.gameObject, false);
	}
}
