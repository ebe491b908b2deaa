/*
 * Tracks a run of missed spins on the buffalo machine and shows it as X marks in the primary win
 * label. The first spin end with misses hides the top status bar and slides the message in, and a
 * later spin with no misses reverses both. When the minigame credit value is positive, the
 * cash-back group shows for 2 s, then AnimationEnd cashes out the base coin stacks toward the coin
 * destination.
 */
using UnityEngine;
using System.Text;

public class ThunderBuffaloCashBackUI : MonoBehaviour
{
	[SerializeField]
	private TweenPosition topMessageGroup;
	[SerializeField]
	private GameObject cashBackGroup;

	private static string SPACES = "    ";
	private static int MAX_X = 5;
	private ThunderBuffaloSlotMachine thunderBuffaloMachine;
	private bool firstLoss = false;

	private void Start()
	{
		thunderBuffaloMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as ThunderBuffaloSlotMachine;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		Reset();
	}

	private void Reset()
	{
		topMessageGroup.enabled = false;
		NGUITools.SetActive(cashBackGroup, false);
	}
	
	private void OnSpinStarted()
	{
		if (thunderBuffaloMachine.numMisses > 0)
		{
		}
	}

	private void OnSpinEnded()
	{
		if (thunderBuffaloMachine.numMisses > 0)
		{
			if (!firstLoss)
			{
				MonoSingleton<GameControlUI>.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
				topMessageGroup.Play(true);
				firstLoss = true;
			}

			if (thunderBuffaloMachine.minigameHitCreditValue > 0.0m)
			{
				NGUITools.SetActive(cashBackGroup, false);
				// Switching off first and cancelling the pending AnimationEnd restarts the display
				// and its 2 s timer on repeated hits instead of stacking them.
				CancelInvoke("AnimationEnd");
				NGUITools.SetActive(cashBackGroup, true);
				Invoke("AnimationEnd", 2f);
			}

			SetWinText();
		}
		else if (firstLoss)
		{
			topMessageGroup.Play(false);
			MonoSingleton<GameControlUI>.Instance.ShowStatusBar(ToggleStatusBarPosition.ControlsType.TopStatusBar);
			firstLoss = false;
		}
	}

	private void AnimationEnd()
	{
		Transform[] tr = TransformPositionManager.Instance.GetPositions("BASE_COIN_STACK_SPAWNS");
		CoinStackManager.Instance.CashOutStacks(tr, TransformPositionManager.Instance.GetPosition("CoinDestination"));
		NGUITools.SetActive(cashBackGroup, false);
		SetWinText();
	}

	[SerializeField]
	private Color xTextColor = new Color(1,1,1,1);
	private void SetWinText()
	{	
		var sb = new StringBuilder();
		// Five slots joined by four spaces, e.g. numMisses 2 gives "X", "X", then two double-space
		// blanks that keep the spacing; more than five misses still show five X.
		for (int i = 0; i < MAX_X; i++)
		{
			if (i < thunderBuffaloMachine.numMisses)
			{
				sb.Append("X");
			}else{
				sb.Append("  ");
			}
			if (i < MAX_X - 1)
			{
				sb.Append(SPACES);
			}else{
				// The last slot ends with a single space instead of the four-space gap.
				sb.Append(" ");
			}
		}
		
		MonoSingleton<WinValueDisplay>.Instance.UpdateWinLabelText(WinValueDisplay.E_LABEL_TYPE.PRIMARY, sb.ToString(),xTextColor);
	}
	
}
