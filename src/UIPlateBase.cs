/*
 * Base for plate widgets: once initialized, Update calls the overridable UpdateTimer every
 * frameSkipper frames, which is 20 by default.
 */
using UnityEngine;

public class UIPlateBase:MonoBehaviour
{
	public UILabel[] labels;

	protected int currentFrame;

	protected int frameSkipper = 20;

	protected bool initialized = false;

	protected virtual void Update()
	{
		if(!initialized)
		{
			return;
		}
		
		currentFrame++;
		if(currentFrame%(frameSkipper) == 0)
		{
			UpdateTimer();
			currentFrame = 0;
		}
	}

	protected virtual void UpdateTimer()
	{
	}
}
