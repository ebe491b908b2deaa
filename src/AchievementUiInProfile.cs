/*
 * Profile achievement panel that routes clicks on its own object to OpenFlyout and runs
 * UpdateAchievementUI each time it is enabled.
 */
using UnityEngine;

public class AchievementUiInProfile : MonoBehaviour{
	public const string DisplayFlyoutInProfile = "DisplayFlyoutInProfile";

	[SerializeField] AchievementLevelIcon CurrentLevelIcon;
	[SerializeField] AchievementLevelIcon NextLevelIcon;
	
	[SerializeField] UILabel LevelTitleLabel;
	[SerializeField] UILabel ProgressLabel;
	[SerializeField] PlayerProfilePopupManager PopupManager;

	// Use this for initialization
	void Awake () {
		// Added once in Awake, so the handler is not stacked again on each enable.
		UIEventListener.Get(gameObject).onClick += OpenFlyout;
	}
	
	void OnEnable () {
		UpdateAchievementUI();
	}

	void UpdateAchievementUI () {
	}

	void OpenFlyout(GameObject sender){
	}
}
