// The company-device debug panel: shows or hides its window and its level and language selectors, and switches debug options.
using UnityEngine;

public class DebugTweakPanel : MonoSingleton<DebugTweakPanel>
{
	public GameObject window;
	public GameObject levelSelector;
	public GameObject languageSelector;
	public Vector3 centerPosition = Vector3.zero;

	public void ShowDebugTweakPanel(bool show)
	{
		if (window != null)
		{
			NGUITools.SetActive(window, show);
		}
	}

	public void CenterWindowPosition()
	{
		if (window != null)
		{
			window.transform.localPosition = centerPosition;
		}
	}

	public void ShowLevelSelector(bool show)
	{
		if (levelSelector != null)
		{
			NGUITools.SetActive(levelSelector, show);
		}
	}

	public void ShowLanguageSelector(bool show)
	{
		if (languageSelector != null)
		{
			NGUITools.SetActive(languageSelector, show);
		}
	}

	/// <summary>Switches the scratch card handler between its normal and its iterating test picks.</summary>
	public void ToggleScratcherIteration()
	{
		ScratchCardHandler.toggleIter = !ScratchCardHandler.toggleIter;
	}
}
