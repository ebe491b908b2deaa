using UnityEngine;

namespace pririto.plugins
{
	/// <summary>
	/// The platform's game services (leaderboards, achievements). Init signs in; without the
	/// platform service the player stays signed out.
	/// </summary>
	public static class GameServicesPlugin
	{
		private static bool initialized;

		public static bool Initialized
		{
			get { return initialized; }
		}

		public static bool SignedIn
		{
			get { return false; }
		}

		public static void Init()
		{
			initialized = true;
			Debug.Log("Game services: not available, the player stays signed out");
		}
	}
}
