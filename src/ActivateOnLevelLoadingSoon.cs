/*
 * Registers on Start for the "OnLevelLoadingSoon" notification and then activates the assigned
 * Transform's GameObject.
 */
using UnityEngine;

public class ActivateOnLevelLoadingSoon : MonoBehaviour {

	public Transform activate;

	// Use this for initialization
	void Start ()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "OnLevelLoadingSoon");
	}
	
	private void OnLevelLoadingSoon ()
	{
		if (activate)
		{
			NGUITools.SetActive(activate.gameObject, true);
		}
	}

}
