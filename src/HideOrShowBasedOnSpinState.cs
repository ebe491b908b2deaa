/*
 * Shows or hides a target while the slot reels spin, driven by the OnSpinStarted and OnSpinEnded
 * notifications. Each notification cancels any pending Invoke and schedules Show or Hide after
 * delay, so only the latest request takes effect. SetVisible then applies the chosen hideType: it
 * sets widget or panel alpha, tweens alpha over fadeTime, or toggles the active state.
 */
using UnityEngine;

public class HideOrShowBasedOnSpinState : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		// Falls back to this object, so whoToHide is not null when SetVisible uses it later.
		if (whoToHide == null)
		{
			whoToHide = transform;
		}

		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");

		widget = whoToHide.gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
		if (widget)
		{
			originalAlpha = widget.alpha;
		}

		// When both a widget and a panel are present, originalAlpha ends up holding the panel's
		// alpha.
		panel = whoToHide.gameObject.GetComponent<UIPanel>();
		if (panel)
		{
			originalAlpha = panel.alpha;
		}
	}

	[Tooltip("(Optional) - If defined, this will the object that is hidden")]
	public Transform whoToHide;

	public HideType hideType;

	public enum HideType
	{
		HideByAlpha,
		HideByActive,
		HideByFadeAlpha
	}

	public ShowOrHide whenSpinning;

	public enum ShowOrHide
	{
		Show,
		Hide
	}

	public float delay;
	private UIWidget widget;
	private UIPanel panel;
	
	public float fadeTime = 1.0f;
	private float originalAlpha = 1.0f;

	void OnSpinStarted()
	{
		if (whenSpinning == ShowOrHide.Show)
		{
			// Cancels every pending Invoke on this component, so a Hide queued by the previous
			// spin end cannot fire after this Show.
			CancelInvoke();
			Invoke("Show", delay);
		}
		else
		{
			CancelInvoke();
			Invoke("Hide", delay);
		}
	}

	/// <summary>
	/// Undoes what OnSpinStarted did, so the object is back as it was outside a spin.
	/// </summary>
	void OnSpinEnded()
	{

		if (whenSpinning == ShowOrHide.Show)
		{
			CancelInvoke();
			Invoke("Hide", delay);
		}
		else
		{
			CancelInvoke();
			Invoke("Show", delay);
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
		// Visible maps to alpha 1 and hidden maps to alpha 0.
		float alpha = 0f;
		if (state)
		{
			alpha = 1f;
		}

		if (hideType == HideType.HideByAlpha)
		{
			// The widget takes precedence, and the panel is set only when no widget was found.
			if (widget)
			{
				widget.alpha = alpha;
			}
			else if (panel)
			{
				panel.alpha = alpha;
			}
		}
		else if (hideType == HideType.HideByFadeAlpha)
		{
			TweenAlpha.Begin(whoToHide.gameObject, fadeTime, alpha);
		}
		else if (hideType == HideType.HideByActive)
		{
			NGUITools.SetActive(whoToHide.gameObject, state);
		}
	}
}
