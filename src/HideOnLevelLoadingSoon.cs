/*
 * Registers for OnLevelLoadingSoon in Start and deactivates its object when that notification
 * arrives.
 */
using UnityEngine;

public class HideOnLevelLoadingSoon : MonoBehaviour
{
	void Start()
	{
	    NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}

	void OnLevelLoadingSoon()
	{
        NGUITools.SetActive(gameObject, false);
	}
}
