/*
 * On button release, makes this transform the start point of the given TweenTransform. Does
 * nothing when no tween is assigned.
 */
using UnityEngine;

public class SetFromTweenTransform : MonoBehaviour
{	
	public TweenTransform tween;
		
	public void OnPress( bool isPressed )
	{
		if( isPressed == false )
		{
			SetFromTransform();
		}
	}
	
	public void SetFromTransform()
	{
		if( !tween )
		{
			return;
		}
		
		if( !transform )	
		{
			return;
		}
		
		tween.from = transform;
		
	}
}
