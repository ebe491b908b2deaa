/*
 * Unity asset that holds a serialized array of achievement levels.
 */
using UnityEngine;

public class AchievementLevelingDefinitions : ScriptableObject {

	public AchievementLevel[] levels;
}
