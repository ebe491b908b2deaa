// The game's ad rules: who sees ads (never purchasers or no-ads buyers), when an in-game interstitial is due, and the rewarded video flow; shows them through Chartboost and AppLovin.
using System;
using UnityEngine;

public static class AdsWrapper
{
	private enum Network { Any, ChartboostOnly, AppLovinOnly }

	/// <summary>Losing spins between two in-game interstitials.</summary>
	public static int GamesToShowInterstitials = 20;
	/// <summary>Losing spins since the last in-game interstitial.</summary>
	public static int gamesPlayed;
	public static int videoRewardsCount;
	public static bool initialized;

	public static bool ShowingVideoAd;
	public static bool ShowingIAPWindow;
	/// <summary>Set when a rewarded video should be offered after the next losing spin.</summary>
	public static bool ShowVideoPopup;
	/// <summary>Debug: offer the video after every spin.</summary>
	public static bool HackVideoAds;
	/// <summary>A watched video guarantees one win, once, during the first-time experience.</summary>
	public static bool ReadyToGuaranteeAWin;
	public static bool FTUXWatchingVideoApplied;
	/// <summary>Run when a rewarded video was watched and the reward is taken.</summary>
	public static Action RewardedVideosCallback;

	private static Network network = Network.Any;
	private static bool forceInterstitial;

	public static void Init()
	{
		initialized = true;
		gamesPlayed = 0;
		ShowVideoPopup = true;
	}

	/// <summary>Reads the server's ads settings again after each server update.</summary>
	public static void Update()
	{
		if (App.Storage == null)
		{
			return;
		}
		FeatureLocker.LockedFeature ads = FeatureLocker.Instance.GetFeatureFromName("ADS");
		if (ads != null && !ads.enabled)
		{
			initialized = false;
		}
	}

	public static bool Available()
	{
		return initialized && !Application.isEditor;
	}

	public static bool IsPurchaser()
	{
		if (App.Player == null)
		{
			return false;
		}
		return App.Player.TotalPurchase > 0 || App.Player.no_ads > 1 || RemoveAdsPurchasedHandler.PurchasedRemoveAds;
	}

	/// <summary>The game shows ads at all (ADS feature on for the player, not a purchaser).</summary>
	public static bool CanShowAds()
	{
		return !IsPurchaser() && FeatureLocker.IsFeatureUnlocked("ADS", 9);
	}

	/// <summary>Games that show no ads at all; none at present.</summary>
	public static bool ExcludedGamesFilter()
	{
		return true;
	}

	public static bool InterstitialAdsEnabled()
	{
		return initialized && CanShowAds();
	}

	/// <summary>Interstitials on running out of credits.</summary>
	public static bool InterstitialOOCEnabled()
	{
		return InterstitialAdsEnabled() && FeatureLocker.IsFeatureUnlocked("OOC ADS", 9);
	}

	public static bool VideoRewardsAvailable()
	{
		return AppLovinWrapper.VideoLoaded && (CanShowAds() || HackVideoAds);
	}

	public static void ShowPrestitial()
	{
		if (!InterstitialAdsEnabled())
		{
			return;
		}
		ChartboostPlugin.showPrestitial();
	}

	public static void ShowInterstitial(InterstitialContext context)
	{
		if (!forceInterstitial && (context == InterstitialContext.OOCFLOW ? !InterstitialOOCEnabled() : !InterstitialAdsEnabled()))
		{
			return;
		}
		forceInterstitial = false;
		Debug.Log("Ads: interstitial (" + context + ") via " + (network == Network.AppLovinOnly ? "AppLovin" : "Chartboost"));
		if (network != Network.AppLovinOnly)
		{
			ChartboostPlugin.showInterstitial();
		}
	}

	/// <summary>Counts a losing spin; shows an interstitial when enough have passed. True when one was shown.</summary>
	public static bool ShowIngameInterstitial()
	{
		if (!InterstitialAdsEnabled() && !forceInterstitial)
		{
			return false;
		}
		gamesPlayed++;
		if (gamesPlayed < GamesToShowInterstitials && !forceInterstitial)
		{
			return false;
		}
		gamesPlayed = 0;
		ShowInterstitial(InterstitialContext.INGAME);
		return true;
	}

	/// <summary>Plays a rewarded video through AppLovin; when it closes, the 2x spin reward is armed and OnVideoFinished is posted.</summary>
	public static void ShowVideoRewards()
	{
		if (!VideoRewardsAvailable())
		{
			return;
		}
		ShowingVideoAd = true;
		AppLovinWrapper.ShowVideo(OnVideoClosed);
	}

	private static void OnVideoClosed()
	{
		videoRewardsCount++;
		Debug.Log("Ads: rewarded video watched");
		if (ButtonAutoSpin.Instance != null)
		{
			ButtonAutoSpin.Instance.Set2xVideReward = true;
		}
		NotificationCenter.DefaultCenter.PostNotification(null, "OnVideoFinished");
		AppLovinWrapper.LoadNextVideo();
	}

	public static void ForceAdsToShow()
	{
		forceInterstitial = true;
		gamesPlayed = GamesToShowInterstitials;
	}

	public static void ForceVideoAdsToShow()
	{
		HackVideoAds = true;
		ShowVideoPopup = true;
	}

	public static void ForceChartboostOnly()
	{
		network = Network.ChartboostOnly;
	}

	public static void ForceApplovinOnly()
	{
		network = Network.AppLovinOnly;
	}
}
