/*
 * After the base update, clones this display under TransitionUI's logo panel and hides the
 * original. The clone is then tweened from the original's position, taken at the target's depth,
 * to logoTweenTo over 0.6 seconds, and its extra tweens are played too. The tweenTransform
 * property only looks up and caches the TweenTransform on this object.
 */
using UnityEngine;
using Wellezo.Core.Util;

public class MachineTransitionTweenToPosition : MachineDisplayUpdateSpecific
{
	[SerializeField] UITweener [] AdditionalTweensToPlay;
	TweenTransform _tweenTransform;

	/// <summary>
	/// Looked up from this object on first access and kept afterwards.
	/// </summary>
	public TweenTransform tweenTransform
	{
		get
		{
			if(null == _tweenTransform)
			{
				_tweenTransform = GetComponent<TweenTransform>();
			}
			return _tweenTransform;
		}
	}

	public override void DoUpdateDisplay(MachineStatePayload machineInfo)
	{
		base.DoUpdateDisplay(machineInfo);

		// Without a logo panel the transition is skipped, and the original stays visible.
		if(MonoSingleton<TransitionUI>.Instance.logoPanel == null)
		{
			return;
		}
		GameObject clone = NGUITools.AddChild(MonoSingleton<TransitionUI>.Instance.logoPanel.gameObject, gameObject);
		GameObject cloneTransformFrom = new GameObject("Transition_CloneTransformFrom");
		// The start takes its z from the target, so the tween does not move the clone in depth.
		cloneTransformFrom.transform.position = new Vector3(transform.position.x, transform.position.y, MonoSingleton<TransitionUI>.Instance.logoTweenTo.position.z);
		cloneTransformFrom.transform.localRotation = transform.localRotation;
		cloneTransformFrom.transform.localScale = transform.localScale;
		
		// The original is hidden only after the clone is made, so the clone is created from an
		// active object.
		NGUITools.SetActive(gameObject, false);
		
		clone.AddComponent<DestroyOnLevelWasLoaded>();
		
		// This local is the clone's tween, not the property above, which refers to this object's
		// own TweenTransform.
		TweenTransform tweenTransform = clone.transform.GetOrAddComponent<TweenTransform>();
		tweenTransform.delay = 0;
		tweenTransform.duration = 0.6f;
		tweenTransform.method = UITweener.Method.EaseIn;
		
		tweenTransform.from = cloneTransformFrom.transform;
		tweenTransform.to = MonoSingleton<TransitionUI>.Instance.logoTweenTo;
		
		tweenTransform.Play(true);
		// Called on the clone's component, so its own AdditionalTweensToPlay are played instead of
		// those on the now hidden original.
		clone.GetComponent<MachineTransitionTweenToPosition>().PlayAdditionalTweens();
	}


	public void PlayAdditionalTweens()
	{
		foreach ( UITweener tween in AdditionalTweensToPlay )
		{
			tween.Play(true);
		}
	}
}
