/*
 * Saves a timestamped PNG screenshot named after the game path, hiding any debug tweak panel
 * around the capture and showing it again afterwards.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour 
{
	public static void Save(int superSize = 2)
	{
		string timedFilename = "Screenshot--" + App.Configuration.appConfig.gamePathName + "-" + string.Format("{0:yyyy-MM-dd_hh-mm-ss-tt}.png", System.DateTime.Now);
		var debugPanel = FindObjectOfType<DebugTweakPanel>();

		if(debugPanel)
		{
			NGUITools.SetActive(debugPanel.gameObject, false);
		}
		// superSize multiplies the capture resolution, so the default 2 saves the image at twice
		// the screen size.
		Application.CaptureScreenshot(timedFilename, superSize);
		Debug.LogWarning("Captured screenshot " + timedFilename);

		if(debugPanel)
		{
			var runner = new GameObject("ScreenShot");
			runner.AddComponent<ScreenShot>().StartCoroutine(ReactivateAfterCapture(debugPanel.gameObject, runner));
		}
	}

	private static System.Collections.IEnumerator ReactivateAfterCapture(GameObject panel, GameObject runner)
	{
		yield return new WaitForEndOfFrame();
		yield return null;
		if(panel)
		{
			NGUITools.SetActive(panel, true);
		}
		Destroy(runner);
	}
}
