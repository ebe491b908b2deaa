/*
 * On Awake, sets the attached UISprite's name from the override whose machine type matches the
 * current level's. With no match the sprite is left unchanged, and if several match, the last one
 * wins.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ChangeSpriteBasedOnMachineType : MonoBehaviour
{
	[Serializable]
	public class SpriteNameOverrideDef
	{
		public SlotMachine.MachineType machineType;
		public string spriteName = "sprite_alternate";
	}

	public ChangeSpriteBasedOnMachineType.SpriteNameOverrideDef[] spriteNameOverrides;

	private UISprite sprite;

	public void Awake()
	{
		sprite = gameObject.GetComponent<UISprite>();

		foreach (SpriteNameOverrideDef definition in spriteNameOverrides)
		{
			if (definition.machineType == LevelManager.CurrentLevel.machineType)
			{
				sprite.spriteName = definition.spriteName;
			}
		}
	}
}
