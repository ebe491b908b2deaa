/*
 * Hooks the continue button in Awake; a click has FreeSpinUI run SpinResults, removes the named
 * SlotsEngine overlay, then deactivates this panel.
 */
using UnityEngine;

public class AtlantisCityResults : MonoBehaviour {

	public UILabel atlantasTotalBonusValue;
	public UILabel atlantasTotalBonusCount;
	public UIButton continueButton;

	void Awake()
	{
		UIEventListener.Get(continueButton.gameObject).onClick += OnContinueClick;
	}

	void OnContinueClick(GameObject sender)
	{
		MonoSingleton<FreeSpinUI>.Instance.SpinResults();
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay("FreeSpinUI.ShowAtlantisResults");
		NGUITools.SetActive(gameObject, false);
	}

}
