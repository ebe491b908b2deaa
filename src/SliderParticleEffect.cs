/*
 * Starts and stops a slider power-up effect, driving a particle system and optional scale, alpha
 * and color tweens together.
 */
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

	
	public void PowerUpSliderEffect (bool play) {
		if (play) {
			energyOrbs.Play();
			
			// Each tween is reset before playing forward so every start replays from its
			// beginning; unassigned tweens are skipped.
			if ( energyOrbsScale ) {
				energyOrbsScale.Reset();
				energyOrbsScale.Play(play);
			}
			
			if ( energyOrbsAlpha ) {
				energyOrbsAlpha.Reset();
				energyOrbsAlpha.Play(play);
			}
			
			if ( energyOrbsColor ) {
				energyOrbsColor.Reset();
				energyOrbsColor.Play(play);
			}

		} else  {
			energyOrbs.Stop();
			
			// On stop, tweens play in reverse from their current point, without reset.
			if ( energyOrbsScale ) {
				energyOrbsScale.Play(play);
			}
			
			if ( energyOrbsAlpha ) {
				energyOrbsAlpha.Play(play);
			}
			
			if ( energyOrbsColor ) {
				energyOrbsColor.Play(play);
			}
		}
	}

	/// <summary>
	/// True when minVisiblePoint is unset or lies left of this object on world x.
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
