/*
 * Changes Time.timeScale from a button, either once on click or for as long as the button is held.
 * In OnClick mode GoKit tweens the currentTimeScale property, and each tween update copies it into
 * Time.timeScale. In WhilePressing mode the scale is set directly on press and reset to 1 shortly
 * after release.
 */
using UnityEngine;

/// <summary>
/// Increase the timescale by a set amount interpolating over a time bracket. Object is disabled after the first time to prevent multiple time changes
/// </summary>
public class SpeedUpTimeOnClick : MonoBehaviour
{
	public enum TimeChangeStyle
	{
		OnClick,
		WhilePressing
	}
	private bool clickedAlready = false;
	public bool onlyActivateOncePerSession = false;
	public static bool alreadyEnabledThisSession = false;
	public TimeChangeStyle timeChangeStyle = TimeChangeStyle.OnClick;
	private float m_currentTimeScale = 1.0f;
	[Tooltip("TimeScale to change to")]
	public float timeScale = 8.0f;

	public float currentTimeScale
	{
		get 
		{
			return m_currentTimeScale;
		}
		set
		{
			m_currentTimeScale = value;
		}
	}

	[Tooltip("The gradual ramp up time (How long the time change will take to happen) - only applies to OnClick")]
	public float changeDuration = 0.08f;

	void OnEnable(){
		// The flag is static, so every instance shares it. Any first enable sets it, and from then
		// on a later enable of an instance with onlyActivateOncePerSession deactivates that
		// instance.
		if (onlyActivateOncePerSession && alreadyEnabledThisSession) {
			NGUITools.SetActive(this.gameObject, false);	
		}
		alreadyEnabledThisSession = true;
	}
	
	void OnClick()
	{
		if(timeChangeStyle != TimeChangeStyle.OnClick)
		{
			return;
		}
		if (clickedAlready)
		{
			return;
		}
		Debug.LogError("Changing time scale to "+timeScale);
		clickedAlready = true;
		
		// Change the timeScale o the new value
		GoTweenConfig config = new GoTweenConfig()
			.floatProp("currentTimeScale", timeScale)
		    .onUpdate(action => UpdateTimeScale());
			
		Go.to(this, changeDuration, config);
	}

	void OnPress(bool isDown)
	{
		if(timeChangeStyle != TimeChangeStyle.WhilePressing)
		{
			return;
		}

		if(isDown)
		{
			// A press while the game is paused (timeScale 0) restores normal speed instead of
			// speeding up.
			if(Time.timeScale == 0.0f)
			{
				ResetTimeScale();
			}
			else
			{
				Time.timeScale = timeScale;
			}
		}
		else
		{
			// Cancels any reset still pending, so only one is ever queued.
			CancelInvoke();
			Invoke("ResetTimeScale", 0.01f);
		}
	}

	void ResetTimeScale()
	{
		Time.timeScale = 1.0f;
	}

	void UpdateTimeScale()
	{
		Time.timeScale = m_currentTimeScale;
	}
}
