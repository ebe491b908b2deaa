// The tooltip about the progressive jackpot: its current value, updated while it shows, and a close
// button.
using UnityEngine;

public class ProgressiveJackpotTooltip : MonoBehaviour
{
	public UILabel jackpotLabel;
	public GameObject closeButton;

	void Awake()
	{
		if (closeButton != null)
		{
			UIEventListener.Get(closeButton).onClick += go => NGUITools.SetActive(gameObject, false);
		}
	}

	void Update()
	{
		if (jackpotLabel != null && Game.currentJackpot != null)
		{
			jackpotLabel.text = Game.currentJackpot.TotalText;
		}
	}
}
