/*
 * Shows the tutorial manager's queue log as one unprefixed row that is rewritten every frame.
 */
using UnityEngine;
using System.Collections;

public class DebugTutorialQueueEvents : DebugInfoPanel
{
	private void Start ()
	{
		NGUITools.SetActive(label.gameObject,false);
		AddInfo ("Queue", GetTutorialQueue(), false);
	}
	
	private void Update ()
	{
		UpdateInfo("Queue", GetTutorialQueue(),false);
	}
	
	private string GetTutorialQueue()
	{
		return UITutorialManager.QueueLog;
	}
}
