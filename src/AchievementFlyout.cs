/*
 * Shows the achievement level currently in progress as a popup, with its number, name, a
 * completed/total task count and one plate per task. On each enable it reads the level from the
 * AchievementLevelingManager singleton and fills the labels and plates. It then hides plates that
 * are not set and shrinks the background when the level has fewer than four tasks. SetupContent
 * places the content and pointer from a LogicTransform chosen by the caller. Pressing the close
 * button or clicking the flyout deactivates it and posts OnCloseAchievementFlyout. LogicTransform
 * only holds one placement preset.
 */
using UnityEngine;

public class AchievementFlyout : MonoBehaviour {

	/// <summary>
	/// Notification name posted on close; AchievementLevelUIHandler observes it to clear its
	/// one-flyout-at-a-time flag.
	/// </summary>
	public const string OnCloseAchievementFlyout = "OnCloseAchievementFlyout";

	/// <summary>
	/// Layout
	/// </summary>
	[SerializeField] private UILabel ProgressLabel;
	[SerializeField] private UILabel NextLevelLabel;
	[SerializeField] private UILabel NextLevelName;
	[SerializeField] private GameObject CloseButton;
	[SerializeField] private GameObject BG;

	/// <summary>
	/// Reposition and Resize
	/// </summary>
	[SerializeField, Header("Reposition and Resize")] private Transform Content;
	[SerializeField] private Transform Pointer;
	[SerializeField] private Vector3[] FlyoutPosition = new Vector3[2];
	[SerializeField] private Vector3[] FlyoutScale = new Vector3[2];
	[SerializeField] private float[] newPointerPos = new float[] { 115f, -82f, -155f };

	/// <summary>
	/// Achievement Level Display
	/// </summary>
	[SerializeField, Header("Achievement Level Display")] private AchievementLevelIcon iconDisplay;
	/// <summary>
	/// Task plates filled in the level's task order, plate i from task i.
	/// </summary>
	[SerializeField] private AchievementTaskPlate[] levelTasks = new AchievementTaskPlate[4];
	/// <summary>
	/// Task count of the level in progress, set in OnEnable and read by AdjustHeightToFit to size
	/// the background.
	/// </summary>
	private int numOfAchievements;
	/// <summary>
	/// Background transform captured in Awake so every resize starts from the size and position set
	/// in the editor.
	/// </summary>
	private Vector3 bgBaseScale;
	private Vector3 bgBasePosition;

	/// <summary>
	/// Half of this, 4, is the task count the background is sized for at full height.
	/// </summary>
	private const int numOfAchvTypes = 8;
	/// <summary>
	/// For each task below four, the background loses 90 units of height and moves up 46 units.
	/// </summary>
	private const float bgScaleStep = 90f;
	private const float bgPosStep = 46f;

	private const int InPlayerProfile = 0;
	private const int InGame = 1;
	private const int InLobby = 2;

	void Awake()
	{
		// Subscribed once in Awake, so repeated enables do not add more close handlers.
		UIEventListener.Get (CloseButton).onClick += CloseFlyoutAndToast;
		bgBaseScale = BG.transform.localScale;
		bgBasePosition = BG.transform.localPosition;
	}


	/// <summary>
	/// Called by AchievementLevelUIHandler with a preset before the flyout is activated.
	/// </summary>
	public void SetupContent(LogicTransform desiredTransform)
	{
		Content.localPosition = desiredTransform.position;
		Content.localScale = desiredTransform.scale;
		Pointer.localPosition = desiredTransform.tabPosition;
		NGUITools.SetActive (CloseButton, desiredTransform.withCloseButton);
		NGUITools.SetActive (Pointer.gameObject, desiredTransform.withPointer);
	}

	void OnEnable()
	{
		// Must be read before AssignAchievementTypesAndValues, whose call chain ends in
		// AdjustHeightToFit, which uses this count.
		numOfAchievements = MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.tasks.Length;
		AssignAchievementTypesAndValues ();

		iconDisplay.SetLevel (MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgressIndex);
	}

	void UpdateProgressLabel(AchievementLevel levelToDisplay)
	{
		// For a level with no tasks the label is hidden, though "0/0" is still written below.
		if(levelToDisplay.tasks.Length == 0)
		{
			NGUITools.SetActive (ProgressLabel.gameObject, false);
		}
		else{
			NGUITools.SetActive (ProgressLabel.gameObject, true);
		}

		int numOfCompleted = 0;
		foreach(AchievementTask t in levelToDisplay.tasks)
			if(t.completed)
				numOfCompleted++;

		// For example, 2 of 3 tasks completed gives "2/3".
		ProgressLabel.text = string.Format ("{0}/{1}", numOfCompleted, levelToDisplay.tasks.Length);
	}
		
	void CloseFlyoutAndToast(GameObject sender)
	{
		NGUITools.SetActive (this.gameObject, false);
		NotificationCenter.DefaultCenter.PostNotification (this, OnCloseAchievementFlyout);
	}

	void OnClick()
	{
		// A click on the flyout itself also closes it; the sender argument is not read, so null is
		// passed.
		CloseFlyoutAndToast (null);
	}

	void AssignAchievementTypesAndValues()
	{
		AchievementLevel nextLevel = MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress;
		NextLevelLabel.text = MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgressIndex.ToString();
		NextLevelName.text = nextLevel.Name;

		UpdateProgressLabel (nextLevel);

		var nextLevelTasks = nextLevel.tasks;
		// Only the first tasks.Length plates get Setup; DisplayOnlySetTasks then shows or hides
		// every plate by its set flag.
		for (int i = 0; i < nextLevelTasks.Length; i++) 
		{
			levelTasks [i].Setup (nextLevelTasks [i]);
		}
		DisplayOnlySetTasks ();
	}

	void DisplayOnlySetTasks()
	{
		foreach (AchievementTaskPlate aTP in levelTasks) 
		{
			NGUITools.SetActive (aTP.gameObject, aTP.set);
		}
		AdjustHeightToFit ();
	}

	void AdjustHeightToFit()
	{
		// Worked example: a level with 2 tasks gives removedTasks = 4 - 2 = 2, so the scale y
		// drops by 180 and the position y rises by 92.
		int removedTasks = numOfAchvTypes / 2 - numOfAchievements;
		// Applied to the transform the background had at start, so each enable gives the same result.
		BG.transform.localScale = bgBaseScale;
		BG.transform.localPosition = bgBasePosition;
		// With four or more tasks the base transform restored above is kept, so the background
		// only shrinks and never grows.
		if (numOfAchievements < numOfAchvTypes / 2) {
			BG.transform.localScale = new Vector3 (bgBaseScale.x, 
				bgBaseScale.y - (bgScaleStep * removedTasks), bgBaseScale.z);
			BG.transform.localPosition = new Vector3 (bgBasePosition.x, 
				bgBasePosition.y + (bgPosStep * removedTasks), bgBasePosition.z);
		}
	}

}

public class LogicTransform
{
	public Vector3 scale;
	public Vector3 position;
	public string layer;
	public bool withCloseButton;
	public bool withPointer;
	public Vector3 tabPosition;

	public LogicTransform(string layer, Vector3 position, Vector3 scale, bool withCloseButton, bool withPointer, Vector3 tabPosition)
	{
		this.layer = layer;
		this.position = position;
		this.scale = scale;
		this.withCloseButton = withCloseButton;
		this.withPointer = withPointer;
		this.tabPosition = tabPosition;
	}
}
