/*
 * Banner toast that shows the first unfinished task of the level in progress, refreshed on every
 * enable, opens the banner flyout when its background is tapped and hides itself when that flyout
 * closes.
 */
using UnityEngine;

public class AchievementToast : MonoBehaviour {
	public const string DisplayFlyoutInScenes = "DisplayFlyoutInScenes";

	[SerializeField] UILabel NumberLabel;
	[SerializeField] UILabel DescriptionLabel;
	[SerializeField] GameObject Background;
	
	int achvNum = 1;

	void Awake () {
		UIEventListener.Get (Background).onClick += OpenFlyout;
	}
	
	void OnEnable () {
		// Subscribed only while enabled, so a flyout closing while the toast is hidden does not
		// reach it.
		NotificationCenter.DefaultCenter.AddObserver (this, AchievementFlyout.OnCloseAchievementFlyout);
		UpdateToastUI ();
	}

	void OnDisable() {
		NotificationCenter.DefaultCenter.RemoveObserver (this, AchievementFlyout.OnCloseAchievementFlyout);
	}

	/// <summary>
	/// Shows the first task still open in the level in progress, numbered from 1.
	/// </summary>
	void UpdateToastUI () {
		foreach (AchievementTask t in MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.tasks) {
			if (!t.completed) {
				// Task indexes start at 0, so index 2 displays as "3."; if every task is done the
				// loop finds nothing and the labels keep their old text.
				achvNum = t.index + 1;
				NumberLabel.text = string.Format ("{0}.", achvNum);
				DescriptionLabel.text = AchievementTask.GetDescriptionForTask (t);
				return;
			}
		}
	}

	/// <summary>
	/// The flyout's close button closes the toast with it.
	/// </summary>
	void OnCloseAchievementFlyout(Notification n){
		NGUITools.SetActive (gameObject, false);
	}

	void OpenFlyout(GameObject sender){
		MonoSingletonSelfGenerating<AchievementLevelUIHandler>.Instance.ShowFlyout (null, AchievementLevelUIHandler.FlyoutPoint.Banner);
	}
}
