// Shows a progressive jackpot's running total on a label, refreshed every frame. Machines showing the
// high-roller jackpot all follow the one set by initHighRollerJackpot. One that no caller hands a jackpot
// (the machine's own display) shows the current machine's, and hides when that machine has no progressive jackpot.
using UnityEngine;

public class UIJackpot : MonoBehaviour
{
	private static ProgressiveJackpot highRollerJackpot;

	public ProgressiveJackpot jackPot;
	public bool isHighRollerJackpot = false;
	public UILabel totalLabel;
	// What Show turns on and off; the object itself when unset.
	public GameObject displayRoot;

	public static void initHighRollerJackpot(ProgressiveJackpot jackpot)
	{
		highRollerJackpot = jackpot;
	}

	private ProgressiveJackpot Shown
	{
		get { return isHighRollerJackpot && highRollerJackpot != null ? highRollerJackpot : jackPot; }
	}

	void Start()
	{
		LevelDefinition level = LevelManager.CurrentLevel;
		if (jackPot != null || level == null)
		{
			return;
		}
		if (level.progressiveJackPot)
		{
			jackPot = JackPots.GetJackpotFromLevelName(level.levelName, level.jackpotSeed, false);
			Init();
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	public void Init()
	{
		if (totalLabel == null)
		{
			totalLabel = GetComponentInChildren<UILabel>();
		}
		// A jackpot nobody has started yet (no total) loads its rate and reset from the knobs first.
		if (Shown != null && string.IsNullOrEmpty(Shown.TotalText))
		{
			Shown.DataReady();
		}
		Refresh();
	}

	// Shows the total again from the jackpot's current value.
	public void ResetTotal()
	{
		if (Shown != null)
		{
			Shown.Update();
		}
		Refresh();
	}

	public void Show(bool show, float delay)
	{
		if (delay > 0f && gameObject.activeInHierarchy)
		{
			StartCoroutine(ShowLater(show, delay));
			return;
		}
		NGUITools.SetActive(displayRoot != null ? displayRoot : gameObject, show);
	}

	private System.Collections.IEnumerator ShowLater(bool show, float delay)
	{
		yield return new WaitForSeconds(delay);
		Show(show, 0f);
	}

	void Update()
	{
		if (Shown != null)
		{
			Shown.Update();
		}
		Refresh();
	}

	private void Refresh()
	{
		if (totalLabel != null && Shown != null)
		{
			totalLabel.text = Shown.TotalText;
		}
	}
}
