// Stand-in for the Google Play Games plug-in's logger: writes through UnityEngine.Debug.
namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static bool DebugLogEnabled { get; set; }
		public static void d(string msg) { if (DebugLogEnabled) UnityEngine.Debug.Log(msg); }
		public static void w(string msg) { UnityEngine.Debug.LogWarning(msg); }
		public static void e(string msg) { UnityEngine.Debug.LogError(msg); }
		public static string describe(byte[] b) { return b == null ? "(null)" : "byte[" + b.Length + "]"; }
	}
}
