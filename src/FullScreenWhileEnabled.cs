/*
 * Keeps the view full screen, without help, while this object is enabled, and leaves full screen
 * on disable, skipping that call once the application is quitting.
 */
using UnityEngine;

public class FullScreenWhileEnabled : MonoBehaviour
{
    bool isQuitting = false;
	
	private void OnEnable()
	{
		FullScreenManager.Instance.GoFullScreen(true, false);
	}

	private void OnApplicationQuit ()
	{
	    isQuitting = true;
	}
	
	private void OnDisable()
	{
        if (!isQuitting) FullScreenManager.Instance.GoFullScreen(false, false);
	}	
}
