using UnityEngine;

public class SliderParticleEffect  : MonoBehaviour {
	
	public TweenAlpha energyOrbsAlpha;
	public TweenScale energyOrbsScale;
	public ParticleSystem energyOrbs;
	public TweenColor energyOrbsColor;
	public Transform minVisiblePoint;
	
	
	public void StartEffect () {
		PowerUpSliderEffect (true);
	}

	public void StopEffect () {
		PowerUpSliderEffect (false);
	}

	
	/// <summary>
	/// True restarts the orb particles and rewinds each tween before playing it forward; false
	/// stops emission and plays the tweens backward from where they are. Missing tweens are
	/// skipped, but energyOrbs must be assigned.
	/// </summary>
	public void PowerUpSliderEffect (bool trueFalse) {
		if (trueFalse) {
			energyOrbs.Play();
			
			if ( energyOrbsScale ) {
				// Reset rewinds the tween so every start plays from its beginning.
				energyOrbsScale.Reset();
				energyOrbsScale.Play(trueFalse);
			}
			
			if ( energyOrbsAlpha ) {
				energyOrbsAlpha.Reset();
				energyOrbsAlpha.Play(trueFalse);
			}
			
			if ( energyOrbsColor ) {
				energyOrbsColor.Reset();
				energyOrbsColor.Play(trueFalse);
			}

		} else  {
			energyOrbs.Stop();
			
			if ( energyOrbsScale ) {
				energyOrbsScale.Play(trueFalse);
			}
			
			if ( energyOrbsAlpha ) {
				energyOrbsAlpha.Play(trueFalse);
			}
			
			if ( energyOrbsColor ) {
				energyOrbsColor.Play(trueFalse);
			}
		}
	}

	/// <summary>
	/// With no minVisiblePoint assigned, this counts as visible.
	/// </summary>
	bool isMinVisible()
	{
		if (minVisiblePoint == null)
			return true;
		
		if (minVisiblePoint.position.x < transform.position.x)
			return true;
		
		return false;
	}
}
