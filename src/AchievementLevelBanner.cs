/*
 * Fills a banner from a notification about one task. A "task" entry shows it as completed with a
 * check mark, and an "incomplete" entry shows it without one. If neither entry holds a task, the
 * banner is left as it was. The banner then shows the task's description and its 1-based number,
 * and pins its level display to the level that contains the task.
 */
using UnityEngine;

public class AchievementLevelBanner : MonoBehaviour {
	
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private UILabel indexLabel;
	[SerializeField] private AchievementLevelDisplay levelDisplay;
	[SerializeField] private GameObject checkMark;

	public void Setup(Notification n)
	{
		AchievementTask t = null;
		if(n.data.Contains("task"))
		{
			t = n.data["task"] as AchievementTask;
			NGUITools.SetActive(checkMark, true);
		}
		else if(n.data.Contains("incomplete"))
		{
			t = n.data["incomplete"] as AchievementTask;
			NGUITools.SetActive(checkMark, false);	
		}
		if(t == null)
			return;

		descriptionLabel.text = AchievementTask.GetDescriptionForTask(t);
		// Task index 0 is shown as "1.".
		indexLabel.text = string.Format("{0}.",t.index+1);
		// A non-negative index pins the display to that level for all later updates.
		levelDisplay.UpdateProfile(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelIndexOfTask(t));
	}
}
