using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class TickUpLabel : MonoBehaviour
{
	public delegate void OnTickTo();
	public OnTickTo onTickTo;

	public delegate void OnTickUp();
	public OnTickUp onTickUp;
	
	[SerializeField]
	private float countDuration = 2f;

	public float Duration
	{
		get { return countDuration; }
	}

	private UILabel _Label;
	private UILabel Label
	{
		get
		{
			if(_Label == null)
			{
				_Label = GetComponent<UILabel>();
			}
			return _Label;
		}
	}

	private decimal currentValue;
	private string format = "#,##0";

	private decimal targetValue;	
	private float delay;

	[SerializeField]
	private string prefix = string.Empty;
	[SerializeField]
	private string suffix = string.Empty;	
	private	bool clampDown = true;

	[SerializeField]
	private bool StartTickingOnEnable = true;

	/// <summary>
	/// A change under 100 runs at a quarter of countDuration, with a 0.1s floor. With the default
	/// 2s, going from 950 to 1000 takes 0.5s and going from 0 to 1000 takes 2s.
	/// </summary>
	private float ScaledTickDuration
	{
		get
		{
			// if it's a small change we want to increment a bit faster
			float scale = (Math.Abs(targetValue - currentValue) < 100) ? 0.25f : 1f;
			return Math.Max(countDuration * scale, 0.1f);
		}
	}
	
	public enum TickOptions
	{
		TickTo,
		TickUpOnly,
		TickDownOnly,
		Instant
	}
	private TickOptions tickOptions = TickOptions.TickUpOnly;

	/// <summary>
	/// Used to keep track of when to display the numbers
	/// </summary>
	private float CountUpStartTime = 0;
	private float CountUpEndTime = 0;

	/// <summary>
	/// Option to display in KMBTPQXT format.  Only useful for displaying score counters
	/// </summary>
	public bool useMetricDisplay = false;
	
	void OnEnable()
	{
		if(currentValue != targetValue && StartTickingOnEnable)
		{
			// this begins the count up process
			StartTickTo();
		}
	}
	
	public void TickTo(decimal toValue, string numberFormat, TickOptions options = TickOptions.TickUpOnly)
	{
		targetValue = toValue;
		format = numberFormat;
		tickOptions = options;
		
		// this begins the count up process
		StartTickTo();
	}
	
	public void TickTo(decimal toValue, string numberFormat, float startDelay, TickOptions options = TickOptions.TickUpOnly)
	{		
		delay = startDelay;
		// The delay must be stored before this call because CountUp reads it when the coroutine
		// starts.
		TickTo(toValue, numberFormat, options);
	}
	
	public void TickTo(decimal toValue, decimal fromValue, string numberFormat, float startDelay, TickOptions options = TickOptions.TickUpOnly)
	{		
		// overwrite our current value
		SetText(fromValue, numberFormat);

		// tick to our target value
		delay = startDelay;
		TickTo(toValue, numberFormat, options);
	}

	void StartTickTo()
	{
		// A coroutine cannot start on an inactive object. OnEnable retries later if
		// StartTickingOnEnable is set and the value has not reached the target.
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		switch(tickOptions)
		{
			case TickOptions.TickTo:
			case TickOptions.TickUpOnly:
			case TickOptions.TickDownOnly:
				// in case our coroutine is already running,
				// we don't want to have multiple coroutines ticking the number
				StopAllCoroutines();

				// start our coroutine
				StartCoroutine(CountUp(targetValue, format, tickOptions));
				break;
				
			case TickOptions.Instant:
				SetText(targetValue, format);
				break;
				
			default:
				Debug.LogError("TickOptions " + tickOptions.ToString() + " not implemented yet.", gameObject);
				break;
		}
	}

	public void SetText(string text) 
	{
		Label.text = text;
	}
	
	public void SetText(decimal targetValue, string numberFormat)
	{
		// Recording the value here makes the next tick start from it.
		currentValue = targetValue;
		UpdateLabel(targetValue, numberFormat);
	}

	void UpdateLabel(decimal targetValue, string numberFormat)
 	{
		if(!useMetricDisplay)
		{
			Label.text = prefix + currentValue.ToString(numberFormat) + suffix;
		}
		else
		{
			Label.text = prefix + MetricSystem.Abbreviate(currentValue) + suffix;
		}
	}

 	private IEnumerator CountUp(decimal targetValue, string numberFormat, TickOptions tickOption)
 	{
		CountUpStartTime = Time.time;
		// The end time includes the delay and is computed before currentValue moves.
		CountUpEndTime = CountUpStartTime + delay + ScaledTickDuration;
		
		if( delay > 0 )
		{
			yield return new WaitForSeconds(delay);
		}
		
		// This rate is in units per second and is scaled by deltaTime each frame. For example, 0
		// to 1000 over 2s gives 500 per second.
		decimal incrementPerFrame = Math.Abs(targetValue - currentValue) / (decimal)ScaledTickDuration;
		
		// if we're ticking to a certain value
		if(tickOption == TickOptions.TickTo)
		{
			bool exceededUpwards	= false;
			bool exceededDownwards	= false;
			
			// Exact equality is unlikely, so the loop also ends once the value has moved in both
			// directions, meaning it crossed the target.
			while (currentValue != targetValue && (exceededUpwards == false || exceededDownwards == false)) 
			{			
				if( currentValue < targetValue)
				{
					currentValue += incrementPerFrame * (decimal)Time.deltaTime;
					exceededDownwards = true;
				}
				else
				{
					currentValue -= incrementPerFrame * (decimal)Time.deltaTime;
					exceededUpwards = true;
				}
				
				UpdateLabel(currentValue, numberFormat);
				
				// wait a frame and try again
				yield return null;
				
				if(onTickTo != null)
                {
                    onTickTo();
                }
			}
		}
		
		// if we only want a count up
		if(tickOption == TickOptions.TickUpOnly)
		{			
			// Any overshoot past the target is corrected by the final assignment below.
			while (currentValue < targetValue) 
			{			
				currentValue += incrementPerFrame * (decimal)Time.deltaTime;
				UpdateLabel(currentValue, numberFormat);
				
				// wait a frame and try again
				yield return null;
				
				if(onTickUp != null)
                {
                    onTickUp();
                }
			}
		}
		
		// if we only want a count down
		if(tickOption == TickOptions.TickDownOnly)
		{			
			while (currentValue > targetValue) 
			{			
				if(clampDown)
				{
					// The value is kept from going below zero, or below the target when it is negative.
					currentValue = Math.Max(Math.Min(0, targetValue), currentValue - incrementPerFrame * (decimal)Time.deltaTime);
				}
				else
				{
					currentValue -= incrementPerFrame * (decimal)Time.deltaTime;
				}				
				
				UpdateLabel(currentValue, numberFormat);
				
				// wait a frame and try again
				yield return null;
			}
		}
		
		// place our value at the target
		currentValue = targetValue;
		
		// reset our delay
		delay = 0f;

		// Zeroing both times makes GetCountUpTimeLeft report 0 once a tick finishes.
		CountUpStartTime = 0;
		CountUpEndTime = 0;

		// update our label
		UpdateLabel(targetValue, numberFormat);
	}

	public float GetCountUpTimeLeft()
	{
		// This returns the whole span from start to end, and it does not shrink as time passes.
		return CountUpEndTime - CountUpStartTime;
	}
}
