using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// Shares through another app on the device. No sharing app is installed here, so a share
	/// opens nothing and only prints what would have been shared.
	/// </summary>
	public static class IntentPlugin
	{
		public enum Network
		{
			TWITTER,
			FACEBOOK,
		}

		public static bool isAppInstalledInDevice(Network network)
		{
			return false;
		}

		public static void showIntent(Network network, string message, string pathToImage)
		{
			Debug.Log("Share to " + network + " (no app installed): " + message + (string.IsNullOrEmpty(pathToImage) ? string.Empty : " [" + pathToImage + "]"));
		}
	}
}
