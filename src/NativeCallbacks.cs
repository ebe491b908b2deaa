// The object native plugins report to (named SlotsApp.NATIVE_CALLBACKS). It keeps the chips earned by
// taps in the native tap game until the login flow collects them.
using UnityEngine;

public class NativeCallbacks : MonoBehaviour
{
	private static int taps;

	// Set once the login flow has shown the taps; they are not offered again.
	public static bool tapsCollected = false;

	// Taps waiting to be collected.
	public static int getTaps()
	{
		return tapsCollected ? 0 : taps;
	}

	// Message from the native side: the number of taps made there.
	void OnTapsReceived(string count)
	{
		int received;
		if (int.TryParse(count, out received) && received > 0)
		{
			taps = received;
			tapsCollected = false;
		}
	}
}
