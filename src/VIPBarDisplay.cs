// The VIP progress bar: the player's VIP level, the points earned in it and the bar filling towards
// the next level. Refresh moves the bar to the current points over a moment; InstantRefresh jumps.
using UnityEngine;

public class VIPBarDisplay : MonoBehaviour
{
	public UILabel levelLabel;
	public UILabel pointsLabel;
	public UISlider progressBar;
	public float fillTime = 1f;

	private float shownProgress;
	private float targetProgress;

	// Starts from the player's current standing with nothing to animate.
	public void Initialize()
	{
		InstantRefresh();
	}

	public void Refresh()
	{
		UpdateLabels();
		targetProgress = Progress();
	}

	public void InstantRefresh()
	{
		UpdateLabels();
		shownProgress = targetProgress = Progress();
		SetBar(shownProgress);
	}

	void Update()
	{
		if (Mathf.Approximately(shownProgress, targetProgress))
		{
			return;
		}
		// A new level restarts the bar from empty.
		if (targetProgress < shownProgress)
		{
			shownProgress = 0f;
		}
		shownProgress = Mathf.MoveTowards(shownProgress, targetProgress, Time.deltaTime / Mathf.Max(fillTime, 0.01f));
		SetBar(shownProgress);
	}

	private static float Progress()
	{
		VipHandler vip = DefaultHandler<VipHandler>.Instance;
		return vip.IsMaxLevel() ? 1f : Mathf.Clamp01(vip.GetLevelProgressPercent());
	}

	private void UpdateLabels()
	{
		VipHandler vip = DefaultHandler<VipHandler>.Instance;
		if (levelLabel != null)
		{
			levelLabel.text = vip.GetVIPLevel().ToString();
		}
		if (pointsLabel != null)
		{
			pointsLabel.text = vip.IsMaxLevel()
				? vip.TotalPlayerPoints.ToString("#,##0")
				: vip.GetPointsEarnedThisLevel().ToString("#,##0") + " / " + vip.GetTotalPointsToEarnThisLevel().ToString("#,##0");
		}
	}

	private void SetBar(float value)
	{
		if (progressBar != null)
		{
			progressBar.sliderValue = value;
		}
	}
}
