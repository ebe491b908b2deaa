/*
 * Moves its transform along a GoKit spline built from the path transforms' world positions,
 * starting when enabled if onEnable is set. Enabling kills earlier tweens on the transform and
 * records its local position. Disabling puts the object back at that position, so each activation
 * starts from the same place.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenMoveTo : MonoBehaviour {


	public Transform[] path;
	public GoLookAtType lookAt = GoLookAtType.None;
	public float delay = 0.0f;
	public bool onEnable = true;
	public bool disableAfterComplete = true;
	public float time = 1.0f;
	public int iterations = -1;
	public bool ignoreTimeScale = true;
	public GoEaseType easeType;
	public GoLoopType loopType;
	private GoSpline goSpline;
	private Vector3 startingPosition = Vector3.zero; 

	public void Awake()
	{		
		if(path != null && path.Length > 0)
		{
			List <Vector3> pathList = new List<Vector3>();
			foreach (Transform trans in path)
			{
				pathList.Add(trans.position);
			}
			// The spline copies the positions once in Awake, so moving the path transforms later
			// does not change the route.
			goSpline = new GoSpline (pathList, true);
		}
	}

	public void OnEnable()
	{
		Go.killAllTweensWithTarget(transform);
		startingPosition = transform.localPosition;
		if(onEnable)
		{
			MoveTo();
		}
	}

	public void OnDisable()
	{
		transform.localPosition = startingPosition;
	}

	public void OnDestroy()
	{
		Go.killAllTweensWithTarget(transform);
	}

	public void MoveTo()
	{
		GoTweenConfig config = new GoTweenConfig();
		// The false argument takes the path positions as absolute rather than relative to the
		// current position.
		config.positionPath(goSpline, false, lookAt)
			.setDelay(delay)
			.setEaseType(easeType)
			
			.setIterations(iterations)
			.onComplete(a => OnComplete());
		config.loopType = loopType;
		Go.to(this.transform, time, config);
	}

	private void OnComplete()
	{
		if (disableAfterComplete)
		{
			NGUITools.SetActive(this.gameObject, false);	
		}
	}
}
