/*
 * Starts Chartboost and AppLovin on the main thread for players who pass isComponentRequired, then
 * shows a prestitial. After that it reacts to app resume and to server updates by calling into
 * AdsWrapper.
 */
using System;
using UnityEngine;
using pririto.storage;

public class AdsComponent : AppComponent
{
	private bool initializedChartboost = false;
	private ChartboostPlugin chartboost;
	private bool amazonAdsInitialized = false;
	private bool applovinInitialized = false;

	public AdsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "AdsComponent";
	}
	
	public override bool RunInMainThread {
		get {
			return true;
		}
	}

	public bool ChartboostInitialized
	{
		get { 
			return initializedChartboost;
		}
	}
	
	public void InitializeChartboost()
	{
		Debug.Log("GB: Chartboost init!");
		chartboost = new ChartboostPlugin(
			App.Configuration.appConfig.Key("chartboostAppId"),
			App.Configuration.appConfig.Key("chartboostAppSignature")
		);
		initializedChartboost = true;
	}
	
	public bool AmazonAdsInitialized
	{
		get { 
			return false;
		}
	}
	
	public void InitializeAmazonAds()
	{
	}
	
	public bool AppLovinInitialized
	{
		get { 
			return applovinInitialized;
		}
	}
	
	public void InitializeAppLovin()
	{
		Debug.Log("GB: Applovin init!");
		AppLovinWrapper.Init(GAME_OBJECT_NAME);
		applovinInitialized = true;
	}
	
	/// <summary>
	/// All four conditions must hold: not a purchaser, not a listed low-end model, not out of
	/// memory, and AdsWrapper.ExcludedGamesFilter passes. If any fails, initializeOnMainThread
	/// returns early and both initialized flags stay false.
	/// </summary>
	public static bool isComponentRequired()
	{
		return !AdsWrapper.IsPurchaser() && !AllowedDevices.isLowEndDevice() && !AllowedDevices.isRunningOutOfMemory() && AdsWrapper.ExcludedGamesFilter();
	}
	
	public override void initializeOnMainThread()
	{
		if(!isComponentRequired())
		{
			return;
		}
		
		// The timing covers AdsWrapper.Init and both network inits, and is logged before the
		// prestitial is requested.
		System.DateTime load_time = System.DateTime.UtcNow;
		AdsWrapper.Init();
		
		
		Debug.Log("GB: AdsComponent init!");
		InitializeChartboost();
		InitializeAppLovin();
		Debug.Log("PROFILING :: AdsComponent ends in " + (System.DateTime.UtcNow - load_time).TotalMilliseconds);
		AdsWrapper.ShowPrestitial();
	}
	
	public override void onApplicationPause(bool pauseStatus)
	{
		// On resume the prestitial shows unless the pause came from a video ad or the IAP window.
		// In that case both flags are cleared instead, so the following resume shows it again.
		if(!pauseStatus)
		{
			if(!AdsWrapper.ShowingVideoAd && !AdsWrapper.ShowingIAPWindow)
			{
				AdsWrapper.ShowPrestitial();
			}
			else
			{
				AdsWrapper.ShowingVideoAd = false;
				AdsWrapper.ShowingIAPWindow = false;
			}
		}
	} 
	
	public override void onInitialServerUpdate()
	{
		AdsWrapper.Update();
	}
	
	public override void onServerUpdate()
	{
		AdsWrapper.Update();
	}
}
