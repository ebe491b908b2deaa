using UnityEngine;
using System.Collections;
using System;
using System.Linq;

/// <summary>
/// Keeps the player's achievement level and the level whose tasks are being worked on, stores both
/// in PlayerPrefs and moves forward when the server profile reports a higher level.
/// </summary>
public class AchievementLevelingManager : MonoSingletonSelfGenerating<AchievementLevelingManager>, IFeature {
	private const string KEY_current_save = "abl_current_level";
	private const string KEY_level_current = "abl_curr_level_key";
	private const string KEY_level_inprogress = "ach_level_key";

	private const string OnGainedProgress = "GainedProgressCallback";
	public const string OnTaskCompleted = "OnTaskCompleted";
	public const string OnServerUpdate = "OnServerUpdate";

	AchievementLevelingDefinitions achievementsDefinition;
	[SerializeField] int indexOfCurrentLevel;
	[SerializeField] int indexOfLevelInProgress;
	[SerializeField] AchievementLevel inProgressAchievementLevel;

	bool initialized = false;

	/// <summary>
	/// Static, so the next successful profile response after ResetLevel is ignored and the reset is
	/// not undone by the server's older level.
	/// </summary>
	static bool resetHackUsed = false;
	
	/// <summary>
	/// Gets the level definition for index.
	/// </summary>
	/// <returns>The level definition for index.</returns>
	/// <param name="index">Index.</param>
	public AchievementLevel GetDefinitionForIndex(int index){
		// The index is not range checked, so values outside the definition array throw.
		return achievementsDefinition.levels[index];
	}

	/// <summary>
	/// Gets the index of the level in progress.
	/// </summary>
	/// <value>The index of the level in progress.</value>
	public int LevelInProgressIndex { get { return indexOfLevelInProgress; } }

	/// <summary>
	/// Gets the level in progress.
	/// </summary>
	/// <value>The level in progress.</value>
	public AchievementLevel LevelInProgress { get { return inProgressAchievementLevel; } }

	/// <summary>
	/// Gets the index of the current level.
	/// </summary>
	/// <value>The index of the current level.</value>
	public int CurrentLevelIndex { get { return indexOfCurrentLevel; } }

	/// <summary>
	/// Gets the current level definition.
	/// </summary>
	/// <value>The current level definition.</value>
	public AchievementLevel CurrentLevelDefinition { get { return achievementsDefinition.levels[indexOfCurrentLevel]; } }

	/// <summary>
	/// Gets the name of the level for index.
	/// </summary>
	/// <returns>The level name for index.</returns>
	/// <param name="level">Level.</param>
	public string GetLevelNameForIndex(int level){
		return achievementsDefinition.levels[level].Name;
	}

	/// <summary>
	/// Gets the progress.
	/// </summary>
	/// <returns>The progress.</returns>
	public string GetProgress(){
		// Formatted as completed/total, for example 2 of 5 tasks gives "2/5"; once the last level
		// is reached the task array is empty and this gives "0/0".
		return string.Format("{0}/{1}", inProgressAchievementLevel.CompletedTasks(), inProgressAchievementLevel.tasks.Length);
	}

	/// <summary>
	/// Returns the index of the level that contains the given task
	/// </summary>
	/// <returns>Index of the Level containing the task.</returns>
	/// <param name="task">Task.</param>
	public int LevelIndexOfTask(AchievementTask task){
		for(int i = 0; i < achievementsDefinition.levels.Length; i++){
			AchievementTask[] tasks = achievementsDefinition.levels[i].tasks;
			foreach(AchievementTask currTask in tasks){
				if(currTask.equals(task))
					return i;
			}
		}
		// -1 means no level holds an equal task.
		return -1;
	}

	// Use this for initialization
	void Awake (){
		// Nothing is registered or loaded in games where the feature is turned off.
		if(!IsAvailable) {
			Destroy(gameObject);
			return;
		}

		FD.RegisterManager(this);
		LoadData();
	}

	void LoadData() {
		// Guards against registering the observers twice and reloading the state.
		if (initialized)
			return;

		NotificationCenter.DefaultCenter.AddObserver(this, "OnProfileResponse");
		LoadDefinition();
		LoadCurrentState();
		SubscribeToCurrentChallenges();
		// Saves straight away so the clamped indexes and any newly built level are stored.
		SaveCurrent();
		initialized = true;
	}

