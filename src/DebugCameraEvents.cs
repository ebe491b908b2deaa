/*
 * Mirrors the camera manager's debug event string into a single unprefixed row that is rewritten
 * every frame.
 */
using UnityEngine;

public class DebugCameraEvents: DebugInfoPanel
{
	private const string events = "events";

	private void Start ()
	{
		NGUITools.SetActive(label.gameObject,false);
		AddInfo(events,CameraManager.DebugCamEventsString,false);
	}

	private void Update ()
	{
		UpdateInfo(events,CameraManager.DebugCamEventsString,false);
	}
}
