// Shows the frames per second, averaged over each half second, on its label.
using UnityEngine;

public class FramesPerSecondLabel : MonoBehaviour
{
	public UILabel label;
	public float updateInterval = 0.5f;

	private float elapsed;
	private int frames;

	private float fps;

	void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		frames++;
		if (elapsed < updateInterval)
		{
			return;
		}
		fps = frames / elapsed;
		elapsed = 0f;
		frames = 0;
		if (label != null)
		{
			label.text = fps.ToString("0.0") + " FPS";
		}
	}
}
