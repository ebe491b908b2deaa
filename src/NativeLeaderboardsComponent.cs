/*
 * Base leaderboard component: its start hook returns early when ShouldInitializeLeaderboards is
 * false, and otherwise does nothing else here.
 */
using UnityEngine;
public class NativeLeaderboardsComponent : AppComponent {

		public NativeLeaderboardsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName) {
			componentName = "NativeLeaderboardsComponent";
		}

		public override void onStartApp() {

				if (!ShouldInitializeLeaderboards) {
						return;
				}
		}

		/// <summary>
		/// Subclasses override this flag to opt out. The base class returns true.
		/// </summary>
		public virtual bool ShouldInitializeLeaderboards {
				get {
						return true;
				}
		}
}
