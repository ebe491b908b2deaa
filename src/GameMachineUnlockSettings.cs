/*
 * Per-game display options for the machine unlock window: sprites, a title sprite, or a texture.
 */
using UnityEngine;
[System.Serializable]
public class GameMachineUnlockSettings
{
	public GlobalGameNames.GameNames gameName;
	public bool useSprites;
	public bool useSpritesAndTitle = true;
}
