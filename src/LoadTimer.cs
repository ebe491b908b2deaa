using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Measures how long named loads take and logs each when it stops; timers started with
/// stopOnLevelLoad stop by themselves when the next scene has loaded.
/// </summary>
public class LoadTimer : MonoSingletonSelfGenerating<LoadTimer>
{
	private readonly Dictionary<string, float> started = new Dictionary<string, float>();
	private readonly List<string> stopOnLevelLoad = new List<string>();

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void StartTimer(string timerName, bool stopOnLevelLoaded)
	{
		started[timerName] = Time.realtimeSinceStartup;
		stopOnLevelLoad.Remove(timerName);
		if (stopOnLevelLoaded)
		{
			stopOnLevelLoad.Add(timerName);
		}
	}

	public void StopTimer(string timerName)
	{
		float start;
		if (!started.TryGetValue(timerName, out start))
		{
			return;
		}
		started.Remove(timerName);
		stopOnLevelLoad.Remove(timerName);
		float seconds = Time.realtimeSinceStartup - start;
		Debug.Log("LoadTimer: " + timerName + " took " + seconds.ToString("0.000") + " s");
	}

	private void OnLevelWasLoaded(int level)
	{
		foreach (string timerName in stopOnLevelLoad.ToArray())
		{
			StopTimer(timerName);
		}
	}
}
