/*
 * Flies its object along a spline tween built with the Go tween library, from where it stands
 * through the positions of transformPath, then reports arrival. Awake records the starting local
 * position, and OnEnable restores it before each flight. SetFlyPath turns the transforms into
 * padded spline points in targets, Fly hands them to Go.to, and TweenComplete posts an optional
 * notification and sends reachedMessage. It then either plays a PlayCoinHighlight or deactivates
 * the object. OnDestroy kills any tween still driving the transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyToTarget : MonoBehaviour
{
	public bool flyOnEnable = false;
	public float time = 2.0f;
	public float flyDelay = 0.0f;
	public string reachedMessage = "DestinationReached";
	public GameObject destinationReachedTarget;
	public Transform[] transformPath;
	public Vector3 randomizePathPoint = Vector3.zero;
	public GoEaseType flyEaseType = GoEaseType.Linear;
	public bool ignoreTimeScale = false;
	public bool disableSelf = true;

	public string postNotificationOnReached = string.Empty;
	
	private bool isLocal = false;
	/// <summary>
	/// Spline control points, empty until SetFlyPath runs or Fly receives a path.
	/// </summary>
	private Vector3[] targets = new Vector3[0];
	private Vector3 originalPos;

	private UISprite sprite;
	private UITexture texture;
	public bool setAlphaToZeroOnComplete = false;
	[SerializeField] private bool flyInZ = true;
	private PlayCoinHighlight disableEffect;
	
	public void Awake() 
	{
		this.originalPos = transform.localPosition;
		if( this.setAlphaToZeroOnComplete ) 
		{
			// The child sprite and texture are looked up only when setAlphaToZeroOnComplete is
			// set. OnEnable uses them to reset to opaque white.
			this.sprite = this.transform.GetComponentInChildren(typeof(UISprite)) as UISprite;
			this.texture = this.transform.GetComponentInChildren(typeof(UITexture)) as UITexture;
		}
		this.disableEffect = this.GetComponent<PlayCoinHighlight>();
	}
	
	public void OnEnable() 
	{
		// A finished flight leaves the object at its destination, so each enable puts it back at
		// the recorded start.
		transform.localPosition = originalPos;
		
		// Builds the path once from transformPath if none exists yet, so a later manual
		// Fly(targets) has points.
		if( this.transformPath.Length > 0 && this.targets.Length == 0 ) {
			SetFlyPath( this.transformPath );
		}
		
		if( this.flyOnEnable ) 
		{
			// With flyOnEnable the path is rebuilt on every enable, so the start point and random
			// offsets are recomputed each time.
			SetFlyPath( this.transformPath );
			if( this.flyDelay == 0.0f ) {
				Fly( this.targets );	
			} else {
				// The tween itself waits flyDelay before starting.
				StopAllCoroutines();
				Fly( this.targets );
			}
		}

		if( this.setAlphaToZeroOnComplete ) {
			if( this.sprite != null ) {
				this.sprite.alpha = 1.0f;
				this.sprite.color = Color.white;
			}
			if( this.texture != null ) {
				this.texture.alpha = 1.0f;
				this.texture.color = Color.white;
			}
		}
	}

	public void OnDestroy() 
	{
		Go.killAllTweensWithTarget(this.transform);
	}

	public void Fly( Vector3[] mPath ) 
	{
		Fly( mPath, null ); // meta to call the main Fly() function
	}
	
	public void Fly( Vector3[] mPath, GameObject sendReachedEventTo )
	{
		// An empty path starts no tween, so TweenComplete never runs and no message is sent.
		targets = mPath;
		
		if( this.targets.Length > 0 )
		{	
			GoSpline mSpline = new GoSpline(targets);
		
			// The spline is applied to the transform's position. flyDelay delays the start, and
			// completion runs TweenComplete.
			GoTweenConfig config  = new GoTweenConfig()
			.positionPath(mSpline)
			.setEaseType(this.flyEaseType)
			.setDelay(this.flyDelay)
            .onComplete(a => TweenComplete());
			
			
			Go.to(this.transform, time, config);
		}

		// The target is replaced whenever an object is passed. If none is passed, the current
		// destinationReachedTarget is kept.
		if( sendReachedEventTo != null ) 
		{
			this.destinationReachedTarget = sendReachedEventTo;	
		}
	}
	
	IEnumerator yieldFly(float delay) 
	{
		yield return new WaitForSeconds(delay);
		Fly( this.targets );
	}
	
	private void SetFlyPath(Transform[] transforms)
	{
		// Two padding points surround the real ones. For two transforms A and B with no
		// randomization: targets[1] = current position P, targets[2] = A, targets[3] = B,
		// targets[0] = 2P - A, targets[4] = 2B - A.
		targets = new Vector3[transforms.Length + 3];
		
		targets[1] = this.transform.position;
		
		// Need a couple of points lined up for linear tweens to function
		for( int i = 2; i < this.targets.Length - 1; i++ ) 
		{
			Vector3 mRandom = Vector3.zero;
			
			// The last transform's point is never randomized. Earlier ones get each axis offset by
			// a value from 0 to that axis of randomizePathPoint.
			if( i < this.targets.Length - 2 && this.randomizePathPoint != Vector3.zero ) {
				mRandom = new Vector3( Random.Range( 0, this.randomizePathPoint.x ), 
				                      Random.Range( 0, this.randomizePathPoint.y ), 
				                      Random.Range( 0, randomizePathPoint.z ));
			}
			
			targets[i] = transforms[i-2].position + mRandom;
		}
		
		// Use the first couple of segments in a straight line to the first target
		this.targets[0] = targets[1] - (targets[2] - targets[1]);
		
		// Last points has to go in a straight line, too
		this.targets[targets.Length-1] = this.targets[targets.Length-2] - (this.targets[targets.Length-3] - this.targets[targets.Length-2]);

		// No depth change 
		if( !this.flyInZ ) {
			for(int i = 0; i < targets.Length; i++ ) {
				// Set works on the array element in place, flattening every point to the object's
				// current depth.
				this.targets[i].Set(this.targets[i].x, this.targets[i].y, this.transform.position.z);
			}
		}
	}

	private void TweenComplete() 
	{
		try 
		{
			if (!string.IsNullOrEmpty(this.postNotificationOnReached))
			{
				NotificationCenter.DefaultCenter.PostNotification(null, this.postNotificationOnReached);
			}
			if (this.destinationReachedTarget != null)
			{
				// With an explicit target, the message must have a receiver there, or Unity logs
				// an error. When sent to self, a missing receiver is ignored.
				this.destinationReachedTarget.SendMessage(this.reachedMessage);
			}
			else
			{
				this.gameObject.SendMessage(reachedMessage, SendMessageOptions.DontRequireReceiver);
			}
			if (disableSelf) 
			{
				// A PlayCoinHighlight component on the object replaces deactivation as the way the
				// flyer is hidden.
				if (this.disableEffect)
				{
					this.disableEffect.Play();
				}
				else
				{
					NGUITools.SetActive(this.gameObject, false);
				}
			}
		} 
		catch(System.Exception) 
		{
			// Any exception in the completion steps is swallowed here and only logged, so later
			// steps in the try block are skipped.
			Debug.LogError("FlyToTarget.TweenComplete(). Object that you're trying to free has been destroyed, cleaning up.");
		}
	}
}
