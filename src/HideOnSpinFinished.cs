/*
 * Hides its object after a spin ends. Optionally it also shows the object when a spin starts, or
 * hides it during auto-spin. Hiding sets widget or panel alpha, tweens alpha, or sets the active
 * state, as hideType selects; visible always means alpha 1.
 */
using UnityEngine;

public class HideOnSpinFinished : MonoBehaviour
{
	public enum HideType
	{
		HideByAlpha,
		HideByActive,
        HideByFadeAlpha
	}

	public HideType hideType = HideType.HideByAlpha;
	public bool onSpinEnd = true; 
	public bool onSpinEndEarly = false;
	public float delay = 0f;
	public bool showOnSpinStart = false;
	public bool hideDuringAutoSpin = false;

	UIWidget widget;
	UIPanel panel;
	public float fadeTime = 1f; // fade alpha only

	float originalAlpha = 1f;

	void Awake()
	{	
		widget = gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
		if(widget)
		{
			originalAlpha = widget.alpha;
		}

		panel = gameObject.GetComponent<UIPanel>();
		if(panel)
		{
			originalAlpha = panel.alpha;
		}
	}

	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");		
	}

	void OnSpinStarted()
	{
		if(showOnSpinStart)
		{
			Show();
		}

		// Runs after the optional Show, so during auto-spin the hide wins.
		if(hideDuringAutoSpin && ButtonAutoSpin.Instance != null && ButtonAutoSpin.Instance.autoSpinActive)
		{
			Hide();
		}
	}

	void OnSpinEnded(Notification notification)
	{
		// Either flag schedules the hide in the same way.
		if(onSpinEnd || onSpinEndEarly)
		{
			// Drops any hide still pending from an earlier spin, so only one is queued, delayed by
			// delay seconds.
			CancelInvoke();
			Invoke("Hide", delay);
		}
	}

	void Hide()
	{
		SetVisible(false);
	}

	void Show()
	{
		SetVisible(true);
	}

	void SetVisible(bool state)
	{
		float alpha = 0f;
		if(state)
		{
			alpha = 1f;
		}

		if(hideType == HideType.HideByAlpha)
		{
			// A widget on the object takes precedence; the panel's alpha is set only when there is
			// no widget.
			if(widget)
			{
				widget.alpha = alpha;					
			}
			else
			{
				if(panel)
				{
					panel.alpha = alpha;
				}
			}
		}
		else if(hideType == HideType.HideByFadeAlpha)
		{
			TweenAlpha.Begin(gameObject, fadeTime, alpha);
		}
		else if(hideType == HideType.HideByActive)
		{
			NGUITools.SetActive(gameObject, state);
		}
	}	
}
