/*
 * Plays a swirl effect on enable: rotation on, scale reset to the tween's start and played
 * forward, trails on. OnTweenScaleComplete stops the rotation and, waitBeforeReset seconds later
 * (2 by default), turns the trails off and resets and disables the tween.
 */
using UnityEngine;

public class TrailRenderSwirls : MonoBehaviour
{
	#region Internal properties

	[SerializeField]
	private TweenScale tweenScale = null;

	[SerializeField]
	private rotate rotateComp = null;

	[SerializeField]
	private TrailRenderer[] trailrenderers = new TrailRenderer[0];

	[SerializeField]
	private float waitBeforeReset = 2f;

	#endregion

	private void OnEnable()
	{
		DoEffect();
	}

	private void OnDisable()
	{
		// Cancels a pending reset, so disabling the object during the wait skips it.
		StopAllCoroutines();
	}

	#region Private functions

	private void DoEffect()
	{
		rotateComp.enabled = true;
		tweenScale.transform.localScale = tweenScale.from;
		tweenScale.Play(true);
		SetEnableTrailRenderer(true);
	}

	private System.Collections.IEnumerator OnComplete()
	{
		rotateComp.enabled = false;

		yield return new WaitForSeconds(waitBeforeReset);

		SetEnableTrailRenderer(false);
		tweenScale.Reset();
		tweenScale.enabled = false;
	}

	private void OnTweenScaleComplete()
	{
		StartCoroutine(OnComplete());
	}

	private void SetEnableTrailRenderer(bool isEnabled)
	{
		for (int i = 0; i < trailrenderers.Length; i++)
			trailrenderers[i].enabled = isEnabled;
	}

	#endregion
}
