/*
 * Draws a profile's next achievement level icon and progress text, taking the local player's state
 * from AchievementLevelingManager or a friend's level plus one, and opens the achievement flyout
 * on click.
 */
using UnityEngine;

public class AchievementNextLevelDisplay : MonoBehaviour {
	[SerializeField] UILabel progressLabel;
	[SerializeField] AchievementLevelIcon levelIcon;

	public bool FlyoutEnabled { get; set;}

	public void UpdateProfile(PlayerProfile profile = null){
		//if this is from a friend, create the data up with Level + 1 and empty progress
		if(AchievementLevelingManager.Instance == null){
			return;
		}

		if(profile != null && !profile.me){
			Refresh(string.Empty, profile.AchievementLevel + 1);
		} else {
			Refresh(AchievementLevelingManager.Instance.GetProgress(), AchievementLevelingManager.Instance.LevelInProgressIndex);
		}
	}

	void Refresh(string progress, int levelIndex){
		// The local in-progress level has no tasks once the last level is reached, so the text is
		// blanked and the flyout switched off; this checks the local player's level even when a
		// friend's profile is shown.
		if(AchievementLevelingManager.Instance.LevelInProgress.tasks.Length <= 0){
			progress = string.Empty;
			FlyoutEnabled = false;
		}

		progressLabel.text = progress;
		levelIcon.SetLevel(levelIndex);
	}

	void OnClick () {
		if (!FlyoutEnabled || AchievementLevelingManager.Instance.LevelInProgress.tasks.Length <= 0)
			return;
		AchievementLevelUIHandler.Instance.ShowFlyout (gameObject, AchievementLevelUIHandler.FlyoutPoint.Profile);
	}
}
