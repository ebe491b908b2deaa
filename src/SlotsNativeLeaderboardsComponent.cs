/*
 * Slots leaderboard component that keeps leaderboard initialization on by overriding the opt-in
 * flag to true.
 */
using UnityEngine;
public class SlotsNativeLeaderboardsComponent : NativeLeaderboardsComponent {

		public SlotsNativeLeaderboardsComponent (string gameName, string gameObjectName) : base (gameName, gameObjectName)
		{
			componentName = "SlotsNativeLeaderboardsComponent";
		}

		public override bool ShouldInitializeLeaderboards {
				get {
						return true;
				}
		}
}
