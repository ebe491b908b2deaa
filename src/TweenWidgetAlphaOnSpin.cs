using UnityEngine;

/// <summary>
/// Tweens an alpha value on a UIWidget.
/// Used so that the widget gets transparent as soon as a spin starts
/// </summary>
public class TweenWidgetAlphaOnSpin : MonoBehaviour
{
	private UIWidget widget;
	private bool toggled;
	private float originalAlpha = 1f;

	public float fadeInSpeed = 0.7f;
	public float fadeOutSpeed = 0.3f;

	public void Start()
	{
		// Register to listen for the spin started event
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		
		// The widget is looked up after the observers are registered, so a missing widget only
		// disables this component; notifications may still arrive and would then hit a null
		// widget.
		widget = this.gameObject.GetComponent<UIWidget>();
		if (!widget)
		{
			Debug.LogError("No widget attached to "+this.gameObject.name, this.gameObject);
			this.enabled = false;
			return;
		}
		// Store the original value of the widget alpha, so that when the spin ends we can tween back to it
		originalAlpha = widget.color.a;
	}

	// Event listener for the spin started event
	public void OnSpinStarted(Notification notification)
	{
		// Fades to fully transparent over fadeOutSpeed seconds; the value is a duration, so larger
		// means slower.
		TweenAlpha.Begin(widget.gameObject, fadeOutSpeed, 0);
	}

	public void OnSpinEnded(Notification notification)
	{
		TweenAlpha.Begin(widget.gameObject, fadeInSpeed, originalAlpha);
	}
}
