/*
 * Hides the gift info button at Start. On each OnDataReady it shows the button only when
 * VipFridayGift exists and ShowVipFridayButton is true.
 */
using UnityEngine;

public class VipFridayGiftButton : MonoBehaviour {
	[SerializeField] private GameObject vipGiftInfoButton;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	void Start()
	{
		NGUITools.SetActive(vipGiftInfoButton, false);
	}

	private void OnDataReady()
	{
		if (MonoSingleton<VipFridayGift>.Instance != null)
		{
			NGUITools.SetActive(vipGiftInfoButton, MonoSingleton<VipFridayGift>.Instance.ShowVipFridayButton);
		}
	}
}
