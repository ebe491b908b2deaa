// Stand-in for Unity's Time, Application and Debug: the clock the frame loop advances, the app's settings, logging to standard error.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// The clock counts frames and reads them on a grid of 2^-20 s, so that a frame's deltaTime is a binary fraction and
		// a float that adds them up (a held button's time) is exact: 60 frames at 30 a second make 2 s, not 1.9999994.
		const double TicksPerSecond = 1 << 20;
		static long ticks;
		static double clock, unscaledClock, realClock, levelClock;
		public static float time { get { return (float)clock; } }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get { return (float)unscaledClock; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return (float)realClock; } }
		public static float timeSinceLevelLoad { get { return (float)levelClock; } internal set { levelClock = value; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float step)
		{
			frameCount++;
			long next = (long)Math.Round(frameCount * TicksPerSecond / Math.Round(1.0 / step));
			unscaledDeltaTime = (float)((next - ticks) / TicksPerSecond);
			ticks = next;
			unscaledClock += unscaledDeltaTime;
			realClock += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			clock += deltaTime;
			levelClock += deltaTime;
		}
		internal static void Reset() { clock = unscaledClock = realClock = levelClock = 0; ticks = 0; deltaTime = unscaledDeltaTime = 0f; frameCount = 0; timeScale = 1f; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, XBOX360 = 10 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }

	public static class Application
	{
		/// The folder for saved data: the setting GAME_DATA_DIR, or .gamedata in the working folder.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.CurrentDirectory, ".gamedata");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// The device this runs as: the setting GAME_PLATFORM (a RuntimePlatform name), Android when unset.
		public static RuntimePlatform platform
		{
			get { return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android; }
		}
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor; } }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static string version { get; set; } = "1.0";
		public static string bundleIdentifier { get; set; } = "game";

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.SceneNames[index]); }
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { Engine.Quit(); }
		/// Raised by Engine.Quit, after OnApplicationQuit.
		public static event Action quitting;
		internal static void RaiseQuitting() { quitting?.Invoke(); }
		internal static void ClearQuitting() { quitting = null; }
		public static void CaptureScreenshot(string filename, int superSize) { }
	}

	public static class Debug
	{
		static void Write(string kind, object message) { Console.Error.WriteLine("[" + kind + "] " + message); }
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}

namespace UnityEngine.SceneManagement
{
	// src/Player.cs names this namespace and calls nothing in it.
	public static class SceneManager { }
}
