/*
 * In Start, disables only the sprite renderer, not the object, when GetAtlasSprite returns null.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class HideIfSpriteDoesNotExist : MonoBehaviour
{
	private void Start()
	{
		UISprite sprite = GetComponent<UISprite>();
		UIAtlas.Sprite s = sprite.GetAtlasSprite();
		if(s == null)
		{
			sprite.enabled = false;
		}
	}
}
