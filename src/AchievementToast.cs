using UnityEngine;

public class AchievementToast : MonoBehaviour {
	/// <summary>
	/// Notification name made public for other classes to use.
	/// </summary>
	public const string DisplayFlyoutInScenes = "DisplayFlyoutInScenes";

	[SerializeField] UILabel NumberLabel;
	[SerializeField] UILabel DescriptionLabel;
	[SerializeField] GameObject Background;
	
	int achvNum = 1;

	void Awake () {
	}
	
	void OnEnable () {
	}

	void OnDisable() {
	}

	void UpdateToastUI () {
	}

	void OnCloseAchievementFlyout(Notification n){
	}

	void OpenFlyout(GameObject sender){
	}
}
