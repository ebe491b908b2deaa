/*
 * Returns the reel scale set for the current level, matching level names regardless of case, or 1
 * when no entry matches.
 */
using UnityEngine;

public class ReelsOverrideScaleByLevelName : MonoBehaviour
{
	[System.Serializable]
	public class ReelsScaleOverrideDef
	{
		public string levelName = string.Empty;
		public float scaleBy = 1;
	}
	
	public ReelsScaleOverrideDef[] reelsScaleOverride;

	public float GetScaleOverride()
	{
		foreach(ReelsScaleOverrideDef def in reelsScaleOverride)
		{
			if(def.levelName.ToLower() == LevelManager.currentLevelName.ToLower())
			{
				return def.scaleBy;
			}
		}
		return 1;
	}
}
