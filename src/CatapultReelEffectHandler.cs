/*
 * Drives the catapult effect on each reel through numbered states. Start registers for the
 * reels-initialized notification and takes one effect per reel from the reel FX. Each new SetState
 * sets up and plays every reel's effect. It reveals all but the last two reels with no locks and
 * hidden foliage, and applies the state to the last two only. The notification returns everything
 * to state 0.
 */
using UnityEngine;

public class CatapultReelEffectHandler : MonoBehaviour
{
	public CatapultReelEffect[] catapultReels = new CatapultReelEffect[5];
	int prevState = -1;

	// Use this for initialization
	void Start ()
	{
		SetupReelFX();
	}

	private void OnReelsInitialized(Notification n)
	{
		// Clearing prevState makes the following SetState(0) run even if state 0 is already the
		// current state.
		prevState = -1;
		SetState(0);
	}

	private void SetupReelFX()
	{
		// The observer is registered by method name, so OnReelsInitialized must keep that exact
		// name.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
		// The inspector-sized array is replaced, so its length follows the machine's reel count
		// rather than the default of five.
		catapultReels = new CatapultReelEffect[SlotsEngine.Instance.machine.numberOfReels];
		for (int i = 0; i < catapultReels.Length; ++i)
		{
			ReelFX.ReelFXTypeCatapultReel fx = ReelsManager.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeCatapultReel>(i);
			if (fx)
				catapultReels[i] = fx.catapultReelEffect;
			else
				Debug.LogError("Unable to get ReelFX ReelFXTypeCatapultReel");
		}
	}

	public void SetState(int state)
	{
		// Repeating the current state returns early, so reveal animations and tweens are not
		// replayed.
		if(state == prevState) return;
		prevState = state;
		
		for (int i = 0; i < catapultReels.Length; ++i)
		{
			catapultReels[i].SetUp(i);
	
			ReelsManager.Instance.reelFX.Play<ReelFX.ReelFXTypeCatapultReel>(i);

			// With five reels, reels 0 to 2 take this branch and reels 3 and 4 go through
			// ApplyState.
			if (i < catapultReels.Length - 2)
			{
				// hide the revolving symbol
				ChangeVisibility(i, false);
	
				// hide the foliage
				HideFoliage(i, true);

				// dont show the locks
				SetLocks(i, false);

			}
			else
			{
				ApplyState(i, state);
			}
		}

	}

	private void ApplyState(int i, int state)
	{
		switch (state)
		{
			case 0: 
			{
				ChangeVisibility(i, true);
				SetLocks(i, true);
				SetMarks(i, 0);
				HideFoliage(i, false);
				break;
			}
			case 1: 
			{
				HideFoliage(i, true);
				SetLocks(i, true);
				SetMarks(i, 0);
				ChangeVisibility(i, true);

				GameControlUI.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);

				break;
			}
			case 2: 
			{
				// With five reels the test is i > 3, so reel 4 shows its full symbol and reel 3
				// plays the animated reveal.
				ChangeVisibility(i, i > (catapultReels.Length - 2) ? true : false);
				SetLocks(i, true);
				SetMarks(i, 1);
				break;
			}
			// State 3 leaves locks and foliage as the previous state set them.
			case 3: 
			{
				ChangeVisibility(i, false);
				SetMarks(i, 2);
				break;
			}
			// Any other state gets only the setup and play already done in SetState.
			default:
				break;
		}
	}

	private void ChangeVisibility(int index, bool isVisible)
	{
		if (isVisible)
		{
			catapultReels[index].ShowFullSymbol();
		}
		else
		{
			catapultReels[index].AnimatedReveal();
		}
	}

	private void SetLocks(int index, bool isActive)
	{
		if (isActive)
		{
			catapultReels[index].ShowLock();
		}
		else
		{
			catapultReels[index].HideLock();
		}
	}

	private void SetMarks(int index, int marks)
	{
		catapultReels[index].SetCheckMarks(marks);
	}

	private void HideFoliage(int index, bool hide)
	{
		catapultReels[index].PlayBrushFoliage(hide);
	}
}
