/*
 * In Start, deactivates the object when the current level name is in levelNames, or, with
 * invertNormalLogic set, when it is not; it never activates it.
 */
using UnityEngine;

public class HideBasedOnLevelName : MonoBehaviour
{
	public string[] levelNames;
	
	[Tooltip("If this is checked objects will show instead of hide (if the level matches one of the levelNames above), all else will be hidden")]
	public bool invertNormalLogic;

    private void Start()
    {
        if (!invertNormalLogic)
        {
            if (MatchesCurrentLevelName())
            {
                NGUITools.SetActive(gameObject, false);
            }
        }
        else
        {
            if (!MatchesCurrentLevelName())
            {
                NGUITools.SetActive(gameObject, false);
            }
        }
    }
	
	/// <summary>
	/// Uses exact, case-sensitive comparison; an empty array never matches, so with inverted logic
	/// the object then hides in every level.
	/// </summary>
	private bool MatchesCurrentLevelName()
	{
		for(int i = 0; i < levelNames.Length; i++)
		{
			if(LevelManager.CurrentLevel.levelName == levelNames[i]) 
			{
				return true;
			}
		}
		return false;
	}
}
