/*
 * Shows a root object after spins that award free spins, when the number gained falls within a set
 * range during a free spin. Spin notifications schedule a delayed Show or Hide through Invoke,
 * cancelling pending calls first. Show evaluates the condition at the moment it runs. Tweens on
 * the root are reset when it is shown or at spin end, and only while the root is active.
 */
using UnityEngine;

public class ShowOnGainedSpins : MonoBehaviour
{
	public enum VisiblityConditions
	{
		DoNothing,
		Show,
		Hide
	}
	
	// When to show/hide?
	[Header("When to show/hide:")]
	public VisiblityConditions spinStart = VisiblityConditions.Show;
	public VisiblityConditions spinEnd = VisiblityConditions.Hide;
	public int minimumGained = 1;
	public int maximumGained = 10000;

	[Header("Show this if Free Spins Gained")]
	[SerializeField]
	Transform root = null;
	OnDisableResetTween tweens;
	public bool tweenOnSpinStart = true;
	public bool tweenOnSpinEnd = true;
	public float showDelay = 0.0f;
	public float hideDelay = 2.5f;
	public float tweenDelay = 0.0f;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinStarted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
		NGUITools.SetActive( root.gameObject, false );
		tweens = root.GetOrAddComponent<OnDisableResetTween>();
		CancelInvoke();
	}
	
	void OnEnable()
	{
		CancelInvoke();
		Show();
	}
	
	void Show()
	{
		CancelInvoke( "Hide" );
		// Both bounds are inclusive. With 1 and 10000, gaining 3 spins during a FREESPIN shows the
		// root, while 0 gained or any other spin type hides it.
		if ( SlotsEngine.Instance.machine.freespinsGained >= minimumGained 
			&& SlotsEngine.Instance.machine.freespinsGained <= maximumGained 
			&& SlotsEngine.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN )
		{
			NGUITools.SetActive( root.gameObject, true );
		}
		else
		{
			NGUITools.SetActive( root.gameObject, false );
		}
		
		// This reads tweenOnSpinStart, so that flag controls the tween reset whenever Show runs,
		// including from OnEnable.
		if ( tweenOnSpinStart )
		{
			ResetTweens();
		}
	}
	
	void Hide()
	{
		CancelInvoke( "Show" );
		NGUITools.SetActive( root.gameObject, false );
	}
	
	void OnSpinStarted( Notification notification )
	{
		switch ( spinStart )
		{
			case VisiblityConditions.Show:
				CancelInvoke( "Show" );
				CancelInvoke( "Hide" );
				Invoke( "Show", showDelay );
				break;
				
			case VisiblityConditions.Hide:
				CancelInvoke( "Show" );
				CancelInvoke( "Hide" );
				Invoke( "Hide", hideDelay );
				break;
		}
	}
	
	void OnSpinEnded( Notification notification )
	{
		switch ( spinEnd )
		{
			case VisiblityConditions.Show:
				CancelInvoke();
				Invoke( "Show", showDelay );
				break;
				
			case VisiblityConditions.Hide:
				CancelInvoke();
				Invoke( "Hide", hideDelay );
				break;
		}
		
		if ( tweenOnSpinEnd )
		{
			Invoke( "ResetTweens", tweenDelay );
		}
	}
	
	void ResetTweens()
	{
		if ( root.gameObject.activeSelf )
		{
			tweens.ResetEffectRecursively( tweens.gameObject.transform );
		}
	}
}
