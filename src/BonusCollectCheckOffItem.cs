/*
 * Drives one check-off mark. SetChecked fades the checked sprite in over 0.15 s and plays the
 * particles, and SetUnchecked fades it out. Both hide the ready sprite, and SetColor tints the
 * particles and both sprites.
 */
using UnityEngine;

public class BonusCollectCheckOffItem : MonoBehaviour {
	
	public UISprite checkedSprite;
	public UISprite readySprite;
	public ParticleSystem particles;
	
	public void SetChecked() {
		SetCheckState(true);
		particles.Play();
		SetReady(false);
	}
	
	public void SetUnchecked() {
		SetCheckState(false);
		SetReady(false);
	}
	
	public void SetCheckState(bool state) {
		
		if (state) {
			TweenAlpha.Begin(checkedSprite.gameObject, 0.15f, 1 );
		} else {
			TweenAlpha.Begin(checkedSprite.gameObject, 0.15f, 0 );
		}
	}
	
	public void SetReady(bool state) {
		NGUITools.SetActive(readySprite.gameObject, state);
	}
	
	public void SetColor(Color color) {
		particles.startColor = color;
		checkedSprite.color = color;
		readySprite.color = color;
	}
}
