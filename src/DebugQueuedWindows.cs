/*
 * Shows two rows refreshed every frame from the window manager. One lists the additional window
 * roots with their count; the other gives the active and queued window counts followed by their
 * names, active and queued names in separate colours.
 */
using UnityEngine;

public class DebugQueuedWindows : DebugInfoPanel
{
	private void Start ()
	{
		NGUITools.SetActive(label.gameObject,false);
		AddInfo("Roots", GetWindowRoots(),false);
		AddInfo("Windows", GetWindowNames(),false);
	}
	
	private void Update ()
	{
		UpdateInfo("Roots", GetWindowRoots(),false);
		UpdateInfo("Windows", GetWindowNames(),false);
	}
	
	private string GetWindowNames()
	{
		return "[AAFFBB]Active: [-]"+OtherWindowsManager.Instance.DebugGetActiveWindowsCount() +"  "+
				"[77BB55]Queued: [-]" + OtherWindowsManager.Instance.DebugGetQueuedWindowsCount() + "\n\n" +
				"[AAFFBB]" + OtherWindowsManager.Instance.GetActiveWindowNames("\n")+"[-]\n" +
				"[77BB66]" +OtherWindowsManager.Instance.GetQueuedWindowNames() +"[-]";
	}

	private string GetWindowRoots()
	{
		return "[77BB55]Additional Roots (" + OtherWindowsManager.Instance.additionalRoots.Length +"): [-]\n" + OtherWindowsManager.Instance.GetWindowRootNames() + "\n";
	}
}
