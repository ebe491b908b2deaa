// The bonus wheel's buy page: a failed spin purchase gives the player the buy buttons back.
using System;
using UnityEngine;

public class BonusWheelBuyWindow : MonoBehaviour
{
	private static BonusWheelBuyWindow openWindow;

	/// <summary>Called when a spin purchase fails.</summary>
	public static Action onPurchaseFail = () =>
	{
		if (openWindow != null)
		{
			openWindow.ShowBuyButtons(true);
		}
	};

	public GameObject[] buyButtons = new GameObject[0];

	void OnEnable()
	{
		openWindow = this;
		ShowBuyButtons(true);
	}

	void OnDisable()
	{
		if (openWindow == this)
		{
			openWindow = null;
		}
	}

	public void ShowBuyButtons(bool show)
	{
		foreach (GameObject button in buyButtons)
		{
			if (button != null)
			{
				NGUITools.SetActive(button, show);
			}
		}
	}
}
