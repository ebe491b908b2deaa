// Shows the memory the game uses (managed heap), refreshed every second, on its label.
using UnityEngine;

public class MemoryUseLabel : MonoBehaviour
{
	public UILabel label;
	public float updateInterval = 1f;

	private float elapsed;

	void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		if (elapsed < updateInterval)
		{
			return;
		}
		elapsed = 0f;
		if (label != null)
		{
			long bytes = System.GC.GetTotalMemory(false);
			label.text = (bytes / (1024f * 1024f)).ToString("0.0") + " MB";
		}
	}
}
