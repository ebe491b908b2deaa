// The Fortunate Wheel popup: shows the wheel prize the machine's wheel symbol won, then closes by itself.
using UnityEngine;

public class FortunateWheelPopup : MonoBehaviour
{
	public UILabel prizeLabel;
	public float displaySeconds = 3f;

	void OnEnable()
	{
		if (prizeLabel != null)
		{
			prizeLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameHitCreditValue.ToString(Game.numberFormatInt);
		}
		CancelInvoke("Close");
		Invoke("Close", displaySeconds);
	}

	void OnClick()
	{
		Close();
	}

	private void Close()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
