/*
 * Hides its object whenever a spin starts, by setting alpha, tweening it, or setting the active
 * state, as hideType selects. Components are cached in Start after subscribing.
 */
using UnityEngine;

public class HideOnSpinStart : MonoBehaviour
{
	public enum HideType
	{
		HideByAlpha,
		HideByActive,
		HideByFadeAlpha
	}
	
	public HideType hideType = HideType.HideByAlpha;

	public float delay = 0f;

	UIWidget widget;
	UIPanel panel;
	public float fadeTime = 1f; // fade alpha only	
	
	float originalAlpha = 1f;
	
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		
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
	void OnSpinStarted(Notification notification)
	{			
		Hide();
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
			// A widget takes precedence over a panel, and the alpha is set to exactly 0 or 1.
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
			// The tween runs over fadeTime seconds toward 0 or 1.
			TweenAlpha.Begin(gameObject, fadeTime, alpha);
		}
		else if(hideType == HideType.HideByActive)
		{
			NGUITools.SetActive(gameObject, state);
		}
	}
}
