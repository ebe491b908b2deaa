/*
 * Plays its sibling TweenPosition from notifications: backward on entering full-screen view,
 * forward on leaving, and forward or backward for show and hide spin-control messages. The flags
 * choose the subscriptions in Awake, and virtual handlers let subclasses filter them.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class ToggleTweenPosition : MonoBehaviour
{
	protected TweenPosition tp;

	[Tooltip("GameControlUI controls objects during FreeSpin, FullScreen, MiniGames")]
	public bool gameControlUIToggle = true;

	[Tooltip("Only Listen to Full Screen Manager to control this object")]
	public bool fullScreenToggle = true;
	
	/// <summary>
	/// Flags must already hold their values by Awake, and changing them later does not alter the
	/// subscriptions.
	/// </summary>
	protected void Awake()
	{
		if (fullScreenToggle) {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenToggle");
		}
		
		if (gameControlUIToggle)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnShowSpinControls");
		}
		
		if (gameControlUIToggle)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnHideSpinControls");
		}
		
		tp = gameObject.GetComponent<TweenPosition>();
	}

	public virtual void OnFullScreenToggle()
	{
		ToggleFullScreen();
	}
	
	public virtual void OnShowSpinControls()
	{
		DoTween(true);
	}
	
	public virtual void OnHideSpinControls()
	{
		DoTween(false);
	}
	
	protected void ToggleFullScreen()
	{
		tp.Play(!FullScreenManager.isFullScreenView);
	}
	
	protected void DoTween(bool direction)
	{
		tp.Play(direction);
	}
}
