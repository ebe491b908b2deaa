/*
 * Draws a full-screen immediate-mode overlay listing every registered tracker with its per-event
 * counters, redrawn on each OnGUI pass while activate is true. Awake builds the styles once, and
 * OnGUI lays out a header row with a close button, then calls LogEvents for the tracker list. Each
 * tracker gets a title row with a Clear button that resets its counters, followed by one row per
 * event name and count.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuditTracker : MonoBehaviour {
	public bool activate;

	public GUISkin guiskin;
	/// <summary>
	/// Recomputed on every OnGUI pass, so the area follows resolution or orientation changes after
	/// Awake.
	/// </summary>
	Rect areaRect = new Rect();
	
	GUIStyle labelStyle = new GUIStyle();
	GUIStyle listStyle = new GUIStyle();
	GUIStyle counterStyle = new GUIStyle();
	GUIStyle backgroundStyle = new GUIStyle();
	List<Vector2> scrollPositions = new List<Vector2>();
	
	
	void Awake() {
		areaRect = new Rect(10, 10, Screen.width - 20, Screen.height - 20);

		
		labelStyle.alignment = TextAnchor.UpperCenter;
		labelStyle.normal.textColor = Color.green;
		
		listStyle.fontSize = 20;
		listStyle.alignment = TextAnchor.MiddleLeft;
		listStyle.normal.textColor = Color.white;
		
		counterStyle.alignment = TextAnchor.MiddleRight;	
		counterStyle.fontSize = 20;
		counterStyle.normal.textColor = Color.white;
		
		// Used only as a background image, tinted black through GUI.color while the boxes are
		// drawn.
		Texture2D debugBG = new Texture2D(Screen.width - 20, Screen.height - 20);
		debugBG.name = "AuditTracker_BG";

		backgroundStyle.normal.background = debugBG;
	}

	void OnGUI() {
		// While inactive nothing is drawn, so setting activate from outside is the only way to
		// open the overlay.
		if (!activate) return;
		
		GUI.skin = guiskin;
		areaRect.Set(10, 10, Screen.width - 20, Screen.height - 20);

		// GUI.color tints all later controls, so it is switched to black for the backgrounds and
		// to white or green for the text.
		GUI.color = Color.black;
		GUILayout.BeginArea(areaRect);
		GUILayout.BeginHorizontal(backgroundStyle);
		
		GUI.color = Color.white;
		// Clearing activate here hides the overlay from the next OnGUI pass on.
		if (GUILayout.Button("X", GUILayout.Width(70), GUILayout.Height(70))) {
			activate = false;
		}
		GUILayout.Label("Audit Tracking Events:", labelStyle);
		GUILayout.EndHorizontal();
		
		GUI.color = Color.black;
		GUILayout.BeginHorizontal(backgroundStyle);
		LogEvents();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	void LogEvents() {
		List<Tracker> trackers = App.Tracker.Trackers;
		
		for (int i = 0; i < trackers.Count; i++) {
			GUI.color = Color.black;
			GUILayout.BeginVertical(backgroundStyle);
			
			GUI.color = Color.black;
			GUILayout.BeginHorizontal(backgroundStyle);
			GUI.color = Color.white;
			GUILayout.Label(trackers[i].GetType().ToString());
			if (GUILayout.Button("Clear", GUILayout.MinHeight(60), GUILayout.MinWidth(70))) {
				trackers[i].ClearCounters();
			}
			GUILayout.EndHorizontal();
			
			
			GUI.color = Color.white;
			while (scrollPositions.Count <= i) scrollPositions.Add(Vector2.zero);
			scrollPositions[i] = GUILayout.BeginScrollView(scrollPositions[i]);
			Dictionary<string, int> dictionary = trackers[i].EventCounter;
			foreach (KeyValuePair<string, int> pair in dictionary) {
				GUI.color = Color.black;
				GUILayout.BeginHorizontal(backgroundStyle);
				GUI.color = Color.green;
				// Events that were never counted stay white, and any nonzero count shows green, so
				// fired events stand out.
				if (pair.Value == 0)
					GUI.color = Color.white;				
				GUILayout.Label(pair.Key, listStyle);
				GUILayout.Label(pair.Value.ToString(), counterStyle);
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
			GUILayout.EndVertical();
		}
	}

}
