/*
 * Shows or hides a root object around spins, based on the machine's credit winnings multiplier and
 * its final payout. Spin start and spin end notifications schedule delayed Show or Hide calls
 * through Invoke, after cancelling pending ones so only the latest takes effect. Show checks the
 * thresholds when it actually runs, not when it is scheduled. Tweens on the root are reset on show
 * or on spin events when the matching flag is set, but only while the root is active.
 */
using UnityEngine;

public class ShowBasedOnCreditsMult : MonoBehaviour
{
	public enum VisiblityConditions
	{
		DoNothing,
		Show,
		Hide
	}
	
	// When?
	[Tooltip("Show only when win is greater than this. 0 always shows.")]
	public float minimumWin = 0;
	[Tooltip("Use 0 to always show, 1 will show 2X and above")]
	public int minimumMutlipler = 1;
	
	// When to show/hide?
	[Header("When to show/hide:")]
	public VisiblityConditions spinStart = VisiblityConditions.Show;
	public VisiblityConditions spinEnd = VisiblityConditions.Hide;
	
	[Header("Show this if Winnings > Minimum Multiplier")]
	[SerializeField]
	Transform root = null;
	OnDisableResetTween tweens;
	public bool tweenOnShow = false;
	public bool tweenOnSpinStart = true;
	public bool tweenOnSpinEnd = true;
	public float showDelay = 0.0f;
	public float hideDelay = 2.5f;
	public float tweenDelay = 0.0f;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinStarted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
		// The root starts hidden; an OnDisableResetTween is added to it if missing, so its tweens
		// can be replayed.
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
		// The multiplier must be strictly above minimumMutlipler, while the payout only needs to
		// reach minimumWin. With the defaults 1 and 0, a 2X win shows the root and a 1X win hides
		// it.
		if ( SlotsEngine.Instance.machine.creditWinningsMult > minimumMutlipler && SlotsEngine.Instance.machine.finalCreditPayout >= (decimal) minimumWin )
		{
			NGUITools.SetActive( root.gameObject, true );
		}
		else
		{
			NGUITools.SetActive( root.gameObject, false );
		}
		
		if ( tweenOnShow )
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
		
		if ( tweenOnSpinStart )
		{
			ResetTweens();
		}
	}
	
	void OnSpinEnded( Notification notification )
	{
		switch ( spinEnd )
		{
			case VisiblityConditions.Show:
				// Spin end cancels every pending Invoke, including a delayed tween reset, before
				// scheduling the new call.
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
