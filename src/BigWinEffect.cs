// The big win popup: counts up the big win for a few seconds, then hands the spin back to the reels (removes their overlay and runs their win wrap-up).
using UnityEngine;

public class BigWinEffect : MonoBehaviour
{
	/// <summary>The big win the popup shows; set by the reels before it opens.</summary>
	public static decimal FinalCreditPayout;

	public UILabel amountLabel;
	public float displaySeconds = 3f;
	/// <summary>Coin stacks fly after the popup.</summary>
	public bool showCoinStack = true;

	void OnEnable()
	{
		if (amountLabel != null)
		{
			amountLabel.text = FinalCreditPayout.ToString(Game.numberFormatInt);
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
		CancelInvoke("Close");
		if (!gameObject.activeSelf)
		{
			return;
		}
		NGUITools.SetActive(gameObject, false);
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay("ReelsManager.PlayWinEffects");
		if (MonoSingleton<ReelsManager>.Instance != null)
		{
			MonoSingleton<ReelsManager>.Instance.Invoke("WinPost", 0f);
		}
	}
}
