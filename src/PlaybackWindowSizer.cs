/*
 * Runs in play and edit mode and draws a small box and a "WxH" label just inside the bottom-right
 * corner of each listed resolution, measured from the screen's top-left. It also prints the
 * current screen size at the top-left and copies it into currentResolution, where the Inspector
 * can show it.
 */
using UnityEngine;
using System.Collections.Generic;

/*
This class is used to display an overlay of multiple different resolutions.
This is useful for checking certain points on the slot layout to confirm if
things are aligned correctly.
*/
[ExecuteInEditMode]
public class PlaybackWindowSizer : MonoBehaviour
{
	public string currentResolution = string.Empty;

	static KeyValuePair<int, int>[] resolutions = 
	{
		new KeyValuePair<int, int> (320, 240), 
		new KeyValuePair<int, int> (400, 240),
		new KeyValuePair<int, int> (800, 480), 
		new KeyValuePair<int, int> (854, 480), 
		new KeyValuePair<int, int> (960, 540), 
		new KeyValuePair<int, int> (1024, 600),
		new KeyValuePair<int, int> (800, 600),
		new KeyValuePair<int, int> (1200, 800),
		new KeyValuePair<int, int> (1200, 800),
		new KeyValuePair<int, int> (1024, 768),
		new KeyValuePair<int, int> (960, 640)
	};

	void OnGUI ()
	{
		GUIStyle style = new GUIStyle();
		style.alignment = TextAnchor.LowerRight;

		foreach  (KeyValuePair<int, int> kvp in resolutions)
		{
			// For 800x480 the 50x15 label area runs from (745,465) to (795,480), ending 5 px left
			// of the corner.
			GUILayout.BeginArea(new Rect(kvp.Key - 55, kvp.Value - 15, 50, 15));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(kvp.Key + "x" + kvp.Value, style, GUILayout.ExpandHeight(true));
			GUILayout.EndHorizontal();
			GUILayout.EndArea();

			// For 800x480 this box spans (793,473) to (798,478), just inside the corner.
			GUI.Box(new Rect(kvp.Key-7, kvp.Value-7, 5, 5), string.Empty);
		}

		GUI.Label(new Rect(0, 0, 50, 20),Screen.width + "x" + Screen.height);
		currentResolution = Screen.width + "x" + Screen.height;
	}
}