	void OnProfileResponse(Notification notif) {
		if (!notif.data.Contains("success"))
			return;

		if (!(bool)notif.data["success"])
			return;

		// Skips exactly one response after a reset, then clears the flag.
		if (resetHackUsed) {
			resetHackUsed = false;
			return;
		}

		PlayerProfile profile = SocialManager.Instance.GetCachedProfile ("me");
		if (profile == null)
			return;

		int profileLevel = profile.AchievementLevel;
		// The server level only moves the player up, never down, so local progress ahead of the
		// server is kept.
		if (CurrentLevelIndex >= profileLevel)
			return;

		// Clamped into the definition range, for example a profile level of 12 with 10 levels
		// gives index 9.
		indexOfCurrentLevel = Math.Min(Math.Max(0, profileLevel), achievementsDefinition.levels.Length - 1);
		indexOfLevelInProgress = Math.Min(indexOfCurrentLevel + 1, achievementsDefinition.levels.Length - 1); //next level in list or the last level if completed all
		// The level counts as new only while a later level exists; at the last level both indexes
		// are equal.
		inProgressAchievementLevel = new AchievementLevel(achievementsDefinition.levels[indexOfLevelInProgress].ToString(), indexOfCurrentLevel < indexOfLevelInProgress);

		// One level handling for the end of the list.
		if (indexOfCurrentLevel == indexOfLevelInProgress) {
			inProgressAchievementLevel.completed = true;
			inProgressAchievementLevel.tasks = new AchievementTask[0];
		}

		// Only a new level registers challenges, so restored levels are not registered again.
		SubscribeToCurrentChallenges();
		SaveCurrent();

		NotificationCenter.DefaultCenter.PostNotification(this, AchievementLevelingManager.OnServerUpdate);
	}

	void LoadDefinition(){
		achievementsDefinition = Resources.Load<AchievementLevelingDefinitions>("prefabs/AchievementLeveling/AchievementLevelingDefinitions");
		NotificationCenter.DefaultCenter.AddObserver(this, OnGainedProgress);
	}

	void LoadCurrentState(){
		indexOfCurrentLevel = PlayerPrefs.GetInt(KEY_level_current, 0);
		indexOfCurrentLevel = Math.Min(Math.Max(0, indexOfCurrentLevel), achievementsDefinition.levels.Length - 1);
		indexOfLevelInProgress = PlayerPrefs.GetInt(KEY_level_inprogress, 1);
		indexOfLevelInProgress = Math.Min(Math.Max(1, indexOfLevelInProgress), achievementsDefinition.levels.Length - 1);

		LoadCurrent();
	}

	void SubscribeToCurrentChallenges(){
		// Levels restored from the save are not new, so their challenges are never added again
		// here.
		if(!inProgressAchievementLevel.IsNew)
			return;
		foreach(AchievementTask task in inProgressAchievementLevel.tasks){
			// The returned id is how GetTaskForChallenge later matches progress notifications to
			// this task.
			task.taskId = ChallengeTracker.Instance.addChallenge(task.TaskType, OnGainedProgress,
			                                                                  AchievementTask.TargetValue(task),
			                                                                  AchievementTask.ParamValue(task),
			                                                                  string.Empty,
			                                                                  AchievementTask.IsSticky(task.TaskType),
			                                                                  AchievementTask.IsCumulative(task.TaskType));
			if(task.TaskType == ChallengeType.FacebookTask && FacebookPlugin.AvailableTask == "task_invite")
				ChallengeTracker.Instance.FacebookAction();
		}
	}

	void GainedProgressCallback(Notification notif){
		ChallengeTask challenge = notif.data["ChallengeTask"] as ChallengeTask;
		// Progress for challenges that are not part of the current level is ignored.
		AchievementTask task = GetTaskForChallenge(challenge, inProgressAchievementLevel);
		if(task == null)
			return;
		UpdateProgress(task, challenge, inProgressAchievementLevel);
	}

	void UpdateProgress(AchievementTask task, ChallengeTask challenge, AchievementLevel level){
		// A null challenge also counts as complete.
		if(challenge == null || challenge.isComplete()){
			task.completed = true;
			task.index = level.IndexOfTask(task);
			Hashtable data = new Hashtable();
			data.Add("task", task);
			NotificationCenter.DefaultCenter.PostNotification(this, OnTaskCompleted, data);
			
			SaveCurrent();
			// Saved before the check so the completed task is stored even if the level then
			// advances.
			CheckAchievement(level);
		}
	}

	void CheckAchievement(AchievementLevel level){
		foreach(AchievementTask task in level.tasks){
			if(!task.completed)
				return;
		}
		ProgressAndNotify(level);
	}

