/*
 * Picks which background to show for the current level when it starts: a child named after the
 * level, a custom prefab from the level data, or the generic background. Instances with
 * backgroundElement unchecked mark the non-background root, which other code reaches through the
 * static otherRoot lookup.
 */
using UnityEngine;

public class ActivateBackgroundBasedOnMachine : MonoBehaviour {

	private bool specialCreation = false;

	[Tooltip("The generic 'catch all background', if the specific background is not found as a child (usually its the BG + Frame which will auto-load the current level's background texture onto it)")]
	public Transform genericBG;

	private static GameObject _otherRoot;

	[Tooltip("Used to differeniate the background from the other elements, used for the special case combinations")]
	public bool backgroundElement = true;

    /// <summary>
    /// Found lazily by scanning all instances for the first with backgroundElement false, then
    /// cached statically; logs an error and returns null when there is none.
    /// </summary>
    public static GameObject otherRoot
    {
        get
        {
            if (!_otherRoot)
            {
                ActivateBackgroundBasedOnMachine[] all = FindObjectsOfType<ActivateBackgroundBasedOnMachine>();

                foreach (ActivateBackgroundBasedOnMachine activateBGMachine in all)
                {
                    if (!activateBGMachine.backgroundElement)
                    {
                        _otherRoot = activateBGMachine.gameObject;
                        break;
                    }
                }

                if (!_otherRoot)
                {
                    Debug.LogError("No other background found (needs to have backgroundElement unchecked), but something was looking for it");
                }
            }

            return _otherRoot;
        }
    }
	
	public void Start ()
	{
		// The specific background is searched only when there are at least two children; for a
		// level named "Beach" the child sought is "Beach_BG".
		if (transform.childCount > 1)
		{
			string childName = LevelManager.CurrentLevel.levelName + "_BG";

			Transform bgElement = transform.FindChild(childName);

			//first of all see if we have a specific background for this machine
			if (bgElement)
			{
				NGUITools.SetActive(bgElement.gameObject, true);
				specialCreation = true;
			}
		}

		//custom bg
		if (LevelManager.CurrentLevel.customBackgroundPrefab)
		{
			//create only once
			if (backgroundElement)
			{
				GameObject customInstance = NGUITools.AddChild(gameObject, LevelManager.CurrentLevel.customBackgroundPrefab);
				// Restores the prefab's own scale, since NGUITools.AddChild resets the child's
				// local scale.
				customInstance.transform.localScale = LevelManager.CurrentLevel.customBackgroundPrefab.transform.localScale;
			}
		}
		//generic bg
		else if (genericBG && !specialCreation)
		{
			NGUITools.SetActive(genericBG.gameObject, true);
		}
	}
}
