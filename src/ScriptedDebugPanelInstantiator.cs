// Puts the debug panel into the scene on company devices and in the editor, unless the tester asked
// for it not to show.
using UnityEngine;

public class ScriptedDebugPanelInstantiator : MonoBehaviour
{
	private const string DontShowKey = "debug_panel_dont_show";

	public GameObject debugPanelPrefab;

	private GameObject panel;

	void Start()
	{
		if (debugPanelPrefab == null || PlayerPrefs.GetInt(DontShowKey, 0) == 1)
		{
			return;
		}
		if (AllowedDevices.CompanyDevice() || Application.isEditor)
		{
			panel = NGUITools.AddChild(gameObject, debugPanelPrefab);
		}
	}

	public void DontShow(bool dontShow)
	{
		PlayerPrefs.SetInt(DontShowKey, dontShow ? 1 : 0);
		if (dontShow && panel != null)
		{
			Destroy(panel);
			panel = null;
		}
	}
}
