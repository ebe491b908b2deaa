/*
 * Sets up slots analytics. It records the game name and debug devices, then registers spin,
 * bonus-spin, free-spin and mini-game locations for currency tracking. Ads are allowed only from
 * the player's unlock level.
 */
using System.Text.RegularExpressions;
using Ram.Data;
using PririToEvdalor.StandardEvents;

public class SlotsTrackingComponent : TrackingComponent
{												
		
		public SlotsTrackingComponent (string gameName, string gameObjectName) : base (gameName, gameObjectName)
		{
			componentName = "SlotsTrackingComponent";
		}

		protected override void assignDebugIds ()
		{
				SlotsGeneralSettings.GameName = gameName;
				AllowedDevices.Init (SlotsGeneralSettings.DebugIds);						  						
		}
		
		protected override void initializeSpecificEvents ()
		{
				// Each pattern is unanchored, and " *" also matches zero spaces, so any location
				// containing the constant matches. Its "Amount" field is tracked.
				currencyTracker.AddEvent (new Regex (string.Format ("{0} *", Events.LOCATION_SPIN)), "Amount");
				currencyTracker.AddEvent (new Regex (string.Format ("{0} *", Events.LOCATION_BONUS_SPIN)), "Amount");
				currencyTracker.AddEvent (new Regex (string.Format ("{0} *", Events.LOCATION_FREE_SPIN)), "Amount");																
				currencyTracker.AddEvent (new Regex (string.Format ("{0} *", Events.LOCATION_MINIGAME)), "Amount");              
		}										

		protected override int GamesToShowAds {
				get {
						return SlotsGeneralSettings.GamesToShowAds;
				}
		}

		protected override bool GameSpecificAdLogic ()
		{
				// Stays at 1 when the locker or its ADS feature is missing.
				int unlockLevel = 1;

				if (FeatureLocker.Instance != null) {
						FeatureLocker.LockedFeature featureFromName = FeatureLocker.Instance.GetFeatureFromName ("ADS");
						if (featureFromName != null) {
								unlockLevel = featureFromName.unlockLevel;
						}
				}

				// For example, with unlock level 5, level 4 returns false and level 5 returns
				// true.
				if (App.Player.level < unlockLevel) {
						return false;
				}

				return true;
		}
}
