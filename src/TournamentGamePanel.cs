/*
 * Drives one tournament panel. SetUpPanel fills in the name, prize pool, player count and end
 * time, and places the available machines in fixed logo slots. It then marks the panel as
 * initialized, so the FrameSkipper update starts refreshing the countdown. The plus and minus
 * buttons, hooked up while the panel is enabled, tween the gold panel's x scale between the
 * bgWidthLimits ends. Each tween step maps that scale to a grid cell width within gridWidthLimits,
 * and completion snaps to the exact end and swaps which button shows. LaunchMachine starts the
 * named machine from the lobby map or from inside another machine.
 */
using UnityEngine;
using System.Collections.Generic;
using ProgressiveCore;
using TMPro;
using Com.Scheduler;

public class TournamentGamePanel : FrameSkipper
{

	public Vector2 gridWidthLimits = Vector2.zero;
	public Vector2 bgWidthLimits = Vector2.zero;

	public UILabel tournamentLabel;
	public UILabel prizePoolLabel;
	public UILabel playersLabel;
	public UILabel timeLeftLabel;
	public UIGrid gameGrid;

	public UISprite goldPanel;

	public GameObject arrowGroup;
	public GameObject plusButton;
	public GameObject minusButton;

	private string tournamentName = string.Empty;

	/// <summary>
	/// These are fixed slots for machine logos, and their count caps how many machines the panel
	/// can show. Start hands each one this panel and its slot index.
	/// </summary>
	public LaunchTournamentButton[] logoObjects = new LaunchTournamentButton[0];

	System.DateTime timeStamp;

	bool hasInitialized = false;
	/// <summary>
	/// Records whether the gold panel ended expanded. It is set only when a tween completes, and it
	/// decides the lock state of logos that SetActiveGameList fills.
	/// </summary>
	bool isExpanded = false;

	public float tweenProgress { get; set; }

	void Start()
	{
		for (int i = 0; i < logoObjects.Length; i++)
		{
			logoObjects[i].init(this, i);
		}
	}

	void OnEnable()
	{
		// Handlers are added on enable and removed on disable, so re-enabling the panel never
		// attaches a second click handler.
		Register();
	}

	void OnDisable()
	{
		Unregister();
	}

	protected override void UpdateLogic()
	{

		if (!hasInitialized)
			return;

		CalculateTime();
    }

	void Register()
	{
		UIEventListener.Get(plusButton).onClick += PlusButton;
		UIEventListener.Get(minusButton).onClick += MinusButton;
	}

	void Unregister()
	{
		UIEventListener.Get(plusButton).onClick -= PlusButton;
		UIEventListener.Get(minusButton).onClick -= MinusButton;
	}

	public void SetUpPanel(string tourneyName, decimal prizePool, int players, System.DateTime timeLeft, List<string> machineList)
	{
		tournamentLabel.text = tourneyName;
		tournamentName = tourneyName;

		prizePoolLabel.text = prizePool.ToString(Game.numberFormatInt);
		playersLabel.text = players.ToString();
		timeStamp = timeLeft;

		SetActiveGameList(machineList);
		hasInitialized = true;
	}

	void SetActiveGameList(List<string> machineList)
	{

		//first scroll through the list and remove all machines that aren't avaiilable
		List<string> filteredList = new List<string>();
		foreach (string machineName in machineList)
		{
			if (LevelManager.IsMachineTrulyAvailable(machineName))
			{
				filteredList.Add(machineName);
			}
		}


		//first set up all the machines with a level, and if we don't have one
		//for a spot, simply disable the object
		for (int i = 0; i < logoObjects.Length; i++)
		{
			// Available machines keep their list order. With 5 slots and 3 available machines,
			// slots 0 to 2 get levels and slots 3 and 4 are hidden; machines beyond the slot count
			// are not shown.
			if (i < filteredList.Count)
			{
				logoObjects[i].setLevel(filteredList[i]);
				NGUITools.SetActive(logoObjects[i].gameObject, true);
				logoObjects[i].ToggleVipLocks(isExpanded);
			}
			else
			{
				NGUITools.SetActive(logoObjects[i].gameObject, false);
			}
		}

		gameGrid.Reposition(false);
	}

