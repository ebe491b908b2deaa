using System;
using UnityEngine;

/// <summary>
/// The AppLovin ads network as the game uses it: started with the object that gets its native
/// callbacks, it keeps a rewarded video loaded and shows it, and it is also an analytics destination.
/// </summary>
public class AppLovinWrapper : Tracker
{
	private static string callbackObjectName;
	private static Action videoClosed;

	private readonly string gameObjectName;

	public AppLovinWrapper(string gameObjectName)
	{
		this.gameObjectName = gameObjectName;
	}

	public static bool Initialized
	{
		get { return callbackObjectName != null; }
	}

	public static bool VideoLoaded
	{
		get { return Initialized && AppLovin.IsIncentInterstitialReady(); }
	}

	public static void Init(string gameObjectName)
	{
		callbackObjectName = gameObjectName;
		AppLovin.SetUnityAdListener(OnAppLovinEventReceived);
		AppLovin.InitializeSdk();
		LoadNextVideo();
	}

	/// <summary>
	/// Asks the ads network for the next rewarded video.
	/// </summary>
	public static void LoadNextVideo()
	{
		if (!Initialized)
		{
			return;
		}
		AppLovin.LoadRewardedInterstitial();
	}

	/// <summary>
	/// Shows the loaded rewarded video; onClosed runs when the network reports it closed.
	/// </summary>
	public static void ShowVideo(Action onClosed)
	{
		videoClosed = onClosed;
		AppLovin.ShowRewardedInterstitial();
	}

	private static void OnAppLovinEventReceived(string appLovinEvent)
	{
		Debug.Log("AppLovin: event " + appLovinEvent);
		if (appLovinEvent == "HIDDENREWARDED" && videoClosed != null)
		{
			Action closed = videoClosed;
			videoClosed = null;
			closed();
		}
	}
}
