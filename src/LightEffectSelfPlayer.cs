/*
 * Plays a LightEffects idle loop while enabled, and stops it on disable or destroy.
 */
using UnityEngine;

public class LightEffectSelfPlayer : MonoBehaviour 
{
		public LightEffects lightEffects;

		void OnEnable()
		{
				lightEffects.PlayIdleAnimations ();
		}

		void OnDisable()
		{
				lightEffects.ForceStopAllAnimations();
		}

		void OnDestroy()
		{
				lightEffects.ForceStopAllAnimations();
		}
}
