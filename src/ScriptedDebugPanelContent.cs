// The contents of the debug panel: its level selector and the testing switches (such as skipping the
// long big-win popups).
using UnityEngine;

public class ScriptedDebugPanelContent : MonoBehaviour
{
	// When set, big wins skip their long popups and the multiplier wheel.
	public static bool Hack_SpareMeProlongedBigWinPopups = false;

	public DebugLevelSelectGrid levelSelector;

	// A 0-255 colour channel as Unity's 0-1 value.
	public static float To(int channel)
	{
		return Mathf.Clamp(channel, 0, 255) / 255f;
	}

	// Sets the panel up: the level selector starts closed.
	public void generate()
	{
		if (levelSelector != null)
		{
			levelSelector.gameObject.SetActive(false);
		}
	}
}
