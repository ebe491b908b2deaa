using UnityEngine;

/// <summary>
/// The per-game achievements settings asset.
/// </summary>
public class AchievementsForGame : ScriptableObject
{
	public bool enabledForGame;
}
