using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// The link the app was launched from, as the device's plugin tells it. A MoreGames referral carries "moregames" or
	/// "gameoftheweek".
	/// </summary>
	public static class DeeplinkPlugin
	{
		public static string GetMoreGamesReferal()
		{
			AndroidJavaClass ajc = new AndroidJavaClass("com.pririto.plugins.deeplink.DeeplinkPlugin");
			AndroidJavaObject plugin = ajc.CallStatic<AndroidJavaObject>("instance");
			return plugin != null ? plugin.Call<string>("getMoreGamesReferal") : null;
		}
	}
}
