/*
 * Shows or hides a UILabel according to whether the reels are spinning, as set by
 * visibleWhenSpinning and visibleWhenNormal. Awake caches the label, OnEnable sets the state from
 * ReelsManager's current spin state, and Start subscribes to the spin start and end notifications
 * whose handlers switch it afterwards.
 */
using UnityEngine;

/// <summary>
/// Simple script to toggle hide and take text
/// </summary>
[RequireComponent(typeof(UILabel))]
public class ToggleLabelOnSpin : MonoBehaviour
{
	UILabel label;
	public string textWhenSpinning = "Alt Text";
	string originalText;
	bool toggled;
	public bool visibleWhenSpinning = true;
	public bool visibleWhenNormal = true;
	
	bool firstRun = true;

	private void Awake()
	{
		this.label = (UILabel)this.gameObject.GetComponent(typeof(UILabel));
		this.originalText = this.label.text;
		
	}

	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		
		if(!this.visibleWhenNormal)
		{
			this.label.enabled = false;
		}
		
		if(this.firstRun)
		{
			if(this.visibleWhenNormal)
			{
				this.label.enabled = true;
				firstRun = false;
			}			
		}		
	}

	/// <summary>
	/// When both flags are true the label is never touched here; each branch changes it only when
	/// one of the flags is false.
	/// </summary>
	public void OnEnable()
	{
		// A nonzero spin state is treated as spinning.
		if(MonoSingleton<ReelsManager>.Instance.GetSpinState() != 0)
		{
			if (!this.visibleWhenSpinning)
			{
				this.label.enabled = false;
			}
			else if (!this.visibleWhenNormal)
			{
				this.label.enabled = true;
			}
			
			
		}
		else
		{
			if (!this.visibleWhenNormal)
			{
				this.label.enabled = false;
			}
			else if (!this.visibleWhenSpinning)
			{
				this.label.enabled = true;
			}
		}
	}
	
	public void OnSpinStarted(Notification notification)
	{
        Debug.LogError("This debug is here to verify if this is beign used. I guess it is");
        
		if(!this.visibleWhenNormal)
		{
			this.label.enabled = true;
		}
		
		// This runs after the previous check, so with both flags false the label ends up disabled.
		if (!this.visibleWhenSpinning)
		{
			this.label.enabled = false;
		}
		
	}
	
	public void OnSpinEnded(Notification notification)
	{
        Debug.LogError("This debug is here to verify if this is beign used. I guess it is");
        if (!this.visibleWhenSpinning)
		{
			this.label.enabled = true;
		}
		
		if (!this.visibleWhenNormal)
		{
			this.label.enabled = false;
		}
	}
	
	
}
