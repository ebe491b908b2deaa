/*
 * Logs scene load time: calling startTimer stamps the UTC time, and this persistent object logs
 * the elapsed milliseconds when the next level finishes loading.
 */
using UnityEngine;

public class TestSceneLoadTime : MonoBehaviour
{

	System.DateTime startTime;

	static public System.Action startTimer = () =>
	{

	};

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		startTimer += doStartTimer;
	}

	void OnDestroy()
	{
		startTimer -= doStartTimer;
	}

	private void doStartTimer()
	{
		startTime = System.DateTime.UtcNow;
	}

	void OnLevelWasLoaded()
	{
		Debug.Log("Load Time ms: " + (System.DateTime.UtcNow - startTime).TotalMilliseconds);	
	}
}