	void ProgressAndNotify(AchievementLevel level){
		level.completed = true;
		// Both indexes move up by one but stop at the last level, so they become equal at the end
		// of the list.
		indexOfCurrentLevel = Mathf.Min(++indexOfCurrentLevel, achievementsDefinition.levels.Length - 1);
		indexOfLevelInProgress = Mathf.Min(++indexOfLevelInProgress, achievementsDefinition.levels.Length - 1);
		inProgressAchievementLevel = new AchievementLevel(achievementsDefinition.levels[indexOfLevelInProgress].ToString(), indexOfCurrentLevel < indexOfLevelInProgress);

		// One level handling for the end of the list.
		if (indexOfCurrentLevel == indexOfLevelInProgress) {
			inProgressAchievementLevel.completed = true;
			inProgressAchievementLevel.tasks = new AchievementTask[0];
		}

		// Waits one frame before subscribing and saving the new level, so this does not happen
		// inside the challenge callback that led here.
		StartCoroutine(Progress());
	}

	IEnumerator Progress(){
		yield return null;
		SubscribeToCurrentChallenges();
		SaveCurrent();
	}

	AchievementTask GetTaskForChallenge(ChallengeTask challengeTask, AchievementLevel achievementLevel){
		foreach(AchievementTask task in achievementLevel.tasks){
			if(task.taskId == challengeTask.id)
				return task;
		}
		return null;
	}

	public bool IsAvailable
	{
		get
		{
			// The feature is turned off only for darts_of_fantasy.
			return SlotsApp.game != GlobalGameNames.GameNames.darts_of_fantasy;
		}
	}

#region Admin Reset
	/// <summary>
	/// Completes the level for debug perpose.
	/// </summary>
	public static void CompleteLevel(){
		foreach(AchievementTask task in MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.inProgressAchievementLevel.tasks){
			CompleteTask(task);
		}
	}

	/// <summary>
	/// Completes the type of the task for debug perpose.
	/// </summary>
	/// <param name="taskType">Task type.</param>
	public static void CompleteTask(ChallengeType taskType){
		foreach(AchievementTask task in MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.inProgressAchievementLevel.tasks){
			if(task.TaskType == taskType)
				CompleteTask(task);
		}
	}

	/// <summary>
	/// Completes the task for debug.
	/// </summary>
	/// <param name="task">Task.</param>
	public static void CompleteTask(AchievementTask task){
		ChallengeTracker.Instance.debugMakeComplete(task.taskId);
	}

	/// <summary>
	/// Resets all the achievement, where they are back to having no progress.
	/// </summary>
	public static void ResetLevel(){
		// Must be set before the server reset so the profile response it triggers is skipped.
		resetHackUsed = true;
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.indexOfCurrentLevel = 0;
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.indexOfLevelInProgress = 1;
		// Level 0 counts as done and level 1 is the one in progress, the same defaults
		// LoadCurrentState uses.
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.inProgressAchievementLevel = new AchievementLevel(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.achievementsDefinition.levels[MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.indexOfLevelInProgress].ToString(), true);
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.SubscribeToCurrentChallenges();
		MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.SaveCurrent();
		NotificationCenter.DefaultCenter.PostNotification(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance, OnTaskCompleted, null);
		SocialManager.Instance.ResetPlayer(new System.Collections.Generic.List<string>(){"achievement_level"});
	}
#endregion

	void LoadCurrent(){
		// The saved task progress is used only while a later level remains; otherwise the level is
		// rebuilt from its definition.
		if (PlayerPrefs.HasKey(KEY_current_save) && indexOfCurrentLevel < indexOfLevelInProgress) {
			inProgressAchievementLevel = new AchievementLevel(PlayerPrefs.GetString(KEY_current_save), false);
		} else {
			inProgressAchievementLevel = new AchievementLevel(achievementsDefinition.levels[indexOfLevelInProgress].ToString(), indexOfCurrentLevel < indexOfLevelInProgress);
		}

		// One level handling for the end of the list.
		if (indexOfCurrentLevel == indexOfLevelInProgress) {
			inProgressAchievementLevel.completed = true;
			inProgressAchievementLevel.tasks = new AchievementTask[0];
		}
	}

	void SaveCurrent(){
		PlayerPrefs.SetInt(KEY_level_current, indexOfCurrentLevel);
		PlayerPrefs.SetInt(KEY_level_inprogress, indexOfLevelInProgress);
		// The level is stored as its string form, which LoadCurrent reads back with the
		// AchievementLevel constructor.
		PlayerPrefs.SetString(KEY_current_save, inProgressAchievementLevel.ToString());
		PlayerPrefs.Save();
	}
}
