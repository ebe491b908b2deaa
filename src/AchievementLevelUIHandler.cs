/*
 * Singleton that opens the achievement flyout and relays update notifications. ShowFlyout allows
 * one flyout at a time; its flag is cleared when the flyout posts its close notification. The
 * flyout prefab and three placement presets load on first use, and FlyoutPoint picks a preset.
 * Server-update and task-completed notifications start a coroutine that posts OnUpdate one second
 * later, and local AchievementLevelDisplays refresh on it.
 */
using UnityEngine;
using System.Collections;

public class AchievementLevelUIHandler : MonoSingletonSelfGenerating<AchievementLevelUIHandler> {

	/// <summary>
	/// Notification name observed by local AchievementLevelDisplay instances.
	/// </summary>
	public const string OnUpdate = "OnUpdate";
	private GameObject flyoutPrefab;
	private bool showingFlyout = false;
	private LogicTransform[] flyoutSetup;

	public enum FlyoutPoint
	{
		Lobby,
		Profile,
		Banner
	}

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, AchievementFlyout.OnCloseAchievementFlyout);
        NotificationCenter.DefaultCenter.AddObserver(this, "OnServerUpdate");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnTaskCompleted");
	}

	public void ShowFlyout(GameObject parent, FlyoutPoint currentPoint)
	{
		// The flag stays set until OnCloseAchievementFlyout arrives, so a flyout that never closes
		// blocks all later ones.
		if (showingFlyout)
			return;

		if (flyoutPrefab == null) 
		{
			LoadFlyoutConfig ();
		}

		showingFlyout = true;

		// With no parent, or when the prefab failed to load, the popup manager's shared window is
		// used instead of a new child instance.
		AchievementFlyout flyout = (parent == null || flyoutPrefab == null) ? ConnectionlessPopupManager.GetWindow<AchievementFlyout>() 
            : NGUITools.AddChild(parent, flyoutPrefab).GetComponent<AchievementFlyout>();
		// Lobby, Profile and Banner map to indexes 0, 1 and 2, the same order as the presets in
		// LoadFlyoutConfig.
		flyout.SetupContent (flyoutSetup[(int)currentPoint]);

		if (parent == null || flyoutPrefab == null)
			ConnectionlessPopupManager.EnableWindow<AchievementFlyout>(128, true);
		else
			NGUITools.SetActive (flyout.gameObject, true);
	}

	IEnumerator SilentUpdate(Notification notif = null)
	{
        // The one-second wait delays the OnUpdate refresh after each server or task event.
        yield return  new WaitForSeconds(1);
		// Both notification handlers start this without an argument, so they always post OnUpdate.
		if (notif != null)
			NotificationCenter.DefaultCenter.PostNotification(notif);
		else
			NotificationCenter.DefaultCenter.PostNotification(this, AchievementLevelUIHandler.OnUpdate);
	}

    void OnServerUpdate()
    {
        StartCoroutine(SilentUpdate());
    }

    void OnTaskCompleted(Notification notif)
    {   
        StartCoroutine(SilentUpdate());
    }

	void LoadFlyoutConfig()
	{
		flyoutPrefab = SlotsResources.Load<GameObject> ("MonolithWindows/AchievementFlyout", ".prefab", true);

		flyoutSetup = new LogicTransform[3];
		// The Lobby and Profile presets show the pointer without a close button; the Banner preset
		// shows a close button, no pointer, and a scale of 1.25 by 1.2.
		flyoutSetup [0] = new LogicTransform("Monolith", new Vector3(162, -280, 0), new Vector3(1f, 1f, 1f), false, true, new Vector3(-184, 272, 0));
		flyoutSetup [1] = new LogicTransform("NGUI2D_PlayerProfile", new Vector3(510, -300, 0), new Vector3(1f, 1f, 1f), false, true, new Vector3(110, 272, 0));
		flyoutSetup [2] = new LogicTransform("Monolith", new Vector3(110, -70, 0), new Vector3(1.25f, 1.2f, 1.25f), true, false, new Vector3(110, 272, 0));
	}

	void OnCloseAchievementFlyout()
	{
		showingFlyout = false;
	}
}
