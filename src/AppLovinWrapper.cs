using UnityEngine;

/// <summary>
/// The AppLovin ads network as the game uses it: started with the object that gets its native
/// callbacks, it keeps a rewarded video loaded, and it is also an analytics destination.
/// </summary>
public class AppLovinWrapper : Tracker
{
	private static string callbackObjectName;
	private static bool videoLoaded;

	private readonly string gameObjectName;

	public AppLovinWrapper(string gameObjectName)
	{
		this.gameObjectName = gameObjectName;
	}

	public static bool Initialized
	{
		get { return callbackObjectName != null; }
	}

	public static bool VideoLoaded
	{
		get { return videoLoaded; }
	}

	public static void Init(string gameObjectName)
	{
		callbackObjectName = gameObjectName;
		LoadNextVideo();
	}

	/// <summary>
	/// Asks for the next rewarded video; without an ads network it is ready at once.
	/// </summary>
	public static void LoadNextVideo()
	{
		if (!Initialized)
		{
			return;
		}
		videoLoaded = true;
		Debug.Log("AppLovin: next video loaded");
	}
}
