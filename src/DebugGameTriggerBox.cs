/*
 * Acts as a hidden debug hotspot. A press opens the debug tweak panel, loading it first if no
 * instance exists, and a double-click toggles the debug object. The FPS and memory panels are
 * shown or hidden by separate public calls.
 */
using UnityEngine;

public class DebugGameTriggerBox : MonoBehaviour
{
	private bool showDebug = false;
	public GameObject debugObject;
	public GameObject FPSPanel;
	public GameObject MemoryPanel;
	
	public void Start()
	{
		NGUITools.SetActive(debugObject, false);
		// Outside company devices the whole trigger deactivates itself, so none of its input
		// handlers can be reached.
		if (!AllowedDevices.CompanyDevice())
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	public void OnPress(bool mouseDown)
	{
		if ( mouseDown )
		{
			if (DebugTweakPanel.Instance)
				DebugTweakPanel.Instance.ShowDebugTweakPanel(true);
			else
				DebugTweakPanelInstantiator.LoadInstantly();

		}
	}
	
	public void OnDoubleClick()
	{
		showDebug = !showDebug;
		NGUITools.SetActive(debugObject, showDebug);
	}
	
	public void ShowFPS()
	{
		NGUITools.SetActive(FPSPanel, true);	
	}
	
	public void HideFPS()
	{
		NGUITools.SetActive(FPSPanel, false);	
	}
	
	public void ShowMemoryUse()
	{
		NGUITools.SetActive(MemoryPanel, true);	
	}
	
	public void HideMemoryUse()
	{
		NGUITools.SetActive(MemoryPanel, false);	
	}
	
}
