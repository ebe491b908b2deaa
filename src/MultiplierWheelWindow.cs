// The multiplier wheel's window: shows the feature's win, sells a spin (one of the store's credit
// packages, priceIndex places from the most expensive) and, once paid, spins the wheel and shows the
// multiplied win. Closing pays the feature.
using UnityEngine;

public class MultiplierWheelWindow : MonoBehaviour
{
	// Which credit package buys a spin, counted from the most expensive one.
	public static int priceIndex = 1;

	private static MultiplierWheelWindow shown;

	public UILabel featureNameLabel;
	public UILabel featureWinLabel;
	public UILabel amountLabel;
	public UILabel multiplierLabel;
	public GameObject spinButton;
	public GameObject closeButton;
	public Transform wheel;

	private bool purchasing;

	void OnEnable()
	{
		shown = this;
		purchasing = false;
		SetLabel(featureNameLabel, MultiplierWheelManager.FeatureName);
		SetLabel(featureWinLabel, MultiplierWheelManager.FeatureWin);
		SetLabel(amountLabel, MultiplierWheelManager.InitialAmount.ToString(Game.numberFormatInt));
		SetLabel(multiplierLabel, string.Empty);
		NGUITools.SetActive(spinButton, true);
		if (spinButton != null)
		{
			UIEventListener.Get(spinButton).onClick = OnSpinClicked;
		}
		if (closeButton != null)
		{
			UIEventListener.Get(closeButton).onClick = OnCloseClicked;
		}
	}

	void OnDisable()
	{
		if (shown == this)
		{
			shown = null;
		}
	}

	// The spin was paid: the wheel turns.
	public static void HandlePurchased(float price)
	{
		if (shown != null)
		{
			shown.SpinWheel();
		}
	}

	public static void HandlePurchaseFailed()
	{
		if (shown != null)
		{
			shown.purchasing = false;
			NGUITools.SetActive(shown.spinButton, true);
		}
	}

	private void OnSpinClicked(GameObject sender)
	{
		if (purchasing)
		{
			return;
		}
		System.Collections.IList packages = PackagesManager.GetPackages(PackagesManager.CREDITS);
		if (packages == null || packages.Count == 0)
		{
			return;
		}
		int index = Mathf.Clamp(packages.Count - 1 - priceIndex, 0, packages.Count - 1);
		purchasing = true;
		NGUITools.SetActive(spinButton, false);
		DefaultHandler<MultiplierWheelPurchaseHandler>.Instance.Purchase(PackagesManager.GetIdByIndex(PackagesManager.CREDITS, index));
	}

	private void SpinWheel()
	{
		purchasing = false;
		decimal reward = MultiplierWheelManager.Spin();
		if (wheel != null)
		{
			wheel.localRotation = Quaternion.Euler(0f, 0f, 360f * Economy.multiplierWheelResultIndex / Mathf.Max(Economy.multiplierWheel.Count, 1));
		}
		SetLabel(multiplierLabel, "x" + MultiplierWheelManager.LastMultiplierValue);
		SetLabel(amountLabel, reward.ToString(Game.numberFormatInt));
	}

	private void OnCloseClicked(GameObject sender)
	{
		MultiplierWheelManager.Close();
		NGUITools.SetActive(gameObject, false);
	}

	private static void SetLabel(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}
}
