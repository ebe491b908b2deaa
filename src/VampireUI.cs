/*
 * Shows a sticky-scatter lock message on the vampire machine, subscribing only when the engine's
 * machine is a VampireSlotMachine. After each spin with spins left until unlock, it slides the
 * message in once, hides the top status bar and fills the label with how many more locked symbols
 * reach ten and how many spins remain. When no spins remain or ten are locked, it slides out and
 * restores the status bar, and full-screen toggles slide the shown message out or back in.
 */
using UnityEngine;

public class VampireUI : MonoBehaviour
{
	private const int SymbolsForBonus = 10;
	/// <summary>
	/// NGUI color markup: the number is red, then the text returns to the pale color, e.g.
	/// "[FF0500]3 [fef699]".
	/// </summary>
	private const string ColorFormat = "[FF0500]{0} [fef699]";

	[SerializeField]
	private TweenPosition vampireLockMessage;
	[SerializeField]
	private UILabel labelMessage;
	private bool shown;

	private VampireSlotMachine vampireMachine;
	
	// Use this for initialization
	void Start()
	{
		vampireMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as VampireSlotMachine;
		if (vampireMachine != null)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
			NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenToggle");
		}
		vampireLockMessage.enabled = false;
	}

	public void OnSpinEnded(Notification n)
	{
		int spinsTilUnlock = vampireMachine.spinsTilUnlock;
		int symbolsNeeded = 0;
		if (spinsTilUnlock > 0)
		{
			if (!shown)
			{
				vampireLockMessage.Play(true);
				MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
				shown = true;
			}

			// E.g. 7 locked symbols leave 3 needed.
			symbolsNeeded = SymbolsForBonus - GetSymbolsLocked();

			// Chooses the singular or plural fallback text by whether one spin remains.
			string displayText = Localization.Localize("vampire_machine_message", spinsTilUnlock == 1 ? "STICKY SCATTERS! [fef699]GET {0} IN {1} SPIN" : "STICKY SCATTERS! [fef699]GET {0} IN {1} SPINS",
			                                   spinsTilUnlock == 1);
			labelMessage.text = string.Format(displayText,
			                                  string.Format(ColorFormat, symbolsNeeded),
			                                  string.Format(ColorFormat, spinsTilUnlock));
		}
		// symbolsNeeded stays 0 when no spins remain, so either case slides the message out.
		if (spinsTilUnlock == 0 || symbolsNeeded == 0)
		{
			if (shown)
			{
				vampireLockMessage.Play(false);
				MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);				
				shown = false;
			}
		}
	}

	private void OnFullScreenToggle(Notification n)
	{
		if (!shown)
		{
			return;
		}
		bool isFullScreen = false;
		// Missing data counts as not full screen, which plays the message forward into view.
		if (n.data != null && n.data.Contains("isFullScreen"))
		{
			isFullScreen = (bool)n.data["isFullScreen"];
		}

		vampireLockMessage.Play(!isFullScreen);
		
		MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
	}

	private int GetSymbolsLocked()
	{
		// Counts the true cells across both dimensions of the lock grid.
		int xLen = vampireMachine.symbolsLocked.GetLength(0);
		int yLen = vampireMachine.symbolsLocked.GetLength(1);
		int count = 0;
		for (int i = 0; i < xLen; i++)
		{
			for (int j = 0; j < yLen; j++)
			{
				if (vampireMachine.symbolsLocked[i, j])
				{
					count++;
				}
			}
		}
		return count;
	}
}
