// Runs its logic once every framesToSkip frames instead of every frame: subclasses override UpdateLogic, others subscribe to updateLogic.
using System;
using UnityEngine;

public class FrameSkipper : MonoBehaviour
{
	public int framesToSkip = 10;
	public event Action updateLogic;

	private int framesSinceLogic;

	protected void Update()
	{
		framesSinceLogic++;
		if (framesSinceLogic < Math.Max(1, framesToSkip))
		{
			return;
		}
		framesSinceLogic = 0;
		UpdateLogic();
	}

	protected virtual void UpdateLogic()
	{
		if (updateLogic != null)
		{
			updateLogic();
		}
	}
}
