using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// The platform's game services (leaderboards, achievements), started through the device's plugin, which signs the player in.
	/// </summary>
	public static class GameServicesPlugin
	{
		public static void Init()
		{
			AndroidJavaClass ajc = new AndroidJavaClass("com.pririto.plugins.gameservices.GameServicesPlugin");
			AndroidJavaObject plugin = ajc.CallStatic<AndroidJavaObject>("instance");
			if (plugin != null)
			{
				plugin.Call("init");
			}
		}
	}
}
