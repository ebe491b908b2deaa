/*
 * Slides a bar or control group in and out with its TweenPosition in response to notifications.
 * Awake subscribes only to the show/hide pair that matches controlType, so one component serves
 * any of the five bars. Every handler is virtual so a subclass can filter it. All of them end in
 * DoTween, which plays the tween forward to show and backward to hide.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class ToggleStatusBarPosition : MonoBehaviour
{
	public enum ControlsType
	{
		BottomStatusBar,
		TopStatusBar,
        RightStatusBar,
        LeftStatusBar,
        BetControls
	}

	/// <summary>
	/// Read only in Awake, so changing it later does not move the subscription to another bar.
	/// </summary>
	public ControlsType controlType;
	
	protected TweenPosition tp;
	
	protected void Awake()
	{
		switch(controlType)
		{	
			case ControlsType.BottomStatusBar:
				NotificationCenter.DefaultCenter.AddObserver(this, "OnShowBottomStatusBar");
				NotificationCenter.DefaultCenter.AddObserver(this, "OnHideBottomStatusBar");
				break;
			case ControlsType.TopStatusBar:
				NotificationCenter.DefaultCenter.AddObserver(this, "OnShowTopStatusBar");
				NotificationCenter.DefaultCenter.AddObserver(this, "OnHideTopStatusBar");
				break;
			case ControlsType.RightStatusBar:
				NotificationCenter.DefaultCenter.AddObserver(this, "OnShowRightStatusBar");
				NotificationCenter.DefaultCenter.AddObserver(this, "OnHideRightStatusBar");
				break;
            case ControlsType.LeftStatusBar:
                NotificationCenter.DefaultCenter.AddObserver(this, "OnShowLeftStatusBar");
                NotificationCenter.DefaultCenter.AddObserver(this, "OnHideLeftStatusBar");
                break;
            case ControlsType.BetControls:
                NotificationCenter.DefaultCenter.AddObserver(this, "OnShowBetControls");
                NotificationCenter.DefaultCenter.AddObserver(this, "OnHideBetControls");
                break;
		}
		
		tp = gameObject.GetComponent<TweenPosition>();
	}
	
	public virtual void OnShowBottomStatusBar()
	{
		DoTween(true);
	}
	public virtual void OnHideBottomStatusBar()
	{
		DoTween(false);
	}
	
	
	public virtual void OnShowTopStatusBar()
	{
		DoTween(true);
	}
	public virtual void OnHideTopStatusBar()
	{
		DoTween(false);
	}
	
	
	public virtual void OnShowRightStatusBar()
	{
		DoTween(true);
	}
	public virtual void OnHideRightStatusBar()
	{
		DoTween(false);
	}

    public virtual void OnShowLeftStatusBar()
    {
        DoTween(true);
    }
    public virtual void OnHideLeftStatusBar()
    {
        DoTween(false);
    }

    public virtual void OnShowBetControls()
    {
        DoTween(true);
    }
    public virtual void OnHideBetControls()
    {
        DoTween(false);
    }
	
	/// <summary>
	/// True plays toward the tween's end position and false back toward its start. NGUI tweens
	/// continue from their current point, so a hide during a show turns back from wherever the bar
	/// is.
	/// </summary>
	protected void DoTween(bool direction)
	{
		tp.Play(direction);
	}
}
