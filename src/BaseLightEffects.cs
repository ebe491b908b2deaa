// Base of the bonus wheel's light rings: each kind plays its own idle, spin and reward lights.
using UnityEngine;

public abstract class BaseLightEffects : MonoBehaviour
{
	public enum STATE { IDLE, ACTION, REWARD }

	public abstract void PlayIdleAnimations();
	public abstract void PlaySpinAnimation();
	public abstract void ForceStopAllAnimations();
	public abstract void ChangeState(STATE state);
	public abstract void Idle1();
}
