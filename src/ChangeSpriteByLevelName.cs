/*
 * On Awake, sets the attached UISprite's name from the override whose level name matches the
 * current level, ignoring case. With no match it is left unchanged, and the last match wins.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ChangeSpriteByLevelName : MonoBehaviour
{
	[Serializable]
	public class SpriteNameOverrideDef
	{
		public string levelName = "LevelName";
		public string spriteName = "sprite_alternate";
	}

	public ChangeSpriteByLevelName.SpriteNameOverrideDef[] spriteNameOverrides;

	private UISprite sprite;

	public void Awake()
	{
		sprite = gameObject.GetComponent<UISprite>();

		foreach (SpriteNameOverrideDef definition in spriteNameOverrides)
		{
			if (definition.levelName.ToLower() == LevelManager.currentLevelName.ToLower())
			{
				sprite.spriteName = definition.spriteName;
			}
		}
	}
}
