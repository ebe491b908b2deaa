// The contents of the debug panel: its level selector and the testing switches it sets (such as
// skipping the long big-win popups), which are kept between sessions.
using UnityEngine;

public class ScriptedDebugPanelContent : MonoBehaviour
{
	private const string SpareBigWinsKey = "debug_spare_big_win_popups";

	// When set, big wins skip their long popups and the multiplier wheel.
	public static bool Hack_SpareMeProlongedBigWinPopups = false;

	public DebugLevelSelectGrid levelSelector;

	// A 0-255 colour channel as Unity's 0-1 value.
	public static float To(int channel)
	{
		return Mathf.Clamp(channel, 0, 255) / 255f;
	}

	// Sets the panel up: the switches come back as they were left and the level selector starts closed.
	public void generate()
	{
		Hack_SpareMeProlongedBigWinPopups = PlayerPrefs.GetInt(SpareBigWinsKey, 0) == 1;
		if (levelSelector != null)
		{
			levelSelector.gameObject.SetActive(false);
		}
	}

	public void SetSpareMeProlongedBigWinPopups(bool spare)
	{
		Hack_SpareMeProlongedBigWinPopups = spare;
		PlayerPrefs.SetInt(SpareBigWinsKey, spare ? 1 : 0);
	}
}
