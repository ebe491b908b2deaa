/*
 * Rewinds NGUI tweens on this object, and by default its descendants, on disable and optionally in
 * Awake. Inspector options can skip tween groups, force a play direction, strip finish callbacks,
 * move delayed tweens to their from values and keep one group disabled. Each tweener goes through
 * the same order: skip check, direction, Reset, callback clearing, prewarm, then enable or disable
 * by group.
 */
using UnityEngine;
using System.Collections.Generic;

// NOTE: there's an even better version if you feel the need to "pre-resetfrom" values on an easefrom tween OnDisableResetTweensAdvancedPos
// this is basically a replacement for OnDisableResetTweens on the project but more inspector options. 
public class OnDisableResetTweensAdvanced : MonoBehaviour
{
	public enum DIRECTION {NONE, FORWARD, REVERSE}; // Off, so it won't fire, Forward like a normal tween, Reverse like wanting it to fire in reverse
	[Tooltip("Force a particular direction every time this tween is reset on disable")]
	public DIRECTION resetTo;
	[Tooltip("Allows for widgets to start with 'from' values before animating with a delay")]
	public bool prewarmStartValues;
	public bool prewarmAtAwake;
	public bool clearCallWhenFinished;
	[Tooltip("Will skip over these tweens and not effect these tweens in any way.")]
	public List<int> ignoreTheseTweenGroups;
	[Tooltip("On reset, set 'enabled' to false on these tweens (by group, 0 means don't do anything).\nMainly for separate components used to close a window rather than tween reverse.")]
	public int ignoreEnableTweenGroup;
	
	public bool doRecursively = true;
	void Awake()
	{
		// Prewarming in Awake puts delayed widgets at their from values before the first showing,
		// not only after a disable.
		if(prewarmAtAwake)
			ResetEffectRecursively(this.transform, doRecursively);
	}
	void OnDisable()
	{
		ResetEffectRecursively(this.transform, doRecursively);
	}
	 
	public void ResetEffectRecursively(Transform t, bool isRecursive)
	{
		UITweener[] tweeners = t.GetComponents<UITweener>();
		
		if(tweeners.Length > 0)
		{
			for(int i = 0; i < tweeners.Length; i++)
			{
				if(ignoreTheseTweenGroups.Count > 0 && ignoreTheseTweenGroups.Contains(tweeners[i].tweenGroup))
					continue;
				
				// ForceDirection runs before Reset, so Reset already sees the forced direction.
				if(resetTo != DIRECTION.NONE)
					ForceDirection(tweeners[i]); // forces the tweener to play in a certain direction (usually used for reverse)
					
				tweeners[i].Reset();
				
				if(clearCallWhenFinished)
				{
					// Clearing both the receiver and the method name removes the finish callback
					// for every later run, not only this reset.
					tweeners[i].eventReceiver = null;
					tweeners[i].callWhenFinished = string.Empty;
				}

				if(prewarmStartValues)
					PrewarmTweener(tweeners[i]); // good for tweens with delay, and especially for widgets within controls changed to collapsible containers.
				
				// don't even bother to enable collapsible containers or it will be cumbersome to press the "hidden" content
				if(tweeners[i].tweenGroup == 0 || tweeners[i].tweenGroup != ignoreEnableTweenGroup)
					tweeners[i].enabled = true;
				
				// no group, i would never use this on the tween widget itself -- only on containers for resetting content that isn't visible but needs to be prewarmed for smooth transitions
				if(tweeners[i].tweenGroup != 0 && tweeners[i].tweenGroup == ignoreEnableTweenGroup)
					tweeners[i].enabled = false;		
			}
		}
		
		if(isRecursive)
		{
			foreach(Transform child in t)
			{
				// Passing true keeps recursion going below the first level of children.
				ResetEffectRecursively(child, true);
			}
		}
	}
	
	/// <summary>
	/// Looks up the first tween of each type on the object that holds UIT, not UIT itself. Every
	/// delayed color, alpha, position or scale tween there is set to its from value each time any
	/// tweener on that object is handled. Tweens with no delay are left untouched.
	/// </summary>
	public void PrewarmTweener(UITweener UIT)
	{
		TweenColor color = UIT.GetComponent<TweenColor>();
		if(color && color.delay > 0)
		{
			UIWidget w = color.transform.GetComponent<UIWidget>();
			// A delayed TweenColor needs a UIWidget on the same object for this line.
			if(w)
				w.color = color.from;
		}
		
		TweenAlpha alpha = UIT.GetComponent<TweenAlpha>();
		if(alpha && alpha.delay > 0)
		{
			UIWidget w = alpha.transform.GetComponent<UIWidget>();
			if(w)
			{
				// Only the alpha channel is replaced, so the widget keeps its RGB.
				Color c = w.color;
				c.a = alpha.from;
				w.color = c;
			}
			
			// A panel and a widget on the same object both get the from alpha.
			UIPanel p = alpha.transform.GetComponent<UIPanel>();
			if(p)
				p.alpha = alpha.from;
		}

		TweenPosition position = UIT.GetComponent<TweenPosition>();
		if(position && position.delay > 0)
		{
			position.transform.localPosition = position.from;
		}
		
		TweenScale scale = UIT.GetComponent<TweenScale>();
		if(scale && scale.delay > 0)
		{
			scale.transform.localScale = scale.from;
		}
	}
	
	/// <summary>
	/// The sign of amountPerDelta shows the current direction: Play(true) runs forward and
	/// Play(false) runs in reverse, and each is called only when the tween currently runs the other
	/// way. NONE is filtered out before this is called.
	/// </summary>
	public void ForceDirection(UITweener UIT)
	{
		switch(resetTo)
		{
		case DIRECTION.FORWARD :
			if(UIT.amountPerDelta < 0)
				UIT.Play(true);
			
			break;
		case DIRECTION.REVERSE :
			if(UIT.amountPerDelta > 0)
				UIT.Play(false);
			break;
		}
	}
}
