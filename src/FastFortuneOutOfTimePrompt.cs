/*
 * Displays the challenge reward and current progress, positioned at the challenge manager's
 * transform each time it opens. Closing hides the challenge HUD, while adding time opens the
 * extra-time purchase window.
 */
using UnityEngine;

public class FastFortuneOutOfTimePrompt : MonoBehaviour 
{
	[SerializeField]
	private UILabel amountLabel;
	[SerializeField]
	private GameObject ootCloseButton;
	[SerializeField]
	private GameObject addTimeButton;
	[SerializeField]
	private WorldToScreenSpaceAnchor spaceAnchor;

	[SerializeField]
	private UISlider[] progressSliders = new UISlider[2];

	#region Unity Callbacks
	private void Awake()
	{
		UIEventListener.Get(addTimeButton).onClick	+= OnClickAddTime;
		UIEventListener.Get(ootCloseButton).onClick	+= OnClickCloseOOT;
	}

	private void OnEnable()
	{
		UpdateUI();
	}
	#endregion

	private void UpdateUI()
	{
		amountLabel.text = MonoSingleton<FastFortuneChallenge>.Instance.WinReward.ToString(Game.numberFormatInt);
		SetSlider(MonoSingleton<FastFortuneChallenge>.Instance.ProgressPercent);
		// Re-anchored on every enable so the popup follows the manager's current position.
		spaceAnchor.anchorTo = MonoSingleton<FastFortuneChallengeManager>.Instance.transform;
		spaceAnchor.Anchor();
	}

	#region UI Callbks
	private void OnClickCloseOOT(GameObject sender)
	{
		MonoSingleton<FastFortuneChallengeManager>.Instance.ToggleHUD(false);
		NGUITools.SetActive(this.gameObject, false);
	}

	private void OnClickAddTime(GameObject sender)
	{
		ConnectionlessPopupManager.EnableWindow<FastFortuneGetChips>();
		NGUITools.SetActive(this.gameObject, false);
	}
	#endregion

	private void SetSlider(float value)
	{
		for (int i = 0; i < progressSliders.Length; i++)
		{
			progressSliders[i].sliderValue = value;
		}
	}
}
