// Stand-in for Unity's device side: Screen (1024x768, orientation kept), Input (nothing pressed, no touches), SystemInfo, Caching, Android interop (a call is logged and answers its type's default, isAppInstalled whether GAME_INSTALLED_APPS lists the package; a static call for an object gives one of the same class).
using System;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public static class Screen
	{
		const int LongSide = 1024, ShortSide = 768;
		static ScreenOrientation current = ScreenOrientation.LandscapeLeft;
		static bool Portrait { get { return current == ScreenOrientation.Portrait || current == ScreenOrientation.PortraitUpsideDown; } }
		public static int width { get { return Portrait ? ShortSide : LongSide; } }
		public static int height { get { return Portrait ? LongSide : ShortSide; } }
		// Reads the device's present orientation; AutoRotation leaves it where it is, a fixed one turns the screen.
		public static ScreenOrientation orientation
		{
			get { return current; }
			set { if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown) current = value; }
		}
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	// No keyboard, mouse or touch reaches the stand-in: nothing is ever held or pressed.
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static int touchCount { get { return 0; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		// The setting GAME_DEVICE_ID when set; else stable for this machine and user, as a device's identifier is.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DEVICE_ID"))) return Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
				byte[] h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int systemMemorySize { get { return 2048; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsMemorySize { get { return 256; } }
		public static int graphicsShaderLevel { get { return 30; } }
	}

	// The download cache holds nothing.
	public static class Caching
	{
		public static bool CleanCache() { return true; }
		public static bool IsVersionCached(string url, int version) { return false; }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
	}

	// No Java VM: a call is logged and returns its type's default (isAppInstalled: whether the setting GAME_INSTALLED_APPS, package ids
	// separated by commas, lists its package); a static call for an object gives one of the same class.
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) { Debug.Log("Device " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			if (methodName == "isAppInstalled" && typeof(T) == typeof(bool))
				return (T)(object)Array.Exists((Environment.GetEnvironmentVariable("GAME_INSTALLED_APPS") ?? "").Split(','), p => p.Trim() == args[0].ToString());
			return default(T);
		}
		public T CallStatic<T>(string methodName, params object[] args) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
