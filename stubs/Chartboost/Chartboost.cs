// Stand-in for the Chartboost SDK: caching succeeds, and a shown interstitial is displayed and then dismissed and closed on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static CBLocation locationFromName(string name) { return new CBLocation(name); }
		public override string ToString() { return name; }
	}

	public static class CBExternal
	{
		internal static string gameObjectName;
		public static void init(string appId, string appSignature) { Debug.Log("Chartboost: init " + appId); }
		public static void setGameObjectName(string name) { gameObjectName = name; }
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial;
		public static event Action<CBLocation> didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps;

		static Chartboost instance;
		static readonly List<CBLocation> closing = new List<CBLocation>();

		void Awake()
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}

		public static void cacheInterstitial(CBLocation location)
		{
			// Caching succeeds at once, inside this call, and no load failure is ever fired; the
			// real SDK caches over the network and reports success or failure later.
			if (didCacheInterstitial != null)
				didCacheInterstitial(location);
		}

		// The close arrives the way the native side's would: after the show call has returned.
		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: interstitial shown at " + location);
			if (didDisplayInterstitial != null)
				didDisplayInterstitial(location);
			closing.Add(location);
			if (instance == null)
				closeAll();
		}

		static void closeAll()
		{
			foreach (CBLocation location in closing.ToArray())
			{
				closing.Remove(location);
				if (didDismissInterstitial != null)
					didDismissInterstitial(location);
				if (didCloseInterstitial != null)
					didCloseInterstitial(location);
			}
		}

		void Update()
		{
			if (closing.Count > 0)
				closeAll();
		}
	}
}
