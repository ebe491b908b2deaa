/*
 * Spins a symbol sprite like a wheel with three chained Z-rotation tweens: a relative pull-back,
 * an absolute turn to a random wedge, and a relative punch to settle. Play starts the chain and a
 * looping spin sound, and a timed OnSpinComplete stops the loop and plays the stop sound.
 * OnDisable tears down the tweens, pending invokes and sounds.
 */
using com.ixmeza.animation.springs;
using com.ixmeza.reels;
using UnityEngine;

public class AnimatedSpinReelSymbol : MonoBehaviour
{
	public UISprite symbolSprite;

	public GoEaseType spinStage1Type;
	private GoEaseType spinStage2Type;
	private GoEaseType spinStage3Type = GoEaseType.Punch;
	
	private float startForce = -15;
	private float stage1Duration = 0.5f;

	private float stage2Duration = 0.5f;

	private float stopForce = 0.3f;
	private float stage3Duration = 0.5f;
	
	private int rotations = 3;
	private int totalWedges = 20;
	
	private int reelPosX;
	private int reelPosY;
	private bool isTopSymbol;
	private GoTweenChain tweenChain;
	private bool isSpinning;
	
	public AudioClip wheelSpinSound;
	private AudioSource wheelSpinSoundLoop;
	public AudioClip wheelSpinStop;

	void Awake()
	{
		if (symbolSprite == null) {
			symbolSprite = GetComponent<UISprite>();
		}
	} 
	
	void OnDisable() {	
		ClearAnimation();
		
		CancelInvoke();
		
		// This is cleared before StopSounds, so disabling mid-spin silences the loop without
		// playing the stop sound.
		isSpinning = false;
		StopSounds();
	}
	
	public void SetupReelPos(int posX, int posY, bool topSymbol = false) {
		reelPosX = posX;
		reelPosY = posY;
		isTopSymbol = topSymbol;
	}
	
	public void ClearAnimation() {
		if (tweenChain != null) {
			tweenChain.destroy();
		}
		symbolSprite.transform.localRotation = Quaternion.identity;
	}
	
	public void Play() {
		Spin();
	}

	private void Spin ()
	{
			isSpinning = true;
		
			// Integer Random.Range excludes its maximum, so with 20 wedges this picks 1 to 9
			// wedges of 18 degrees each, giving 18 to 162 degrees.
			float wedge = (int) Random.Range(1, totalWedges / 2) * (360 / totalWedges);
			float rotation = 360 * rotations;
			
			tweenChain = new GoTweenChain();
			
			GoTweenConfig configStage1 = new GoTweenConfig()
				.localEulerAngles(new Vector3(0, 0, startForce), true)
				.setEaseType(spinStage1Type);
			
			// Stage 2 tweens to the absolute angle 1080 plus the wedge, which is three full turns
			// with the default 3 rotations.
			GoTweenConfig configStage2 = new GoTweenConfig()
				.localEulerAngles(new Vector3(0, 0, (rotation + wedge)), false)
				.setEaseType(spinStage2Type);
			
			GoTweenConfig configStage3 = new GoTweenConfig()
				.localEulerAngles(new Vector3(0, 0, stopForce), true)
				.setEaseType(spinStage3Type);
			
			GoTween stage1 = new GoTween(symbolSprite.gameObject.transform, stage1Duration, configStage1);
			GoTween stage2 = new GoTween(symbolSprite.gameObject.transform, stage2Duration, configStage2);
			GoTween stage3 = new GoTween(symbolSprite.gameObject.transform, stage3Duration, configStage3);
				
			tweenChain.append(stage1).append(stage2).append(stage3);
			tweenChain.autoRemoveOnComplete = true;
			tweenChain.play();
			
			if(!wheelSpinSoundLoop || !wheelSpinSoundLoop.isPlaying)
				wheelSpinSoundLoop = SoundManager.PlaySFX (wheelSpinSound, true, this.stage1Duration, float.MaxValue, float.MaxValue);
			
			CancelInvoke("OnSpinComplete");
			// This fires after the 1.5 seconds of all three stages. Any pending call is cancelled
			// first, so a restarted spin gets the full time.
			Invoke("OnSpinComplete", this.stage1Duration + this.stage2Duration + this.stage3Duration);
	}
	
	private void OnSpinComplete ()
	{
			// StopSounds must run while isSpinning is still true, or the stop sound would not
			// play.
			StopSounds();
			isSpinning = false;
	}
	
	private void StopSounds()
	{
		if(wheelSpinSoundLoop)
			wheelSpinSoundLoop.Stop();
		if(isSpinning)
			SoundManager.PlaySFX (wheelSpinStop, false, 0f, float.MaxValue, float.MaxValue);
	}

}
