using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// The maker's other games the MoreGames bonus checks for on the device, and opening one of
	/// them (or its store page when it is not installed).
	/// </summary>
	public static class InstalledAppsPlugin
	{
		/// <summary>
		/// One of the maker's other games.
		/// </summary>
		public class GameApp
		{
			private readonly string gameName;
			private readonly string packageName;
			private readonly string assetName;
			public bool isInstalled;

			public GameApp(string gameName, string packageName, string assetName)
			{
				this.gameName = gameName;
				this.packageName = packageName;
				this.assetName = assetName;
			}

			public string GetGameName()
			{
				return gameName;
			}

			public string GetPackageName()
			{
				return packageName;
			}

			public string GetAssetName()
			{
				return assetName;
			}
		}

		/// <summary>
		/// The games to look for: placeholders for the maker's other games, with blank art.
		/// </summary>
		public static GameApp[] PackagesToCheck = new GameApp[]
		{
			new GameApp("Game One", "com.example.gameone", "gameone"),
			new GameApp("Game Two", "com.example.gametwo", "gametwo"),
			new GameApp("Game Three", "com.example.gamethree", "gamethree")
		};

		private static AndroidJavaObject Plugin()
		{
			return new AndroidJavaClass("com.pririto.plugins.installedapps.InstalledAppsPlugin").CallStatic<AndroidJavaObject>("instance");
		}

		/// <summary>
		/// Asks the device again which of the games are installed.
		/// </summary>
		public static void UpdateInstalledApps()
		{
			AndroidJavaObject plugin = Plugin();
			foreach (GameApp app in PackagesToCheck)
			{
				app.isInstalled = plugin != null && plugin.Call<bool>("isAppInstalled", app.GetPackageName());
			}
		}

		/// <summary>
		/// Has the device open the game, or its store page with the referrer when it is not installed.
		/// </summary>
		public static void OpenApp(string packageName, string referrer)
		{
			AndroidJavaObject plugin = Plugin();
			if (plugin != null)
			{
				plugin.Call("openApp", packageName, referrer);
			}
		}
	}
}
