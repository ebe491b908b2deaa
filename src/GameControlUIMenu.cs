/*
 * Runs start-up checks for a scene: in the editor it checks the MainCamera tag and the
 * LevelManager, and in any build it mutes audio when the saved AudioPlaybackEnabled preference is
 * 0. It then logs an error for each missing loader.
 */
using UnityEngine;
using com.wellezo.core.util;

public class GameControlUIMenu : MonoBehaviour
{
    private void Awake()
    {
        if (Application.isEditor)
        {
            CheckGameUISetup();
        }

        // A missing key keeps the current volume; only a stored 0 mutes, and any other stored
        // value changes nothing.
        if (PlayerPrefs.HasKey("AudioPlaybackEnabled") && PlayerPrefs.GetInt("AudioPlaybackEnabled") == 0)
            AudioListener.volume = 0;

        if (TransitionUILoader.Instance == null)
        {
            Debug.LogError("Transition UI not loaded");
        }

        if (SlotsSoundsLoader.Instance == null)
        {
            Debug.LogError("SlotsSounds not created");
        }
    }

    #region Setup and Checks
    /// <summary>
    /// No MainCamera-tagged object gives one error. Several give a summary plus one hierarchy line
    /// per camera, so two cameras produce three entries.
    /// </summary>
    private void CheckGameUISetup()
    {
        GameObject[] playerViewTries = GameObject.FindGameObjectsWithTag("PlayerCreditsStatView");

        GameObject[] mainCams = GameObject.FindGameObjectsWithTag("MainCamera");
        if (mainCams.Length == 0)
        {
            D.LogClientError("NA", "default", this, "No camera tagged 'MainCamera' in scene? There should be at least one.");
        }
        else if (mainCams.Length > 1)
        {
            D.LogClientError("NA", "default", this,
                mainCams.Length, " GameObjects tagged 'MainCamera'. There should only be one in the scene.");
            for (int i = 0; i < mainCams.Length; i++)
            {
                D.LogClientError("NA", "default", this,
                    "'MainCamera' #",
                    i + 1,
                    ": ",
                    NGUITools.GetHierarchy(mainCams[i].gameObject));
            }
        }

        if (LevelManager.Instance == null)
        {
            D.LogClientError("NA", "default", this, "No level manager");
        }
    }
    #endregion Setup and Checks
}
