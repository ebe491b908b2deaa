/*
 * Animates an array of light objects by toggling them from coroutines and InvokeRepeating calls.
 * Idle play alternates between Idle1, which blinks even and odd lights, and Idle2, a single light
 * chasing round the ring, driven by IdleCountDownLoop. The action state fills the lights in and
 * out for spinStateDuration. ForceStopAllAnimations cancels all invokes and coroutines and turns
 * every light off, and ChangeState calls it first so that patterns never overlap.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Light effects.
/// This runs coroutines to animate sequences on and off.
/// </summary>
public class LightEffects : BaseLightEffects 
{
		public GameObject[] lights;
		public Animation animType;

		public float flickerSequenceDelay = 0.1f;
		public float evenLightDuration = 0.2f;
		public float oddLightDuration = 0.2f;
		public float fillDelay = 0.2f;

		private float idleTimer = 0f;
		private bool idleAnimChange = false;
		private bool forceStopIdle = false;

		public float idleStateDuration1 = 3f;
		public float idleStateDuration2 = 3f;
		public float spinStateDuration = 3f;

		[SerializeField] LightEffectAnimType whatAnimType;
		enum LightEffectAnimType
		{
			Idle1,
			Idle2,
			Spin
		};

		/// <summary>
		/// Unity will not start a coroutine on an inactive object, so every starter checks this
		/// first and does nothing otherwise.
		/// </summary>
		private bool CanStartCoroutine()
		{
			return enabled && gameObject.activeSelf && gameObject.activeInHierarchy;
		}

		void OnEnable()
		{
				SetAllLights (false);
		}

		public override void PlayIdleAnimations()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				StartCoroutine(IdleCountDownLoop(0));			
		}

		public override void PlaySpinAnimation()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				StartCoroutine(SpinCountDownLoop());
				
		}

		public override void ForceStopAllAnimations()
		{
				CancelInvoke();

				// Make sure we don't have any left over coroutines
				StopAllCoroutines ();

				SetAllLights (false);
		}

		/// <summary>
		/// The REWARD state starts no pattern, so all lights stay off after the forced stop.
		/// </summary>
		public override void ChangeState( STATE state )
		{
				ForceStopAllAnimations();
				if (!CanStartCoroutine())
				{
						return;
				}
				switch (state)
				{
						case STATE.IDLE:
								PlayIdleAnimations();
								break;
						case STATE.ACTION:
								PlaySpinAnimation();
								break;
						case STATE.REWARD:
								break;
						default:
								break;
				}
		}

		private void AffectLight( int lightIndex, bool isActive)
		{
				NGUITools.SetActive(lights[lightIndex], isActive);
		}

		public void SetAllLights( bool isActive)
		{
				for (int i = 0; i < lights.Length; i++)
				{
						AffectLight(i, isActive);
				}
		}

		private void PlayLightFlickerSequenceCW()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				// The clockwise chase walks from the last index down to 0, and the
				// counter-clockwise chase walks up from 0.
				StartCoroutine(FlickerSequence(lights.Length - 1 , true));
		}

		private void PlayLightFlickerSequenceCWW()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				StartCoroutine(FlickerSequence(0 , false));
		}

		private void PlayOddLights()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				// Starts a timed flash for indices 1, 3, 5 and so on; PlayEvenLights covers 0, 2,
				// 4.
				for (int i = 1; i < lights.Length; i += 2)
				{
						StartCoroutine(AutoToggleLight(i, oddLightDuration));					
				}
		}

		private void PlayEvenLights()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				for (int i = 0; i < lights.Length; i += 2)
				{
						StartCoroutine(AutoToggleLight(i, evenLightDuration));
				}
		}

		private void PlayFillInOut(bool clockWise)
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				StartCoroutine(FillInOut(clockWise));
		}

		private void PlayFillInOutCW()
		{
				PlayFillInOut(true);
		}

		private void PlayFillInOutCCW()
		{
				PlayFillInOut(false);
		}

		/// <summary>
		/// Switch struts on and off
		/// </summary>
		public override void Idle1()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				// With both durations at 0.2, even lights fire at 0.4 s and then every 0.4 s. Odd
				// lights first fire at 0.6 s, so the two sets alternate 0.2 s apart.
				InvokeRepeating("PlayEvenLights", evenLightDuration * 2, evenLightDuration * 2);
				InvokeRepeating("PlayOddLights", oddLightDuration * 2 + evenLightDuration , oddLightDuration * 2);		
		}

		/// <summary>
		/// Light goes round
		/// </summary>
		private void Idle2()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				// Starts a new chase every 7 flicker delays (0.7 s with the default).
				InvokeRepeating("PlayLightFlickerSequenceCW", flickerSequenceDelay * 7, flickerSequenceDelay * 7);
		}

		/// <summary>
		/// Fill up and down
		/// </summary>
		private void SpinAnimation()
		{
				if (!CanStartCoroutine())
				{
						return;
				}
				// Starts at once and repeats every two full fill passes. With 10 lights and
				// fillDelay 0.2, that is every 4 s.
				InvokeRepeating("PlayFillInOutCCW", 0, fillDelay * lights.Length * 2);
		}


		/// <summary>
		/// Sets one light, waits fillDelay, then recurses to the next index, stopping once it
		/// passes either end. A 10-light pass takes 10 × 0.2 = 2 s.
		/// </summary>
		private IEnumerator Fill(int index, bool isActive, bool clockWise)
		{
				if(clockWise)
				{
						if(index < 0)
						{
								yield break;
						}
				}
				else if (index >= lights.Length)
				{
						yield break;
				}

				AffectLight(index, isActive);
				yield return new WaitForSeconds(fillDelay);

				yield return StartCoroutine(Fill(clockWise ? index - 1 : index + 1, isActive, clockWise));
		}

		private IEnumerator FillInOut(bool clockWise)
		{
				StartCoroutine(Fill(clockWise ? lights.Length - 1 : 0, true, clockWise));
				// Waits (length + 6) fill delays before unfilling in the same direction. With 10
				// lights at 0.2 s, that is 3.2 s: the fill takes 2 s, then all lights stay lit for
				// about 1.2 s.
				yield return new WaitForSeconds(fillDelay * (lights.Length + 6));

				StartCoroutine(Fill(clockWise ? lights.Length - 1  : 0, false, clockWise));
		}

		private IEnumerator FlickerSequence(int index, bool clockWise)
		{
				if(clockWise)
				{
						if(index < 0)
						{
								yield break;
						}
				}
				else if (index >= lights.Length)
				{
						yield break;
				}

				// Only one light is lit at a time; it goes off before the next one is handled.
				AffectLight(index, true);
				yield return new WaitForSeconds(flickerSequenceDelay);
				AffectLight(index, false);

				yield return StartCoroutine(FlickerSequence(clockWise ? index - 1 : index + 1, clockWise));
		}

		private IEnumerator AutoToggleLight(int lightIndex, float duration)
		{
				AffectLight(lightIndex, true);
				yield return new WaitForSeconds(duration);
				AffectLight(lightIndex, false);
		}

		/// <summary>
		/// Dictates idle animations on interface
		/// Alternates between the Idle2 animation and the Idle1 animation,
		/// waiting idleStateDuration1 or idleStateDuration2 seconds between switches
		/// </summary>
		/// <param name="duration">Duration.</param>
		private IEnumerator IdleCountDownLoop(float duration)
		{
				yield return new WaitForSeconds(duration);

				// Stops the repeating calls of the previous idle pattern before switching.
				CancelInvoke();

				if (idleAnimChange)
				{
						// Lets a chase already running finish before the blinking starts; 0.1 s ×
						// 10 lights is 1 s.
						yield return new WaitForSeconds(flickerSequenceDelay * lights.Length);
						idleAnimChange = false;
						Idle1();
				}
				else
				{
						idleAnimChange = true;
						Idle2();
				}

				// Loops by recursion until stopped. After Idle2 starts it waits
				// idleStateDuration1; after Idle1 it waits idleStateDuration2.
				yield return StartCoroutine(IdleCountDownLoop(idleAnimChange ? idleStateDuration1 : idleStateDuration2));
		}

		/// <summary>
		/// Dictates spin animation loop
		/// </summary>
		private IEnumerator SpinCountDownLoop()
		{
				SpinAnimation();
			
				// Runs only once: after spinStateDuration the repeating fill is cancelled, though
				// Fill coroutines already running finish their pass.
				yield return new WaitForSeconds(spinStateDuration);
				CancelInvoke();
		}

		/// <summary>
		/// Starts the single pattern chosen by the serialized whatAnimType, with no idle
		/// alternation.
		/// </summary>
		public void SetLightAnimation()
		{
				switch(whatAnimType)
				{
						case LightEffectAnimType.Idle1:
								Idle1();
								break;
						case LightEffectAnimType.Idle2:
								Idle2();
								break;
						case LightEffectAnimType.Spin:
								SpinAnimation();
								break;
						default:
								break;
				}
		}
}
