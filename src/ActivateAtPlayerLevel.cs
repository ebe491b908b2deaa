/*
 * On each enable, shows the sprite only when the player's level is exactly 5, and hides it
 * otherwise.
 */
using UnityEngine;

public class ActivateAtPlayerLevel : MonoBehaviour {

	public UISprite sprite;
	private int playerLevel = 5;

	void OnEnable()
	{
		if (App.Player.level == playerLevel)
		{
			if (sprite)
			{
				sprite.enabled = true;
			}
		}
		else if (sprite)
		{
			sprite.enabled = false;
		}
		
	}
}
