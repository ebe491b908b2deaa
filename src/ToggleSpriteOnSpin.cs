using UnityEngine;

/// <summary>
///Toggle the sprite's alpha based on when the reel is spinning
/// </summary>
[RequireComponent(typeof(UISprite))]
public class ToggleSpriteOnSpin : MonoBehaviour
{
	UISprite sprite;
	bool toggled;//set if we've switched
	float originalAlpha = 1.0f;
	public float fadeInSpeed = 0.7f;//when you transition to normal, this controls fade speed
	public float fadeOutSpeed = 0.3f;//when you transition to spinning, this controls fade speed

	public void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		
		this.sprite = (UISprite)this.gameObject.GetComponent(typeof(UISprite));
		// The starting alpha is remembered so the fade after a spin restores it instead of going
		// to full opacity.
		this.originalAlpha = sprite.color.a;
	}

	public void OnSpinStarted(Notification notification)
	{
		// Durations are in seconds; starting a new TweenAlpha on the same object takes over from
		// one already running.
		TweenAlpha.Begin(this.sprite.gameObject, fadeOutSpeed, 0.0f);
	}
	
	public void OnSpinEnded(Notification notification)
	{
		TweenAlpha.Begin(this.sprite.gameObject, fadeInSpeed, originalAlpha);
	}
}
