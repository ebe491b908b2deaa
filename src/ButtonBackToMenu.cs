/*
 * Runs a back-to-main-menu button. A click resets the popup flags and walks a chain of pre-quit
 * popups; only when none of them opens does it start a coroutine that schedules the level load and
 * plays the exit tweens. A "LeaveGameScene" notification runs the same chain. The flags record
 * which checks have already run in the current attempt, so a later call continues past them
 * instead of repeating them. ScaleIn plays the reverse of the exit animation, and the forwarder
 * class routes clicks from other UI to this button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonBackToMenu : MonoBehaviour
{
	/// <summary>
	/// Scene name built in Start; ButtonClick stops with an error while it is still empty.
	/// </summary>
	private string level;
	public bool goFullScreen;

	/// <summary>
	/// Seconds each exit tween lasts; the level load is scheduled 0.1 s later, so 0.65 gives a load
	/// after 0.75 s.
	/// </summary>
	private float delay = 0.65f;
	[SerializeField]
	private Vector3 scaleAmount = new Vector3(1.22f, 1.22f, 1f);
	[SerializeField]
	private Vector3 scaleAmount2nd = new Vector3(1.1f, 1.1f, 1f);
	[SerializeField]
	private UITweener.Method easeType = UITweener.Method.EaseIn;

	/// <summary>
	/// Index 1 guards the recoup-losses check, index 0 the tournament confirmation and melty-reel
	/// checks; true means that check already ran in this attempt.
	/// </summary>
	private bool[] popupFlags = new bool[2];

	//fade out variables
	[SerializeField]
	private float fadeTime = 0.2f;
	[SerializeField]
	private GameObject backToMenuButton;
	[SerializeField]
	private GameObject[] TweenThese;
	[SerializeField]
	private GameObject[] scaleIn;
	[SerializeField]
	private GameObject[] scaleOut;
	[SerializeField]
	private GameObject[] scaleOut2nd;
	[SerializeField]
	private UIPanel[] fadePanels;

	public void Awake()
	{
		// Clicks come from backToMenuButton when one is assigned, otherwise from this object.
		UIEventListener.Get(backToMenuButton != null ? backToMenuButton : this.gameObject).onClick += ButtonClick;

		AttemptPopulateScaleOutWithGameControlUI();
		NotificationCenter.DefaultCenter.AddObserver(this, "LeaveGameScene");
	}

	void OnEnable()
	{
		AttemptPopulateScaleOutWithGameControlUI();
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "LeaveGameScene");
	}

	public void Start()
	{
		// For example, a gamePathName of "Slots" gives "Slots_MainMenu", while any name containing
		// "bible" in any letter case maps to "Bible_MainMenu".
		level = App.Configuration.appConfig.gamePathName + "_MainMenu";

		if (App.Configuration.appConfig.gamePathName.ToLower().Contains("bible"))
		{
			level = "Bible_MainMenu";
		}
	}

	/// <summary>
	/// When scaleOut is empty or its first entry is null, the GameControlUI singleton's object is
	/// used, so the exit scaling still has a target. This runs again in OnEnable and before the
	/// exit animation in case the singleton appeared later.
	/// </summary>
	public void AttemptPopulateScaleOutWithGameControlUI()
	{
		if (scaleOut.Length == 0 || scaleOut[0] == null)
		{
			if (MonoSingleton<GameControlUI>.Instance != null && MonoSingleton<GameControlUI>.Instance.gameObject != null)
			{
				scaleOut = new GameObject [] { MonoSingleton<GameControlUI>.Instance.gameObject };
			}
		}
	}

	public void ButtonClick(GameObject sender)
	{
		if (string.IsNullOrEmpty(level))
		{
			Debug.LogError("ButtonBackToMenu - level string is empty. MENU LOAD FAILURE.");
			return;
		}

		// Clearing the flags makes each click start the popup chain from the top.
		for (int iter = 0; iter < popupFlags.Length; ++iter)
		{
			popupFlags[iter] = false;
		}
		CheckPopupsToShowBeforeQuit();
	}

	/// <summary>
	/// Order is recoup-losses, then tournament confirmation, then melty-reel loss aversion. Each
	/// flag is set before its check, so a check runs once per attempt; when a popup opens the
	/// method returns and the menu load waits for another call. The last two share flag 0, so after
	/// the tournament check returns true the melty-reel check is skipped on the next call.
	/// </summary>
	private void CheckPopupsToShowBeforeQuit()
	{
		if (popupFlags[1] == false)
		{
			popupFlags[1] = true;
		
			if (OpenRecoupYourLosses())
			{
				return;
			}
		}

		if (popupFlags[0] == false)
		{
			popupFlags[0] = true;
		
			if (UIBYOCTournamentHandler.confirmBeforeBackToMenu())
			{
				return;
			}

			if (OpenMeltyReelLossAversion())
			{
				return;
			}
		}

		StartCoroutine(OnClickCoroutine());
	}

	/// <summary>
	/// LoadLevel is scheduled with Invoke so it fires after the tweens finish. The later steps are
	/// spread over separate frames: stop auto-spin and pending spins, leave tournament mode, hide
	/// winnings, then either go full screen or start one tween group per frame.
	/// </summary>
	protected IEnumerator OnClickCoroutine()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnMenuLoadingSoon");
		AttemptPopulateScaleOutWithGameControlUI();

		if (delay > 0f) Invoke("LoadLevel", delay + 0.10f);
		else LoadLevel();

		yield return null;

		MonoSingletonSelfGenerating<SlotsEngine>.
				  Instance.CancelAutoAndPending();
		Game.tournamentMode = false;

		MonoSingleton<ReelWinCycler>.Instance.HideWinnings();

		yield return null;

		if (goFullScreen)
			FullScreenManager.Instance.GoFullScreen(true);
		else
		{
			// Slides each object left by one screen width in local units.
			foreach (GameObject g in TweenThese)
				TweenPosition.Begin(g, delay,
				  new Vector3(g.transform.localPosition.x - Screen.width, g.transform.localPosition.y,
				  g.transform.localPosition.z)).method = easeType;
			yield return null;

			foreach (GameObject g in scaleIn)
				TweenScale.Begin(g, delay,
				  new Vector3(0.01f, 0.01f, 0.01f)).method = easeType;
			yield return null;
			foreach (GameObject g in scaleOut)
				TweenScale.Begin(g, delay,
				  new Vector3(g.transform.localScale.x * scaleAmount.x, g.transform.localScale.y * scaleAmount.y, g.transform.localScale.z * scaleAmount.z)).method = easeType;
			yield return null;
			foreach (GameObject g in scaleOut2nd)
				TweenScale.Begin(g, delay,
				  new Vector3(g.transform.localScale.x * scaleAmount2nd.x, g.transform.localScale.y * scaleAmount2nd.y, g.transform.localScale.z * scaleAmount2nd.z)).method = easeType;
			yield return null;

			// Fades start after delay - fadeTime (0.65 - 0.2 = 0.45 s), so they end together with
			// the move and scale tweens.
			Reel2DSymbolsStrip[] fade = FindObjectsOfType(typeof(Reel2DSymbolsStrip)) as Reel2DSymbolsStrip[];
			foreach (UIPanel p in fadePanels)
				TweenAlpha.Begin(p.gameObject, fadeTime, 0f).delay = delay - fadeTime;
			yield return null;
			foreach (Reel2DSymbolsStrip r in fade)
				TweenAlpha.Begin(r.gameObject, fadeTime, 0f).delay = delay - fadeTime;
		}
	}

	private bool OpenMeltyReelLossAversion()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		if (machine.type != SlotMachine.MachineType.MeltyReels)
		{
			return false;
		}

		MeltyReelsSlotMachine meltyMachine = (MeltyReelsSlotMachine)machine;
		if (meltyMachine == null)
		{
			return false;
		}

		// The loss-aversion popup opens once the melted symbol count reaches half of the target
		// count.
		if (meltyMachine.meltedSymbolCount >= meltyMachine.meltedSymbolTargetCount / 2)
		{
			ConnectionlessPopupManager.EnableWindow<MeltyReelsLossAversion>(128, true);
			return true;
		}

		return false;
	}

	public void LoadLevel()
	{
		// Stores the current level name before loading so it is still available after the scene
		// changes.
		LevelManager.previousLevelPlayed = LevelManager.CurrentLevel.levelName;
		SLCWrapper.LoadLevel(level);
	}

	/// <summary>
	/// Reverses the exit animation. Panels and reel strips fade from 0 to 1. Each scaleOut object
	/// is first enlarged and then tweened back to its earlier scale over delay - delay/12 (0.65
	/// gives about 0.596 s). scaleOut2nd objects do the same over the full delay, skipping null
	/// entries.
	/// </summary>
	public void ScaleIn()
	{
		foreach (UIPanel p in fadePanels)
			TweenAlpha.Begin(p.gameObject, fadeTime, 1f).from = 0f;
		Reel2DSymbolsStrip[] fade = FindObjectsOfType(typeof(Reel2DSymbolsStrip)) as Reel2DSymbolsStrip[];
		foreach (Reel2DSymbolsStrip r in fade)
			TweenAlpha.Begin(r.gameObject, fadeTime, 1f).from = 0f;
		foreach (GameObject g in scaleOut)
		{
			Vector3 tempScale = g.transform.localScale;
			g.transform.localScale = new Vector3(g.transform.localScale.x * scaleAmount.x, g.transform.localScale.y * scaleAmount.y, g.transform.localScale.z * scaleAmount.z);
			TweenScale t = TweenScale.Begin(g, delay - (delay / 12f), tempScale);
			t.method = easeType;
		}
		foreach (GameObject g in scaleOut2nd)
		{
			if (g == null)
				continue;

			Vector3 tempScale = g.transform.localScale;
			g.transform.localScale = new Vector3(g.transform.localScale.x * scaleAmount2nd.x, g.transform.localScale.y * scaleAmount2nd.y, g.transform.localScale.z * scaleAmount2nd.z);
			TweenScale t = TweenScale.Begin(g, delay, tempScale);
			t.method = easeType;
		}
	}

	public void LeaveGameScene(Notification notification)
	{
		CheckPopupsToShowBeforeQuit();
	}

	private bool OpenRecoupYourLosses()
	{
		RecoupYourLossesPopup popup = ConnectionlessPopupManager.GetWindow<RecoupYourLossesPopup>();
		if (popup.ShowRecoupYourLossesPopup())
		{
			return true;
		}

		return false;
	}
}

/// <summary>
///  this is a helper class for UI elements that contain a button that should be routed back to th Back To Menu functionality.
/// </summary>
public class ButtonBackToMenuClickForwarder : MonoBehaviour
{
	/// <summary>
	/// Found in OnEnable and kept once found.
	/// </summary>
	ButtonBackToMenu backToMenu;

	void OnEnable()
	{
		if (backToMenu != null)
		{
			return;
		}

		backToMenu = (ButtonBackToMenu)FindObjectOfType(typeof(ButtonBackToMenu));
	}

	void OnClick()
	{
		// Passes the click to the found menu button as an OnClick message.
		backToMenu.gameObject.SendMessage("OnClick");
	}
}
