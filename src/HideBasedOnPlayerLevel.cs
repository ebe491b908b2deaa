/*
 * Deactivates the object once in Start when the player level is below hideIfBelowLevel or above
 * hideIfAboveLevel; with the defaults, level 1 hides and level 2 shows.
 */
using UnityEngine;

public class HideBasedOnPlayerLevel : MonoBehaviour
{
	public int hideIfBelowLevel = 2;
	public int hideIfAboveLevel = 9999;
	private bool ranOnce;

	private void Start()
	{
		if(ranOnce)
		{
			return;
		}
		ranOnce = true;

		if(App.Player.level < hideIfBelowLevel)
		{
			NGUITools.SetActive(gameObject, false);
		}

		if(App.Player.level > hideIfAboveLevel)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
