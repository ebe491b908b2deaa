/*
 * Tracks achievement tasks reported through the "OnTaskCompleted" notification and turns each
 * report into toasts: one for the finished task, then one pointing at the next unfinished task.
 * The handler records each task at most once in completedTasks. Init and ClearGroups empty that
 * list, and Init does so only on its first call or when reInit is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementBasedLevelingUIManager : MonoBehaviour
{
	private bool initialized = false;
	
	private List<AchievementTask> completedTasks = new List<AchievementTask>();

	private void Awake()
	{
		// Registering in Awake lets completions be handled whether or not Init has run.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnTaskCompleted");
	}

	public void Init(bool reInit = false)
	{
		if (initialized && !reInit)
		{
			return;
		}

		completedTasks.Clear();
		initialized = true;
	}

	private void OnTaskCompleted(Notification notif)
	{
		// Without a task entry there is nothing to toast, so the notification is ignored.
		if (notif.data == null || notif.data["task"] == null)
		{
			return;
		}

		AchievementTask task = notif.data["task"] as AchievementTask;
		if (!completedTasks.Contains(task))
		{
			completedTasks.Add(task);
		}

		// The toast gets its own notification under its name, so the one being posted still reaches
		// the other observers of OnTaskCompleted.
		ToastNotificationManager.Instance.AddNotificationToQueue(new Notification(notif.sender, "achievement", notif.data), 100);

		// Drops any queued "incomplete" toast that points at this task, since it has just been
		// finished.
		ToastNotificationManager.Instance.EmergencyRemoveFromQueue("achievement", "incomplete", task);

		// When the current level is already complete, the hint comes from the next level's tasks
		// (CurrentLevelIndex + 1); otherwise it comes from the level still in progress.
		AchievementTask[] tasks = MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.completed
			? MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.GetDefinitionForIndex(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.CurrentLevelIndex + 1).tasks
			: MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.tasks;

		// Only the first unfinished task in order gets an "incomplete" toast, at priority 110. If
		// every task is finished, none is queued.
		for (int index = 0; index < tasks.Length; index++)
		{
			if (!tasks[index].completed)
			{
				Hashtable incompleteData = new Hashtable();
				incompleteData.Add("incomplete", tasks[index]);
				Notification incompleteNotif = new Notification(null, "achievement", incompleteData);

				MonoSingleton<ToastNotificationManager>.Instance.AddNotificationToQueue(incompleteNotif, 110);
				return;
			}
		}
	}

	public void ClearGroups()
	{
		completedTasks.Clear();
	}
	
}
