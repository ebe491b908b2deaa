// Holds the art of the minigames: for each minigame, by name, the atlas themed for this game. The
// holder is the one in the scene.
using System;
using UnityEngine;

public class MiniGameLoadAtlas : MonoBehaviour
{
	[Serializable]
	public class MinigameAttribute
	{
		public string name;
		public UIAtlas themedAtlas;
	}

	public MinigameAttribute[] minigames = new MinigameAttribute[0];

	private static MiniGameLoadAtlas holder;

	public static MiniGameLoadAtlas GrabMinigameHolder()
	{
		if (holder == null)
		{
			holder = FindObjectOfType<MiniGameLoadAtlas>();
		}
		return holder;
	}

	// The minigame's entry, or null when the holder has none by that name.
	public MinigameAttribute GetAttributeFromName(string minigameName)
	{
		foreach (MinigameAttribute minigame in minigames)
		{
			if (minigame != null && minigame.name == minigameName)
			{
				return minigame;
			}
		}
		return null;
	}
}
