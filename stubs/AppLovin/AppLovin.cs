// Stand-in for the AppLovin SDK's Unity plug-in: a rewarded video loads at once; a shown one is displayed and closed (hidden)
// at once, each event going to the listener the game set, as the native side's would.
using System;
using UnityEngine;

public static class AppLovin
{
	static Action<string> listener;
	static bool rewardedLoaded;

	public static void SetUnityAdListener(Action<string> onEvent) { listener = onEvent; }

	public static void InitializeSdk() { Debug.Log("AppLovin: SDK initialized"); }

	public static void LoadRewardedInterstitial()
	{
		rewardedLoaded = true;
		Send("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

	public static void ShowRewardedInterstitial()
	{
		if (!rewardedLoaded)
		{
			Send("LOADREWARDEDFAILED");
			return;
		}
		rewardedLoaded = false;
		Debug.Log("AppLovin: rewarded video shown");
		Send("DISPLAYEDREWARDED");
		Debug.Log("AppLovin: rewarded video closed");
		Send("HIDDENREWARDED");
	}

	static void Send(string appLovinEvent)
	{
		if (listener != null) listener(appLovinEvent);
	}
}
