/*
 * On enable, calls the plus-one plugin's Show with the configured marketUrl. Disabling only logs
 * warnings.
 */
using UnityEngine;

public class OnEnableShowGooglePlusOne : MonoBehaviour
{
	void OnEnable()
	{
		Debug.LogWarning("*********************");
		Debug.LogWarning("Show Google Plus One");
		GooglePlusOnePlugin.Show(App.Configuration.appConfig.Key("marketUrl"));
	}
	
	void OnDisable()
	{
		Debug.LogWarning("*********************");
		Debug.LogWarning("Stop Showing Google Plus One");
	}
}
