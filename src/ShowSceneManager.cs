/*
 * Static helpers for opening a level by name and for tracking scenes unlocked temporarily by
 * promotion. ShowScene checks that the level exists and, for download-only levels, that its asset
 * bundle is loaded. When the machine is available, it opens the ShowSceneTrigger popup, which
 * launches the machine. Temporary unlocks are a scene-to-time-text map stored as JSON in
 * PlayerPrefs under promo_unlocked_scenes. The map is loaded lazily into a static cache on the
 * first query, and expired entries are removed and written back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ShowSceneManager
{
    public const string TEMPORARY_UNLOCKED_SCENES = "promo_unlocked_scenes";
    public const int UNLOCK_VALID_TIME = 60 * 60 * 24;

    /// <summary>
    /// Null until first loaded from PlayerPrefs; afterwards the in-memory map is the one read and
    /// written.
    /// </summary>
    static Dictionary<string, string> temporaryUnlockScenes = null;

    public static bool ShowScene(string scene)
    {
        // Returns false only when either manager is missing or the level is unknown; every later
        // path returns true, even when nothing is shown.
        if (LevelManager.Instance == null || LoadRemoteAsset.Instance == null)
        {
            return false;
        }

        if (!LevelManager.Instance.ContainsLevel(scene)) {
            return false;
        }

        LevelDefinition l = LevelManager.getLevelDefinition(scene);

        if (l.downloadOnly) {

            // A download-only level whose bundle at this version is not loaded yet returns true
            // without opening anything.
            if (!LoadRemoteAsset.Instance.AssetLoaded(scene, l.bundleVersion)) {
                return true;
            }
        }

        if (LevelManager.IsMachineTrulyAvailable(l))
        {
            bool forced = false;

            // The tournament manager's initialization result only decides whether a warning is
            // logged; the scene opens either way.
            if (MonoSingleton<BYOCTournamentManager>.Instance != null)
            {
                forced = MonoSingleton<BYOCTournamentManager>.Instance.TryForceIntialization();
            }

            if (!forced)
            {
                Debug.LogWarning("Loading a scene before BYOCTournamentManager has been init");
            }

            ShowSceneWithUI(scene);
        }

        return true;
    }

    static void ShowSceneWithUI(string scene)
    {
        var window = ConnectionlessPopupManager.GetWindow<ShowSceneTrigger>();
        window.Setup(scene);
        ConnectionlessPopupManager.EnableWindow<ShowSceneTrigger>(300);
        DeeplinkComponent.Scene = null;
    }

    public static bool IsTemporaryUnlockScene(string sceneName)
    {
        LoadTemporaryUnlockScene();

        if (!temporaryUnlockScenes.ContainsKey(sceneName))
        {
            return false;
        }

        // The stored text is parsed and subtracted from the current UTC time; the entry stays
        // valid while the elapsed minutes are at most UNLOCK_VALID_TIME, so 30 minutes elapsed
        // returns true.
        DateTime endTime = DateTime.Parse(temporaryUnlockScenes[sceneName]);
        TimeSpan timeDiff = DateTime.UtcNow - endTime;

        // Expired entries are dropped from the cache and written back, so the next query finds no
        // key.
        if (timeDiff.TotalMinutes > UNLOCK_VALID_TIME)
        {
            temporaryUnlockScenes.Remove(sceneName);
            SaveTemporaryUnlockScene();
        }

        return timeDiff.TotalMinutes <= UNLOCK_VALID_TIME;
    }

    static void LoadTemporaryUnlockScene()
    {
        if (temporaryUnlockScenes != null)
        {
            return;
        }

        // With no saved value the default "{}" yields an empty map.
        string json = PlayerPrefs.GetString(TEMPORARY_UNLOCKED_SCENES, "{}");
        IDictionary dic = Json.Deserialize(json) as IDictionary;
        temporaryUnlockScenes = new Dictionary<string, string>();

        foreach (KeyValuePair<string, object> pair in dic as Dictionary<string, object>)
        {
            temporaryUnlockScenes.Add(pair.Key, pair.Value.ToString());
        }
    }

    static void SaveTemporaryUnlockScene()
    {
        // Skipping when nothing was loaded keeps an unloaded cache from overwriting the saved map.
        if (temporaryUnlockScenes == null)
        {
            return;
        }

        string playerJson = Json.Serialize(temporaryUnlockScenes);
        PlayerPrefs.SetString(TEMPORARY_UNLOCKED_SCENES, playerJson);
    }
}
