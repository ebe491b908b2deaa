/*
 * Starts the platform game-services plugin during app setup, asking the framework to run that
 * initialization on the main thread.
 */
using UnityEngine;
public class GooglePlayServicesComponent : AppComponent {

	public GooglePlayServicesComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName) {
		componentName = "GooglePlayServicesComponent";
	}

	public override bool RunInMainThread {
		get {
			return true;
		}
	}

	public override void initializeOnMainThread() {
		pririto.plugins.GameServicesPlugin.Init();
	}
}
