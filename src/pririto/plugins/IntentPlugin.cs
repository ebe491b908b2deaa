using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// Shares through another app on the device, asking the device's plugin whether that app is installed and to open it.
	/// </summary>
	public static class IntentPlugin
	{
		public enum Network
		{
			TWITTER,
			FACEBOOK,
		}

		private static AndroidJavaObject Plugin()
		{
			return new AndroidJavaClass("com.pririto.plugins.intent.IntentPlugin").CallStatic<AndroidJavaObject>("instance");
		}

		public static bool isAppInstalledInDevice(Network network)
		{
			AndroidJavaObject plugin = Plugin();
			return plugin != null && plugin.Call<bool>("isAppInstalled", network.ToString());
		}

		public static void showIntent(Network network, string message, string pathToImage)
		{
			AndroidJavaObject plugin = Plugin();
			if (plugin != null)
			{
				plugin.Call("showIntent", network.ToString(), message, pathToImage);
			}
		}
	}
}
