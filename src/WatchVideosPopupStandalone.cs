/*
 * Singleton popup component whose enable handler does nothing.
 */
using UnityEngine;

public class WatchVideosPopupStandalone : MonoSingleton<WatchVideosPopupStandalone>
{
	void OnEnable()
	{
	}
}
