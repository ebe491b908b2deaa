/*
 * Wires the debug tweak panel's buttons and checkboxes to their actions in Start through NGUI
 * event listeners. Panel buttons activate a debug readout panel and hide the tweak panel.
 * Checkboxes copy their checked state into the reel display flag or into the visibility of the FPS
 * and memory panels. The two cheat checkboxes call a toggle and then re-read the resulting flag.
 */
using UnityEngine;

// contains a list of all buttons and panels related to debug features that need to be easily toggleable
public class DebugToggleables : MonoBehaviour
{
	// info
	[SerializeField] private UIButton toggleDebugInfoPanel;
	
	// reels
	[SerializeField] private UICheckbox toggleReelsManager;
	
	// fps
	[SerializeField] private UICheckbox toggleFPS;
	[SerializeField] private UIPanel debugFPSPanel;
	
	
	// memory
	[SerializeField] private UICheckbox toggleMemoryUse;
	[SerializeField] private UIPanel debugMemoryPanel;
	
	// debug infobox panel
	[SerializeField] private DebugInfoPanel debugInfoPanel;
	
	// debug slots engine panel
	[SerializeField] private UIButton toggleSlotsEngineButton;
	[SerializeField] private DebugSlotsEngine debugSlotsEngine;
	
	// debug last hit panel
	[SerializeField] private UIButton debugLastHitButton;
	[SerializeField] private DebugLastHit debugLastHit;

	// scratcher chances
	[SerializeField] private UICheckbox toggleScratcherIterationButton;

	// windows queue
	[SerializeField] private UIButton debugQueuedWindowsButton;
	[SerializeField] private DebugQueuedWindows debugQueuedWindowsPanel;

	// tutorials queue
	[SerializeField] private UIButton debugQueuedTutorialsButton;
	[SerializeField] private DebugTutorialQueueEvents debugQueuedTutorialsPanel;

	//zc
	[SerializeField] private UICheckbox dubZilchCheat;

	void Start ()
	{
		// Every control subscribed here is dereferenced, so each one must be assigned in the
		// inspector; otherwise Start throws before the remaining controls are wired.
		UIEventListener.Get(toggleDebugInfoPanel.gameObject).onClick += OnClickDebugInfoPanel;
		UIEventListener.Get(debugQueuedWindowsButton.gameObject).onClick += OnClickDebugQueuedWindows;
		UIEventListener.Get(debugQueuedTutorialsButton.gameObject).onClick += OnClickDebugTutorials;
		UIEventListener.Get(toggleSlotsEngineButton.gameObject).onClick += OnClickDebugSlotsEngine;

		UIEventListener.Get(toggleReelsManager.gameObject).onClick 	 += OnToggleReelsManager;

		UIEventListener.Get(toggleFPS.gameObject).onClick			 += OnToggleFPS;
		UIEventListener.Get(toggleMemoryUse.gameObject).onClick		 += OnToggleMemoryUse;
		
		UIEventListener.Get(dubZilchCheat.gameObject).onClick		 += OnDubZilchCheat;
		
		UIEventListener.Get(debugLastHitButton.gameObject).onClick	 += OnClickDebugLastHit;

		UIEventListener.Get(toggleScratcherIterationButton.gameObject).onClick += OnToggleScratcherIteration;
	}

	private void OnToggleReelsManager(GameObject sender)
	{
		// Copies the checkbox state straight into the reel manager's debug display flag.
		ReelsManager.Instance.debugReelDisplay = toggleReelsManager.isChecked;
	}

	private void OnToggleFPS(GameObject sender)
	{
		// An unassigned panel is skipped quietly, unlike the panel buttons below, which log an
		// error.
		if (debugFPSPanel)
		{
			NGUITools.SetActive(debugFPSPanel.gameObject,toggleFPS.isChecked);
		}
	}

	private void OnToggleMemoryUse(GameObject sender)
	{
		if (debugMemoryPanel)
		{
			NGUITools.SetActive(debugMemoryPanel.gameObject,toggleMemoryUse.isChecked);
		}
	}
	
	/// <summary>
	/// Activating the panel's object lets its own Start and Update run. The tweak panel is then
	/// hidden through its singleton, which must exist at this point.
	/// </summary>
	private void OnClickDebugInfoPanel(GameObject sender)
	{
		if (debugInfoPanel)
		{
			NGUITools.SetActive(debugInfoPanel.gameObject,true);
			DebugTweakPanel.Instance.ShowDebugTweakPanel(false);
		}
		else
		{
			Debug.LogError("Couldnt find debugInfoPanel. No cheats for you!");
		}
	}

	private void OnClickDebugQueuedWindows(GameObject sender)
	{
		if (debugQueuedWindowsPanel)
		{
			NGUITools.SetActive(debugQueuedWindowsPanel.gameObject,true);
			DebugTweakPanel.Instance.ShowDebugTweakPanel(false);
		}
		else
		{
			Debug.LogError("Couldnt find debugQueuedWindowsPanel. Haha, no window info for you!");
		}
	}

	/// <summary>
	/// Uses the same pattern for the tutorial queue readout.
	/// </summary>
	private void OnClickDebugTutorials(GameObject sender)
	{
		if (debugQueuedTutorialsPanel)
		{
			NGUITools.SetActive(debugQueuedTutorialsPanel.gameObject,true);
			DebugTweakPanel.Instance.ShowDebugTweakPanel(false);
		}
		else
		{
			Debug.LogError("Couldnt find debugQueuedTutorialsPanel. Haha, no window info for you!");
		}
	}

	private void OnDubZilchCheat(GameObject sender)
	{
		// The checkbox is set from the cheat flag after the toggle, so it shows the flag's real
		// state rather than the state left by its own click.
		Game.DubZilch.CheatToggle();
		dubZilchCheat.isChecked = Game.DubZilch.cheat;
	}

	private void OnClickDebugSlotsEngine(GameObject sender)
	{
		if (debugSlotsEngine)
		{
			NGUITools.SetActive(debugSlotsEngine.gameObject,true);
			DebugTweakPanel.Instance.ShowDebugTweakPanel(false);
		}
		else
		{
			Debug.LogError("Couldnt find debugQueuedWindowsPanel. Haha, no window info for you!");
		}
	}

	private void OnClickDebugLastHit(GameObject sender)
	{
		if (debugLastHit)
		{
			NGUITools.SetActive(debugLastHit.gameObject,true);
			DebugTweakPanel.Instance.ShowDebugTweakPanel(false);
		}
		else
		{
			Debug.LogError("Couldnt find debugLastHit. Haha, no window info for you!");
		}
	}

	private void OnToggleScratcherIteration(GameObject sender)
	{
		// As with DubZilch, the checkbox is re-synced from the scratch-card flag after the toggle,
		// and the new value is logged.
		DebugTweakPanel.Instance.ToggleScratcherIteration();
		toggleScratcherIterationButton.isChecked = ScratchCardHandler.toggleIter;
		Debug.Log("ToggleScratcherIteration: " + ScratchCardHandler.toggleIter);
	}
}
