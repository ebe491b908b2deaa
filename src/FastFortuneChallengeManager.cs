// The Fast Fortune challenge's screen parts: its HUD with timer and progress bar, and the explain and success popups; the
// out-of-time popup is the window that the add-time offer also returns to.
using UnityEngine;

public class FastFortuneChallengeManager : MonoSingleton<FastFortuneChallengeManager>
{
	public GameObject hud;
	public UILabel timerLabel;
	public UISlider progressSlider;
	public GameObject explainPopup;
	public GameObject winSuccessPopup;

	public void ToggleHUD(bool show)
	{
		if (hud != null)
		{
			NGUITools.SetActive(hud, show);
		}
	}

	public void SetTimerLabel(string text)
	{
		if (timerLabel != null)
		{
			timerLabel.text = text;
		}
	}

	/// <summary>Progress from 0 to 1.</summary>
	public void SetSlider(float progress)
	{
		if (progressSlider != null)
		{
			progressSlider.sliderValue = Mathf.Clamp01(progress);
		}
	}

	public void ExplainFeature()
	{
		Show(explainPopup);
	}

	public void ShowWinSuccess()
	{
		Show(winSuccessPopup);
	}

	public void ShowOutOfTime()
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneOutOfTimePrompt>();
	}

	private static void Show(GameObject popup)
	{
		if (popup != null)
		{
			OtherWindowsManager.Instance.ShowWindow(popup, 128);
		}
	}
}