	void CalculateTime()
	{

		// Whole days are counted into the hours, so 1 day 2 h 5 min shows as 26:05:00.
		System.TimeSpan diff = timeStamp - System.DateTime.Now;

		//we still have some time left
		if (diff.CompareTo(System.TimeSpan.Zero) >= 0)
		{
			timeLeftLabel.text = ((int)diff.TotalHours).ToString() + ":" + diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00");
		}
		else
		{
			// Once the end time has passed, this branch runs on every update, so the expiry
			// notification is posted again each time.
			timeLeftLabel.text = "[ff0000]0:00:00[-]";

			//notify that the tournament has expired
			NotificationCenter.DefaultCenter.PostNotification(this, "TournamentExpired");
		}
	}

	void TweenFloat(float start, float end, bool forward)
    {
        // The tween starts from the current scale rather than from the start argument, so
        // reversing partway through continues from wherever the panel is.
        tweenProgress = goldPanel.transform.localScale.x;
        GoTweenConfig tweenConfig = new GoTweenConfig()
            .floatProp("tweenProgress", end)
            .setEaseType(GoEaseType.QuadOut)
            .onUpdate((AbstractGoTween tweenUpdate) => {
                ScaleGoldPanelUI(tweenProgress);
            })
            .onComplete((AbstractGoTween tweenComplete) => {
                OnTweenFloatComplete(forward);
            });

        Go.to(this, 1f, tweenConfig);
    }

    void ScaleGoldPanelUI(float progress)
    {
        // percent is the scale's position between the background limits. With bgWidthLimits (1,
        // 2), gridWidthLimits (100, 200) and progress 1.5, percent is 0.5 and the cell width
        // becomes 150.
        float percent = (progress - bgWidthLimits.x) / (bgWidthLimits.y - bgWidthLimits.x);

        goldPanel.transform.localScale = new Vector3(progress, goldPanel.transform.localScale.y, goldPanel.transform.localScale.z);
        arrowGroup.transform.localPosition = new Vector3(progress, 0, 0);
        float adjCellWidth = (gridWidthLimits.y - gridWidthLimits.x) * percent + gridWidthLimits.x;
        gameGrid.cellWidth = adjCellWidth;
        gameGrid.Reposition(false);
    }

    void OnTweenFloatComplete(bool forward)
	{
		//if the gold panel is big, show the reverse icon
		NGUITools.SetActive(minusButton, forward);
		NGUITools.SetActive(plusButton, !forward);
		isExpanded = forward;
		goldPanel.transform.localScale = new Vector3(forward ? bgWidthLimits.y : bgWidthLimits.x, goldPanel.transform.localScale.y, goldPanel.transform.localScale.z);
        arrowGroup.transform.localPosition = new Vector3(forward ? bgWidthLimits.y : bgWidthLimits.x, 0, 0);
        gameGrid.cellWidth = forward ? gridWidthLimits.y : gridWidthLimits.x;
		gameGrid.Reposition(false);

		// Locks are switched on only after expansion finishes, while MinusButton clears them as
		// soon as the collapse starts.
		if(forward)
		{
			for(int i = 0; i < logoObjects.Length; i++)
			{
				logoObjects[i].ToggleVipLocks(true);
			}
		}
	}

    void MinusButton(GameObject sender)
    {
        // Both buttons kill tweens on this component, which TweenFloat targets, so an
        // unfinished tween cannot run beside the new one.
        Go.killAllTweensWithTarget(this);
        TweenFloat(goldPanel.transform.localScale.x, bgWidthLimits.x, false);
		for (int i = 0; i < logoObjects.Length; i++)
		{
			logoObjects[i].ToggleVipLocks(false);
		}
	}

    void PlusButton(GameObject sender)
    {
        Go.killAllTweensWithTarget(this);

        TweenFloat(goldPanel.transform.localScale.x, bgWidthLimits.y, true);
    }

    public void LaunchMachine(string machineName)
    {
        LevelManager levelManager = LevelManager.Instance;

        if (levelManager == null)
        {
			Debug.LogError("Cannot switch machines when starting the game scene in editor, start from the main menu first");
			return;
        }

		CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera,0.3f, CameraManager.Instance.CurrentlyActiveGameObject);

		// From the lobby map the level is launched through a coroutine; anywhere else, the current
		// machine is replaced by the new one.
		if (Game.currentScene == Game.Scene.LobbyBgMap)
		{
			StartCoroutine(MachineStateManager_03.Instance.LaunchLevel(machineName));
		}
		else
		{
			InGameLoadLevel.LoadNewMachineFromMachine(machineName);
		}
	}

}
