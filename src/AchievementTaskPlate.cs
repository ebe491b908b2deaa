/*
 * Fills one achievement task row: description text, a checkmark and a purple background when the
 * task is completed, brown otherwise.
 */
using UnityEngine;

public class AchievementTaskPlate : MonoBehaviour {
	private const string brownBtnSpriteName = "BrownButton";
	private const string purpleBtnSpriteName = "PurpleButton";

	[SerializeField] UILabel descriptionLabel;
	[SerializeField] GameObject checkmark;
	[SerializeField] UISprite BgSprite;

	/// <summary>
	/// True from Setup until the plate is next disabled.
	/// </summary>
	public bool set;
	bool completed;

	public void Setup(AchievementTask task){
		completed = task.completed;
		descriptionLabel.text = AchievementTask.GetDescriptionForTask(task);
		NGUITools.SetActive(checkmark, completed);
		BgSprite.spriteName = completed ? purpleBtnSpriteName : brownBtnSpriteName;
		set = true;
	}

	void OnDisable() {
		set = false;
	}
}
