/*
 * Drives the visuals of one slot-machine reel through a spin: a wind-up, a spinning phase, a stop
 * with a bounce, and the effects shown once it has stopped. The spinning phase takes one of two
 * paths, chosen by useBlurReels. In the first, a rotating cylinder of blurred sprites
 * (motionBlurRoot) stands in for the hidden symbol strip, and SpinStopped runs by Invoke at
 * spinFinishTime. In the second, GoKit scrolls the strip's parent. The normal order is Init (after
 * reelNumber is set), then Spin, WindUpComplete, SpinStopped (directly or through ScrollComplete)
 * and OnReelHasSettled, which returns the reel to idle. Reels coordinate near-hit anticipation
 * through ReelsManager.Instance.reels: one reel writes spinLongerRow on later reels and calls
 * their SpinLonger, RemoveSpinLonger and Stop. Symbol names come from
 * slotsEngine.machine.GetSymbol, with strip rows running from -1 to numberOfRows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ReelFX;

public class Reel : MonoBehaviour {

	/// <summary>
	/// Lifecycle of a reel. Spin, Scroll and Nudge set spinning; SpinStopped and Stop set stopping;
	/// OnReelHasSettled returns to idle. Update animates the blur cylinder only while the reel is
	/// spinning or stopping.
	/// </summary>
	public enum ReelState {
		idle, spinning, stopping
	};

	/// <summary>
	/// 0 is the first enum member, so the reel starts idle.
	/// </summary>
	private ReelState currentReelState = 0;
	/// <summary>
	/// Index of this reel in the machine's reel columns and in ReelsManager.Instance.reels. It must
	/// be assigned before Init, which reads this reel's symbols from the machine.
	/// </summary>
	[NonSerialized] public int reelNumber;
	public Transform symbolsRoot;
	
	//Motion Blur variables
	public UIPanel motionBlurPanel;
	public Transform motionBlurRoot;
	/// <summary>
	/// Sized to the level's motionBlurSymbolsCount in CreateMotionBlurSymbols, with one sprite per
	/// position around the cylinder.
	/// </summary>
	UISprite[] motionBlurSymbolSprites;
	/// <summary>
	/// Created only when the level has a backgroundTilePrefab, so it stays null otherwise.
	/// </summary>
	UISprite[] motionBlurBGSprites;
	TweenAlpha motionBlurRootTweener;
	[NonSerialized] public ReelAnimationConfiguration animConfig;
	[NonSerialized] private List<Reel2DSymbolsStrip> reel2DSymbolStrips = new List<Reel2DSymbolsStrip>();
	[NonSerialized] public Vector3 foregroundOffset = new Vector3(0.0f,0.0f,0.0f);
	[NonSerialized] public Vector3 backgroundOffset = new Vector3(0.0f,0.0f,10.0f);
	
	/// <summary>
	/// Degrees between neighbouring blur sprites on the cylinder, 360 / motionBlurSymbolsCount.
	/// With 12 sprites this is 30.
	/// </summary>
	float stopAngleIncrement = 0;
	float angle = 0;
	/// <summary>
	/// X-axis angle that SpinStopped snaps the blur root to in blur mode.
	/// </summary>
	float nextStopAngle = 0;
	/// <summary>
	/// Euler rotation added to motionBlurRoot once per Update frame. SetSpinDirection sets it.
	/// </summary>
	Vector3 rotationStep;
	/// <summary>
	/// While true, Update returns at once, so the cylinder does not rotate. It is set for the
	/// wind-up tween and for Scroll and Nudge tweens that do not use the curve. WindUpComplete and
	/// the end of SpinStopped clear it.
	/// </summary>
	bool inWindup = false;
	/// <summary>
	/// Absolute Time.time at which the reel should stop. WindUpComplete and Scroll use it to
	/// schedule or size the spin, and Update uses it for the deceleration window and the forced
	/// stop.
	/// </summary>
	public float spinFinishTime = 0.0f;
	/// <summary>
	/// Either +1 or -1. It chooses index 0 or 1 of the cached wind-up and bounce configs, and the
	/// sign of rotationStep and of the scroll steps.
	/// </summary>
	int spinDirection = 1;
	/// <summary>
	/// Extra spin speed. Each Spin rerolls it in the range 0 to animConfig.spinSpeedRandomize, and
	/// SetSpinDirection folds it into rotationStep.
	/// </summary>
	float spinSpeedRandomize = 0.2f;
	bool alternateSpinDirection = true;
	GameObject[] winBoxHighlighters = null;
	/// <summary>
	/// Appended to a symbol name to form its blurred sprite name. CreateMotionBlurSymbol clears it
	/// for good when the level does not use motion blur.
	/// </summary>
	string blurSuffix = " BLUR";
	/// <summary>
	/// Chooses between the blur-cylinder path and the strip-scroll path in Scroll, Nudge,
	/// WindUpComplete, SpinStopped and SpinLonger.
	/// </summary>
	bool useBlurReels = true;
	/// <summary>
	/// -1 while this reel is not held for a near-hit. Otherwise it holds this reel's own number,
	/// written by the reel that triggered the chain, and is read as a flag.
	/// </summary>
	public int spinLongerRow = -1;
	float winBoxRowHeight = 196.0f;
	public Reel2DSymbolsStrip reel2DSymbolsStripPrefab;
	[NonSerialized] Reel2DSymbolsStrip reel2DSymbolStrip;
	SymbolColorSet symbolColorSet;

	/// <summary>
	/// ReelFX type that ShowNearHitEffect plays. SpinStopped and RemoveSpinLonger stop the same
	/// type, so it must not change between play and stop.
	/// </summary>
	Type anticipationEffectType = typeof( ReelFXTypeReelBorderRacer );

	[NonSerialized]
	public float originalRadius;
	/// <summary>
	/// Two wind-up configs, built once in Init: index 0 for a positive spinDirection and index 1
	/// for a negative one.
	/// </summary>
	GoTweenConfig[] moveToConfig;
	/// <summary>
	/// Two stop-bounce configs, indexed in the same way as moveToConfig.
	/// </summary>
	GoTweenConfig[] punchPositionConfig;
	/// <summary>
	/// Property that GoKit tweens when useScrollCurve is on. The tween's onUpdate copies it onto
	/// the strip parent's y.
	/// </summary>
	public float yReelValue { get; set; } //needed for GoTween FloatCurves.

	SlotsEngine slotsEngine;
	bool playingAnticipationEffect = false;
	bool useScrollCurve = false; //if true this uses custom curve based on ticks, so use a animationTime based on your curve keyframe moveInterval.
	//if false uses a Bezier Quadratic loc tween, with animationTime based on frames.

	GoTween scrollTween;
	/// <summary>
	/// Key 1 of the shared spinTweenCurve, saved before Scroll or Nudge reshapes that key.
	/// </summary>
	Keyframe originalKeyFrame;
	Keyframe changedKey;

	/// <summary>
	/// Caches the engine singleton and the level's motion blur radius. symbolColorSet can be null
	/// when the scene has none, and later code checks for that before using it.
	/// </summary>
	void Awake() {
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		originalRadius = LevelManager.CurrentLevel.motionBlurRadius;
		symbolColorSet = FindObjectOfType(typeof(SymbolColorSet)) as SymbolColorSet;
	}

	/// <summary>
	/// Builds the symbol strip, the cached tween configs and the blur cylinder for this reel.
	/// reelNumber and the current level must be set first.
	/// </summary>
	public void Init() {
		// A per-reel copy of the manager's configuration. The deceleration, scroll and nudge
		// curves and the nudge settings are still read from the shared
		// ReelsManager.Instance.AnimConfig.
		animConfig = (ReelAnimationConfiguration) Instantiate(ReelsManager.Instance.AnimConfig);

		//Peripheral ReelSymbols ? right on position 0 to -2, (which is outside the visible area).
		string[] peripheheralReel2DSymbols = new string[slotsEngine.machine.numberOfRows + 2];

		// Fills numberOfRows + 2 entries from rows -1 to numberOfRows. With 3 rows these are rows
		// -1, 0, 1, 2 and 3.
		for (int row = 0; row < peripheheralReel2DSymbols.Length; row++) {
			peripheheralReel2DSymbols[row] = slotsEngine.machine.GetSymbol(reelNumber, row - 1);
		}

		//SYMBOLS
		CreateSymbolStrip();
		// CreateSymbolStrip leaves the strip inactive. This turns it back on at the end of the
		// frame.
		ShowSymbolStrip(true);

		//STOP Tween sparkEffectConfigs
		moveToConfig = new GoTweenConfig[2];
		punchPositionConfig = new GoTweenConfig[2];

		// i = 0 gives multiplier 1 and i = 1 gives -1. With the parent at y 0 and windUpAmt 20,
		// the wind-up target is y 20 or -20. With stopBounceAmt 32, the bounce target is y -2 or
		// 2. Both targets are absolute, since isRelative is false, and their completions chain to
		// WindUpComplete and OnReelHasSettled.
		for(int i = 0; i< moveToConfig.Length;i++) {
			int directionMultiplier = i == 0 ? 1 : -1;
			moveToConfig[i] = new GoTweenConfig()
				.localPosition(new Vector3(0.0f,(reel2DSymbolStrip.transform.parent.localPosition.y + animConfig.windUpAmt) * directionMultiplier, reel2DSymbolStrip.transform.parent.localPosition.z),false)
				.setEaseType(animConfig.windUpEaseType)
				.onComplete ((spinComplete) => WindUpComplete( ));

			punchPositionConfig[i] = new GoTweenConfig()
				.localPosition(new Vector3(0.0f,-animConfig.stopBounceAmt/16.0f * directionMultiplier, reel2DSymbolStrip.gameObject.transform.parent.localPosition.z),false)
				.setEaseType(GoEaseType.BackInOut)
				.onComplete ((punchFinished) => OnReelHasSettled( )); 
		}

		// The cylinder is built visible, then hidden at the end of the frame through
		// ShowMotionBlur(false).
		CreateMotionBlurSymbols();
		motionBlurRootTweener = motionBlurRoot.gameObject.GetComponent(typeof(TweenAlpha)) as TweenAlpha;
		ShowMotionBlur(false);

		// On these three machine types the strip pools 3 symbols and has its scroll offsets reset
		// to 0, 0.
		if(slotsEngine.machine.type == SlotMachine.MachineType.DoubleDiamond
		   || slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman 
		   || slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe) {
			reel2DSymbolStrip.PoolSymbols(3);
			reel2DSymbolStrip.SetScrollingSymbols(0,0);
		}
	}

	public ReelState GetReelState() {
		return currentReelState;
	}


	/// <summary>
	/// Rotates the blur cylinder each frame while the reel is spinning or stopping, and slows it
	/// over the last decelerationTime seconds before spinFinishTime.
	/// </summary>
	public void Update() {

		if(inWindup) return;
		
		if(currentReelState == ReelState.spinning || currentReelState == ReelState.stopping) {

			float timeScale = 1.0f;

			// Positive before the stop time and negative after it.
			float timeRemaining = spinFinishTime - Time.time;

			// Forced stop once the reel is more than spinLongerTime + decelerationTime + 0.5
			// seconds past spinFinishTime. With spinLongerTime 2 and decelerationTime 1, this
			// fires when timeRemaining drops below -3.5.
			if(timeRemaining < -LevelManager.CurrentLevel.spinLongerTime + -animConfig.decelerationTime + -0.5f ) {
				Stop();
				return;
			}

			// Progress through the window runs from 0 to 1. With decelerationTime 1 and 0.25 s
			// remaining, the shared curve is evaluated at 0.75, and the result scales the
			// rotation.
			if(timeRemaining > 0 && timeRemaining < animConfig.decelerationTime)
			{
				timeScale = ReelsManager.Instance.AnimConfig.decelerationCurve.Evaluate((animConfig.decelerationTime - timeRemaining) /animConfig.decelerationTime);

				// Only reel 0 starts a near-hit chain here, when its own spin effect is set and it
				// is not already held. It extends itself by spinLongerTime and holds every later
				// reel with float.MaxValue. SpinLonger acts only on reels that are still spinning.
				// A later reel is released by an earlier reel's SpinStopped, ScrollComplete or
				// Stop.
				if(reelNumber == 0 && spinLongerRow == -1 && slotsEngine.machine.reelSpinEffects[reelNumber] > 0) {
					spinLongerRow = reelNumber;
					ShowNearHitEffect();
					SpinLonger(LevelManager.CurrentLevel.spinLongerTime);
					for(int i = reelNumber+1; i < slotsEngine.machine.reelSpinEffects.Length; i++) {
						ReelsManager.Instance.reels[i].spinLongerRow = i;
						ReelsManager.Instance.reels[i].SpinLonger(float.MaxValue);
					}

					if (!ReelsManager.Instance.spinCancelled)
					{
						SlotsSounds.Instance.reels.PlaySpinLongerLoop();
					}
				}
			}

			// Applied once per frame, scaled by the global time scale and by the deceleration
			// factor.
			motionBlurRoot.Rotate(rotationStep * Time.timeScale * timeScale);
		}	
	}

	/// <summary>
	/// Sets the direction and rebuilds rotationStep. With spinSpeed 10, randomize 0.1 and direction
	/// 1, the step is (-10.1, 0, 0). Spin rerolls spinSpeedRandomize without rebuilding the step,
	/// so the step keeps the value from the last call.
	/// </summary>
	public void SetSpinDirection( int direction )
	{
		spinDirection = direction;
		rotationStep =  new Vector3( -( animConfig.spinSpeed + spinSpeedRandomize) * spinDirection, 0, 0);
	}



	/// <summary>
	/// Starts a spin: marks the reel spinning, tells the manager, and runs the wind-up, which leads
	/// to WindUpComplete.
	/// </summary>
	public void Spin() {
		currentReelState = ReelState.spinning;
		ReelsManager.Instance.ReelChangedSpinningState(true);
		// Drops pending Invokes, such as a SpinStopped or Stop left from a previous spin.
		CancelInvoke();

		float windUpTime = animConfig.windUpTime;

		//CHEESEY HACK
		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN) {
			// Free spins use a fixed 0.6 s wind-up.
			windUpTime = 0.6f;
		}

		// The staggered style runs after the free-spin check, so it overrides it. With windUpTime
		// 0.5, staggerTime 0.1 and 5 reels, reel 0 gets 0.0 and reel 4 gets 0.4.
		if(ReelsManager.Instance.spinStyle == ReelsManager.SpinStyle.Staggered) {
			windUpTime = animConfig.windUpTime + (reelNumber * animConfig.staggerTime) - (animConfig.staggerTime * slotsEngine.machine.numberOfReels);
		}

		spinSpeedRandomize = UnityEngine.Random.Range(0,(animConfig.spinSpeedRandomize));

		// On MysteryStacks the blur sprites are reloaded from the machine's current symbols before
		// each spin.
		if(slotsEngine.machine.type == SlotMachine.MachineType.MysteryStacks) {
			RefreshMotionBlurSymbols();
		}

		//KillTweens... I think this helps when you spin very quick (when winning in FreeSpins):
		Go.killAllTweensWithTarget(motionBlurRoot.transform);
		Go.killAllTweensWithTarget(reel2DSymbolStrip.gameObject.transform.parent);

		// The test reads animConfig.windUpTime, not the local windUpTime after the overrides. The
		// tween moves the strip parent, and inWindup holds off rotation until WindUpComplete.
		if(animConfig.windUpTime > 0) {
			Go.to(reel2DSymbolStrip.gameObject.transform.parent , windUpTime, moveToConfig[GetCachedGoKitIndexForSpinDirection()]);
			inWindup = true;
		}
		else {
			// Without a wind-up, the spin goes on almost at once.
			Invoke("WindUpComplete",0.01f);
		}
	}

	//Useful for fast scroll during winning.
	public void Scroll(int scrollSteps) {
		if( scrollSteps == 0) {
			Debug.LogError("scrollSteps is 0. Should be > or < than 0.");
		}

		// Passes the step count and its negation to the strip.
		reel2DSymbolStrip.SetScrollingSymbols( scrollSteps, scrollSteps * -1);	

		// In blur mode a scroll also counts as a spin and drops pending Invokes.
		if(useBlurReels){
			currentReelState = ReelState.spinning;
			ReelsManager.Instance.ReelChangedSpinningState(true);
			CancelInvoke();
		}
		SetPeripherierySymbolsVisible(true);

		Transform reelTransform = reel2DSymbolStrip.gameObject.transform;

		//KillTweens... I think this helps when you spin very quick (when winning in FreeSpins):
		Go.killAllTweensWithTarget(reel2DSymbolStrip.gameObject.transform.parent);

		float symbolSpacing = LevelManager.CurrentLevel.symbolSpacing;
		// Target y, for example -3 steps × spacing 100 × scale 1 = -300.
		float yPosition = scrollSteps * symbolSpacing * reelTransform.localScale.y;

		//hmm, even amount of symbols, have to add half a symbol upwards... (due to the symbol pivots)
		if(( slotsEngine.machine.numberOfRows & 1) == 0) {
			yPosition -= (symbolSpacing * reelTransform.localScale.y / 2) * spinDirection;
		}

		float animationTime = 0;

		//If we spin-cancel, we need to be fast but just a bit.
		//FAST / SLOW
		animationTime = (spinFinishTime - Time.time);
		
		// Blur mode eases out; scroll mode moves at constant speed.
		GoEaseType easeType = useBlurReels ? GoEaseType.CircOut : GoEaseType.Linear;
		yReelValue = reelTransform.localPosition.y;

		// Key 1 is raised to 1 + half a symbol / |yPosition|, so the curve overshoots the target
		// by half a symbol. With spacing 100, scale 1 and yPosition 300, the value is about 1.167.
		if(useScrollCurve) {
			originalKeyFrame = ReelsManager.Instance.AnimConfig.spinTweenCurve.keys[1];
			changedKey = new Keyframe(ReelsManager.Instance.AnimConfig.spinTweenCurve.keys[1].time, 1.0f + symbolSpacing * 0.5f * reelTransform.localScale.y / Math.Abs(yPosition));
			ReelsManager.Instance.AnimConfig.spinTweenCurve.MoveKey(1, changedKey);
		}

		GoTweenConfig goConfig = new GoTweenConfig();

		// The curve path tweens yReelValue on this component. The other path tweens localPosition
		// on the tween's target transform.
		if(useScrollCurve) {
			goConfig
				.floatCurveProp(ReelsManager.Instance.AnimConfig.spinTweenCurve,"yReelValue",yPosition,false);
		} else {
			goConfig
				.localPosition(new Vector3( reelTransform.localPosition.x, yPosition, reelTransform.localPosition.z),false)
				.setEaseType(easeType);
		}
		
		// Each tick copies yReelValue onto the strip parent's y. On completion, ScrollComplete
		// runs the stop logic.
		goConfig.onUpdate((spinUpdate) =>  updateReelPositionFromTweenTick(yReelValue))
			.onComplete ((spinComplete) => ScrollComplete());

		ReelsManager.Instance.AnimConfig.spinTweenCurve.keys[1] = originalKeyFrame;

		//Use the onComplete to call the reelstate code (SpinStopped,etc)
		if(useBlurReels) {
			Go.to(reelTransform, animationTime, goConfig);	
		}
		else {
			scrollTween = Go.to(this , animationTime, goConfig);	
		}

		// Holds off Update's rotation during the scroll. SpinStopped clears it.
		if(!useScrollCurve) { inWindup = true; }
	}

	//Moves the reel a few symbols, optionally after a delay.
	public void Nudge(int scrollSteps, float nudgeDelay = 0f) {
		if( scrollSteps == 0) {
			Debug.LogError("scrollSteps is 0. Should be > or < than 0.");
		}

		reel2DSymbolStrip.SetScrollingSymbols( scrollSteps, scrollSteps * -1);

		if(useBlurReels){
			currentReelState = ReelState.spinning;
			ReelsManager.Instance.ReelChangedSpinningState(true);
			CancelInvoke();
		}
		SetPeripherierySymbolsVisible(true);

		Transform stripTransform = reel2DSymbolStrip.gameObject.transform;
		Go.killAllTweensWithTarget(stripTransform.parent);

		float spacing = LevelManager.CurrentLevel.symbolSpacing;
		float targetY = scrollSteps * spacing * stripTransform.localScale.y;

		// Even row counts get the same half-symbol shift as in Scroll.
		if(( slotsEngine.machine.numberOfRows & 1) == 0) {
			targetY -= (spacing * stripTransform.localScale.y / 2) * spinDirection;
		}

		float nudgeDuration = Mathf.Abs(scrollSteps * ReelsManager.Instance.AnimConfig.nudgeTime);
		GoEaseType nudgeEase = ReelsManager.Instance.AnimConfig.nudgeEaseType;
		yReelValue = stripTransform.localPosition.y;

		AnimationCurve curve = ReelsManager.Instance.AnimConfig.spinTweenCurve;
		if(useScrollCurve) {
			originalKeyFrame = curve.keys[1];
			// Same overshoot key as in Scroll: 1 + half a symbol / |targetY|.
			changedKey = new Keyframe(curve.keys[1].time, 1.0f + spacing * 0.5f * stripTransform.localScale.y / Math.Abs(targetY));
			curve.MoveKey(1, changedKey);
		}

		GoTweenConfig nudgeConfig = new GoTweenConfig();

		if(useScrollCurve) {
			nudgeConfig.floatCurveProp(curve,"yReelValue",targetY,false);
		} else {
			nudgeConfig
				.localPosition(new Vector3( stripTransform.localPosition.x, targetY, stripTransform.localPosition.z),false)
				.setEaseType(nudgeEase);
		}

		// The delay applies only when positive.
		if(nudgeDelay > 0) {
			nudgeConfig.setDelay(nudgeDelay);
		}

		nudgeConfig.onUpdate((spinUpdate) => updateReelPositionFromTweenTick(yReelValue))
			.onComplete ((spinComplete) => ScrollComplete());

		curve.keys[1] = originalKeyFrame;

		if(useBlurReels) {
			Go.to(stripTransform, nudgeDuration, nudgeConfig);
		}
		else {
			scrollTween = Go.to(this , nudgeDuration, nudgeConfig);
		}

		if(!useScrollCurve) { inWindup = true; }
	}

	//if useScrollCurve this is required to declare sequential parts of the float; if FALSE dont forget to use setEaseType
	void updateReelPositionFromTweenTick(float value) {
		Transform tRoot = reel2DSymbolStrip.gameObject.transform.parent;
		tRoot.localPosition = (new Vector3(tRoot.localPosition.x, value, tRoot.localPosition.z));
	}

	/// <summary>
	/// Ends the wind-up; the wind-up tween's completion or an Invoke calls it. Blur mode swaps the
	/// strip for the cylinder and loads the result symbols into the hidden strip.
	/// </summary>
	public void WindUpComplete( ) {
		inWindup = false;

		if(useBlurReels) {
			ShowMotionBlur(true);
			ShowSymbolStrip(false);
			UpdateNextSymbolStripSprites();
		}
		// The manager is told before the stop is scheduled.
		ReelsManager.Instance.OnReelsFinishedWindUp();

		if(useBlurReels){
			// SpinStopped fires when spinFinishTime arrives.
			Invoke("SpinStopped", spinFinishTime - Time.time);
		}
		else {
			// Scroll mode turns the remaining time into steps: remaining × 60 / spinSpeed, against
			// the direction, truncated by the cast. With 2 s, spinSpeed 10 and direction 1, this
			// gives -12 steps.
			Scroll(-spinDirection *(int)( (spinFinishTime - Time.time) * 60.0f /animConfig.spinSpeed));
		}
	}
	
	/// <summary>
	/// Runs when a Scroll or Nudge tween finishes. It hands the near-hit on to the next reel, then
	/// runs the normal stop.
	/// </summary>
	void ScrollComplete() {
		
		//Check for nearhit.
		if (!isLastReel() && spinLongerRow == reelNumber)
		{
			// Checking isLastReel first keeps reelNumber + 1 a valid reel. If the next reel has no
			// spin effect, every later reel is released from spin-longer.
			if (slotsEngine.machine.reelSpinEffects[reelNumber + 1] == 0)
			{
				for (int i = reelNumber + 1; i < slotsEngine.machine.numberOfReels; i++)
				{
					ReelsManager.Instance.reels[i].RemoveSpinLonger();
					ReelsManager.Instance.reels[i].spinLongerRow = -1;
				}
			}
			else if (slotsEngine.machine.reelSpinEffects[reelNumber + 1] > 0)
			{
				// The next reel gets its anticipation effect, loses its pending Invokes, and
				// switches back from blur to its strip after spinLongerTime.
				ReelsManager.Instance.reels[reelNumber + 1].ShowNearHitEffect();
				ReelsManager.Instance.reels[reelNumber + 1].CancelInvoke();
				ReelsManager.Instance.reels[reelNumber + 1].Invoke("switchOutBlurLongerSpin", LevelManager.CurrentLevel.spinLongerTime);
			}
		}
		
		SpinStopped();
		if(useBlurReels){
			//Hmm, do this to round off possible big values
			StartCoroutine(ScrollCompleteLate());
		}
	}
	
	/// <summary>
	/// Waits one frame, then resets the strip parent's position, clears the scroll offsets and
	/// reloads the strip sprites.
	/// </summary>
	IEnumerator ScrollCompleteLate(){
		yield return null;
		ZeroReelPosition();
		reel2DSymbolStrip.SetScrollingSymbols(0,0);
		UpdateNextSymbolStripSprites();
	}

	/// <summary>
	/// The change is deferred to the end of the frame, so reading the strip's active state right
	/// after this call still gives the old value.
	/// </summary>
	void ShowSymbolStrip( bool show ) {
		StartCoroutine(ShowSymbolStripAtEndOfFrame( show ) );
	}

	IEnumerator ShowSymbolStripAtEndOfFrame( bool show ) {
		yield return new WaitForEndOfFrame();
		NGUITools.SetActive(reel2DSymbolStrip.gameObject, show);
	}


	/// <summary>
	/// Creates the strip from the prefab under symbolsRoot and links it to this reel. It fills rows
	/// -1 to numberOfRows, which is numberOfRows + 2 entries, and leaves the strip inactive. The
	/// null checks only log.
	/// </summary>
	public void CreateSymbolStrip()
	{
		if(symbolsRoot == null )
		{
			Debug.LogError("reel2DSymbolRoot.gameObject is null as fuck");
		}
		if(reel2DSymbolsStripPrefab == null )
		{
			Debug.LogError("reel2DSymbolsStripPrefab.gameObject is null as fuck");
		}
		GameObject symbolStripObject = NGUITools.AddChild(symbolsRoot.gameObject , reel2DSymbolsStripPrefab.gameObject);
		reel2DSymbolStrip = symbolStripObject.GetComponent(typeof(Reel2DSymbolsStrip)) as Reel2DSymbolsStrip;
		reel2DSymbolStrip.Init( this );

		for (int row = 0; row < slotsEngine.machine.numberOfRows + 2; row++)
		{
			int i = row -1;
			reel2DSymbolStrip.SetSymbol(slotsEngine.machine.GetSymbol(reelNumber, i), i);
		}
		
		reel2DSymbolStrip.name = reel2DSymbolsStripPrefab.name + " " + (1);
		NGUITools.SetActive(symbolStripObject, false);
	}

	/// <summary>
	/// Reloads strip rows -1 to numberOfRows from the machine. These are the visible rows plus one
	/// row above and one below.
	/// </summary>
	public void UpdateNextSymbolStripSprites()
	{
		for (int row = -1; row <= slotsEngine.machine.numberOfRows; row++)
		{
			SetSymbol(slotsEngine.machine.GetSymbol(reelNumber, row), row);
		}
	}

	void SetSymbol(string symbol, int position)
	{
		reel2DSymbolStrip.SetSymbol(symbol, position);
	}

	public Reel2DSymbolsStrip GetSymbolStrip()
	{
		return reel2DSymbolStrip;
	}
	
	/// <summary>
	/// The central stop handler, reached by Invoke or from ScrollComplete. It swaps visuals, stops
	/// anticipation, ends and clears tweens, starts the settle, passes near-hit state to the next
	/// reel, and highlights the result.
	/// </summary>
	public void SpinStopped() {
		ReelsManager.Instance.CheckExpandingRow(reelNumber);
		if(ReelsManager.Instance.debugLog) {
			Debug.LogError("SpinStopped() " + reelNumber + "(" + gameObject.name + ")  (spinning: " + ReelsManager.Instance.GetReelsSpinning() + 
			               " useBlurReels: "+useBlurReels + ") ");
		}
		ReelsManager.Instance.OnReelsStopping();
		currentReelState = ReelState.stopping;
		
		// Blur mode brings back the strip and hides the cylinder. Scroll mode resets the strip in
		// place.
		if(useBlurReels) {
			ShowSymbolStrip(true);
			ShowMotionBlur(false);
		}
		else {
			ZeroReelPosition();
			reel2DSymbolStrip.SetScrollingSymbols(0,0);
			UpdateNextSymbolStripSprites();
		}
		
		// Stops this reel's anticipation effect. Only the last reel stops the spin-longer sound
		// loop.
		if(playingAnticipationEffect) {
			ReelsManager.Instance.reelFX.Stop(anticipationEffectType, reelNumber);
			if(isLastReel()) {
				SlotsSounds.Instance.reels.StopSpinLongerLoop();
			}
		}

		// Forces a paused or running scroll tween to its end, which fires its callbacks.
		if(scrollTween != null) {
			scrollTween.complete();
		}

		Go.killAllTweensWithTarget(motionBlurRoot.transform);
		Go.killAllTweensWithTarget(reel2DSymbolStrip.gameObject.transform.parent);
		
		if(useBlurReels) {
			// Sets the blur root's rotation back to the next stop angle.
			motionBlurRoot.transform.localRotation = Quaternion.Euler(nextStopAngle, 0.0f, 0.0f );
		}

		// While nudging, the reel settles at once with no bounce.
		if(ReelsManager.Instance.GetSpinState() == ReelsManager.SpinState.Nudging) {
			OnReelHasSettled();
		}
		else if(useBlurReels){
			// The position is zeroed first so the bounce starts from the rest position. The
			// bounce's completion calls OnReelHasSettled, and a cancelled spin skips the bounce.
			ZeroReelPosition();
			if(!ReelsManager.Instance.spinCancelled)
			{
				Go.to(reel2DSymbolStrip.gameObject.transform.parent, animConfig.stopBounceTime, punchPositionConfig[GetCachedGoKitIndexForSpinDirection()]);			
			}
			else
			{
				OnReelHasSettled();
			}
		}
		else {
			OnReelHasSettled();
		}
		
		if(slotsEngine.machine.type == SlotMachine.MachineType.FiveStar) {
			FreeSpinUI.Instance.fiveStarsFillBar.SpinFinished(reelNumber);
		}

		// Clamps the next index to the last element. With 5 effects, reel 4 gets 4; the isLastReel
		// checks below keep that index from being acted on.
		int nextReelRow = reelNumber + 1;
		if( nextReelRow > (slotsEngine.machine.reelSpinEffects.Length -1) ) { nextReelRow = slotsEngine.machine.reelSpinEffects.Length - 1; }
		//Sparks !!!!
		if(!isLastReel() && slotsEngine.machine.reelSpinEffects[nextReelRow] > 0) {
			//Checking if next reel row is already spinning for some odd reason, skip SpinLonger
			if(!useBlurReels && ReelsManager.Instance.reels[nextReelRow].spinLongerRow > -1) { return; }
			ReelsManager.Instance.reels[nextReelRow].spinLongerRow = nextReelRow;
			ReelsManager.Instance.reels[nextReelRow].ShowNearHitEffect();
			ReelsManager.Instance.reels[nextReelRow].SpinLonger(LevelManager.CurrentLevel.spinLongerTime);
			for(int i = nextReelRow + 1; i < slotsEngine.machine.reelSpinEffects.Length; i++) {
				ReelsManager.Instance.reels[i].spinLongerRow = i;
				ReelsManager.Instance.reels[i].SpinLonger(float.MaxValue);
			}

			if (!ReelsManager.Instance.spinCancelled)
			{
				SlotsSounds.Instance.reels.PlaySpinLongerLoop();
			}
		}
		else if(!isLastReel() && useBlurReels && ReelsManager.Instance.reels[nextReelRow].spinLongerRow == nextReelRow) {
			ReelsManager.Instance.reels[nextReelRow].spinLongerRow = -1;
			ReelsManager.Instance.reels[nextReelRow].Invoke("Stop", animConfig.spinTimeIncrement);
		}
		
		PrehighlightSymbols();
		// Clears the flag that Scroll or Nudge set, so Update can rotate the cylinder on the next
		// spin.
		inWindup = false;
	}



	/// <summary>
	/// Clears this reel's spin-longer state. A reel that is still spinning is then set to stopping,
	/// with its stop delayed by stopDelay × reelNumber; with stopDelay 0.2, reel 3 stops after 0.6
	/// s. RemoveSpinLonger cancels every Invoke, so a reel that is not spinning is left with no
	/// pending stop.
	/// </summary>
	public void Stop() {
		if(spinLongerRow > -1) {
			RemoveSpinLonger();
			spinLongerRow = -1;
		}

		if(currentReelState == ReelState.spinning) {
			ReelsManager.Instance.OnReelsStopping();
			currentReelState = ReelState.stopping;
			CancelInvoke("SpinStopped");
			Invoke("SpinStopped", LevelManager.CurrentLevel.stopDelay * reelNumber);
		}
	}

	/// <summary>
	/// Final step of a stop: the reel becomes idle, the manager is told, and the fly effects start.
	/// </summary>
	void OnReelHasSettled( ) {
		currentReelState = ReelState.idle;
		ReelsManager.Instance.ReelChangedSpinningState(false);
		ShowFlyingSymbolEffects();
	}

	/// <summary>
	/// Puts win boxes on the excited symbols of this reel and chooses one symbol to pick the stop
	/// sound, then runs per-machine extras.
	/// </summary>
	void PrehighlightSymbols() {
		//All excited symbol pairs atm move to the same destination, so we just need one ReelFX, which we are attaching to the
		//highest value pair / topmost of the lot...
		string excitedSymbol = string.Empty;

		//Sliceboxes
		int startRow = 0;
		int numberOfRows = slotsEngine.machine.numberOfRows;

		// BlazingSevens checks row 1 only, since the loop runs from 1 to 2.
		if(slotsEngine.machine.type == SlotMachine.MachineType.BlazingSevens) {
			startRow = 1;
			numberOfRows = startRow + 1;
		}

		bool playMakeWinSound = false;
		for(int row = startRow; row < numberOfRows; row++) {
			string symbol = slotsEngine.machine.GetSymbol(reelNumber,row);

			//Excited Symbols
			if(slotsEngine.machine.excitedSymbols[reelNumber,row]) {
				playMakeWinSound = true;
				if(!ReelsManager.Instance.spinCancelled)
				{
					MonoSingleton<WinBoxes>.Instance.AddWinBox(reelNumber,row,0); //subtract row so we fit the data.machine view
				}
				// The first excited symbol is kept. If it is a wild, the next excited symbol
				// replaces it.
				if(excitedSymbol == string.Empty) { //If this is empty fill it with whatever, always need to symbol on which to base particle colors
					excitedSymbol = symbol;
				}
				else if(excitedSymbol == SlotMachine.SYMBOL_WILD) { //If ExcitedSymbol is still Wild, set to whatever else, so we have fun symbol colors.
					excitedSymbol = symbol;
				}
			}
		}

		//A much better way would be to do this in the FeatureSlotMachineOverrides.PostGenerateExpects(), and have this logic in
		//by FeatureSlotMachineOverrides.PostGenerateExpects
		if(slotsEngine.machine.type == SlotMachine.MachineType.TheFruit) {
			// On TheFruit only row 0 is checked for a free-spin symbol.
			TheFruitSlotMachine machine = slotsEngine.machine as TheFruitSlotMachine;
			if(machine.GetSymbol(reelNumber,0) == SlotMachine.SYMBOL_FREESPIN) {
				MonoSingleton<WinBoxes>.Instance.AddWinBox(reelNumber,0,0);
				ReelsManager.Instance.reelFX.Play<ReelFXTypeColorOscilate>( reelNumber );
				SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.GetGrenadeSound(), "UI");
			}
		}


		if (slotsEngine.machine.type == SlotMachine.MachineType.MysteryStacks2)
		{
			MysteryStacks2SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as MysteryStacks2SlotMachine;
			// Puts a box on each row marked in flippingSymbols.
			for(int row = 0; row < slotsEngine.machine.numberOfRows; row++) {
				if(machine.flippingSymbols[reelNumber,row])
				{
					MonoSingleton<WinBoxes>.Instance.AddWinBox(reelNumber,row,0);
				}			
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.BirthdayParty && slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			for(int row = 0; row < slotsEngine.machine.numberOfRows; row++) {
				if (slotsEngine.machine.GetSymbol(reelNumber,row) == SlotMachine.SYMBOL_WILD)
				{
					MonoSingleton<WinBoxes>.Instance.AddWinBox(reelNumber,row,0);
					BirthdayPartyWildMultiplierPanel.wildRevealed();
				}
			}
		}

		// In ThunderBuffalo free spins, the sound symbol is forced to the minigame one, and each
		// wild posts a notification with this reel's number.
		if (slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			excitedSymbol = SlotMachine.SYMBOL_MINIGAME;
			for(int row = 0; row < slotsEngine.machine.numberOfRows; row++) {
				if (slotsEngine.machine.GetSymbol(reelNumber,row) == SlotMachine.SYMBOL_WILD)
				{
					playMakeWinSound = true;
					Hashtable notificationData = new Hashtable();
					notificationData.Add("reelNumber",reelNumber);
					NotificationCenter.DefaultCenter.PostNotification(this, "ShowThunderBuffaloMultiplier", notificationData);
				}
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.GoldenDragon && slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			for(int row = 0; row < slotsEngine.machine.numberOfRows; row++) {
				if (slotsEngine.machine.GetSymbol(reelNumber,row) == SlotMachine.SYMBOL_WILD)
				{
					Hashtable notificationData = new Hashtable();
					notificationData.Add("reel",reelNumber);
					notificationData.Add("row",row);
					NotificationCenter.DefaultCenter.PostNotification(this, "ShowGoldenDragonMultiplier", notificationData);
				}
			}
		}

		// Of the feature types, only Respin2x3x4x does anything. Its box goes on the feature's own
		// reel and row, not necessarily this reel.
		if (slotsEngine.machine.type == SlotMachine.MachineType.BlazingFactory )
		{
			for(int i=0;i<slotsEngine.factory.blazingFeatures.Count;i++) {
				switch(slotsEngine.factory.blazingFeatures[i].type()) {
				case BlazingFeatureType.LibertyFreespins:
					break;
				case BlazingFeatureType.ChanceNudge:
					break;
				case BlazingFeatureType.Respin2x3x4x:

					BlazingFactorySlotMachine.Respin2x3x4xFeature respinFeature = (BlazingFactorySlotMachine.Respin2x3x4xFeature) slotsEngine.factory.blazingFeatures[i];
					if(respinFeature.featureState == 1 && slotsEngine.factory.GetSymbol(reelNumber,0) == "fe") {
						MonoSingleton<WinBoxes>.Instance.AddWinBox(respinFeature.featureReel,respinFeature.featureRow,0);
						ReelsManager.Instance.reelFX.Play<ReelFXTypeColorOscilate>( reelNumber );
					}
					break;
				case BlazingFeatureType.SecondChance:
					break;
				case BlazingFeatureType.SimpleRespin:
					break;
				}
			}
		}

		if(playMakeWinSound) {
			PlaySoundBasedOnSymbol(excitedSymbol);
		}
	}

	/// <summary>
	/// Scatter-type symbols play the reel's scatter stop sound. Minigame and jackpot symbols play
	/// the star reward. Any other value, including an empty string, plays the wild reward.
	/// </summary>
	void PlaySoundBasedOnSymbol(string symbolSound) {
		if(symbolSound == SlotMachine.SYMBOL_SPECIAL
		   || symbolSound == SlotMachine.SYMBOL_SCATTER
		   || symbolSound == SlotMachine.SYMBOL_FREESPIN
		   ) {
			SlotsSounds.Instance.reels.scatterStop.PlayNext("UI", reelNumber);
		}
		else if(symbolSound == SlotMachine.SYMBOL_MINIGAME
		        || symbolSound == SlotMachine.SYMBOL_JACKPOT) {

			SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.getStar, "UI");
		}
		else {
			SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.getWild, "UI");
		}
	}

	/// <summary>
	/// Moves the strip parent back to x 0 and y 0 and keeps its z.
	/// </summary>
	void ZeroReelPosition() {
		//Double set for good measure
		Vector3 zeroPosition = new Vector3(0.0f,0.0f,reel2DSymbolStrip.gameObject.transform.parent.localPosition.z);
		reel2DSymbolStrip.gameObject.transform.parent.localPosition = zeroPosition;
	}

	/// <summary>
	/// Runs after the reel settles. On machines that have free-spin symbols, each free-spin symbol
	/// gets a machine-specific fly effect. Every XP symbol is boxed and flown to the object tagged
	/// RubyExpBar.
	/// </summary>
	void ShowFlyingSymbolEffects() {

		int flySymbolNumber = 0;
		if(slotsEngine.machine.numFreespinSymbols > 0) {
			for(int row = 0; row < slotsEngine.machine.numberOfRows; row++) {
				if(slotsEngine.machine.GetSymbol(reelNumber,row) == SlotMachine.SYMBOL_FREESPIN) {

					if(slotsEngine.machine.type == SlotMachine.MachineType.FiveStar) {

						if(!FreeSpinUI.Instance.fiveStarsFillBar.IsFilled(reelNumber)) {
							flySymbolNumber++;
							// Delays are staggered by row and by order. Row 1 with the second
							// flyer gives 0.5 + 0.333 + 0.3 ≈ 1.13 s.
							float delay = 0.5f + (row/3.0f) + ((flySymbolNumber * 0.15f));
							MonoSingleton<WinBoxes>.Instance.CreateFlyingStarEffect(reelNumber,row,FreeSpinUI.Instance.fiveStarsFillBar.filledStars[reelNumber].flyToPoint.position,
							                                                        string.Empty,
							                                                        FreeSpinUI.Instance.fiveStarsFillBar.gameObject,
							                                                        delay, false,
							                                                        GoEaseType.BounceOut);
							//Set it manually to wild late, this way we do not get out-of-sync problems between logic and visual data.
							ReelsManager.Instance.SwapSymbol(reelNumber, row, SlotMachine.SYMBOL_WILD, true);
						}
						else
						{
							//Set it manually to wild late, this way we do not get out-of-sync problems between logic and visual data.
							ReelsManager.Instance.SwapSymbol(reelNumber, row, SlotMachine.SYMBOL_WILD, true);
						}

					}
					//STACKED
					else if(slotsEngine.machine.type == SlotMachine.MachineType.Stacked) {
						// On Stacked a symbol flies only during free spins that gained spins,
						// labelled with the count, for example "+3".
						if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.freespinsGained > 0) {
							flySymbolNumber++;
							float delay = 0.5f + (row/3.0f) + ((flySymbolNumber * 0.15f));
							MonoSingleton<WinBoxes>.Instance.CreateFlyingStarEffect(reelNumber, row, FreeSpinUI.Instance.freeSpinStatusBar.spinsRemainingLabel.transform.position,
							                                                        "+" + slotsEngine.machine.freespinsGained, null,
							                                                        delay, true, GoEaseType.BackOut);
						}
					}
					//Reels One
					else if(slotsEngine.machine.type == SlotMachine.MachineType.ReelsOne) {
						if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN) {
							flySymbolNumber++;
							// On ReelsOne the delay depends only on the flyer's order, not its
							// row.
							float delay = 0.5f + ((flySymbolNumber * 0.15f));
							MonoSingleton<WinBoxes>.Instance.CreateFlyingStarEffect(reelNumber,row,
							                                                        FreeSpinUI.Instance.bonusStarsBar.GetNextBonusStar().position,
							                                                        string.Empty,
							                                                        FreeSpinUI.Instance.bonusStarsBar.gameObject,
							                                                        delay, true,
							                                                        GoEaseType.BackOut);
						}
					}
				}
			}
		}

		//XP SYMBOL
		for(int row = 0; row < slotsEngine.machine.numberOfRows; row++) {
			if(slotsEngine.machine.GetSymbol(reelNumber,row) == SlotMachine.SYMBOL_XP) {
				MonoSingleton<WinBoxes>.Instance.AddWinBox(reelNumber,row,0, Color.red, true, -1, true, false);

				GameObject flyTarget = GameObject.FindGameObjectWithTag("RubyExpBar");
				if(flyTarget != null) {
					FlyingExpSymbolHandler.Instance.CreateFlyingEffect(reelNumber,row,flyTarget.transform.position,
					                                                   string.Empty,
					                                                   null,
					                                                   0.62f, true,
					                                                   GoEaseType.BackIn);
				}
				else {
					Debug.LogError("Did not find object with tag PowerUpParticleDestination to fly to");
				}
			}
		}

	}
	
	
	//--------------
	//MOTION BLUR !
	//--------------

	public void ShowMotionBlur(bool state) {
		StartCoroutine(SetMotionBlurNextFrame(state) );
	}

	IEnumerator SetMotionBlurNextFrame(bool state) {
		yield return new WaitForEndOfFrame();

		if(state) {
			motionBlurPanel.alpha = 1f;
		}
		else {
			motionBlurPanel.alpha = 0;
		}
	}

	/// <summary>
	/// Extends a spinning reel; a reel in any other state is left unchanged. CancelInvoke removes
	/// every pending Invoke, including a scheduled SpinStopped or Stop. Blur mode then schedules
	/// SpinStopped extraTime from now. Scroll mode, only while its tween is running, shows the
	/// cylinder, pauses the tween and resumes it after extraTime.
	/// </summary>
	public void SpinLonger( float extraTime) {
		if(currentReelState == ReelState.spinning) {
			CancelInvoke();
			if(useBlurReels) {
				Invoke("SpinStopped", extraTime);
			}
			else {
				if(scrollTween != null && scrollTween.state == GoTweenState.Running){

					ShowMotionBlur(true);
					ShowSymbolStrip(false);
					spinFinishTime = extraTime;
					Invoke("switchOutBlurLongerSpin", extraTime);
					scrollTween.pause();
				}
			}
		}
	}

	/// <summary>
	/// Undoes SpinLonger: it stops the anticipation effect and the loop sound, drops pending
	/// Invokes, and restores the strip view.
	/// </summary>
	public void RemoveSpinLonger() {
		//normally we have a ReelFX which turns off after its done. this is a cancel so we need to make sure to close it:
		ReelsManager.Instance.reelFX.Stop( anticipationEffectType, reelNumber );
		SlotsSounds.Instance.reels.StopSpinLongerLoop();

		//Kill any active spinlonger invokes
		CancelInvoke();

		//set us back to normal blur or scrolling.
		switchOutBlurLongerSpin();
	}

	/// <summary>
	/// Hides the cylinder, shows the strip and resumes a paused scroll tween.
	/// </summary>
	public void switchOutBlurLongerSpin() {
		ShowMotionBlur(false);
		ShowSymbolStrip(true);
		if(scrollTween != null) {
			scrollTween.play();
		}
	}



	/// <summary>
	/// Plays the anticipation effect, only while spinning. Casino reels with SPECIAL_ON_SPIN use
	/// the wild border racer. Other SPECIAL_ON_SPIN reels keep the last type, and all remaining
	/// reels use the standard racer.
	/// </summary>
	public void ShowNearHitEffect()
	{
		if(currentReelState == ReelState.spinning) {
			playingAnticipationEffect = true;

			// we might have two machines that use the anticipation effect and each want a different color
			if (slotsEngine.machine.reelSpinEffects[reelNumber] == SlotMachine.ReelSpinEffect.SPECIAL_ON_SPIN) {
				// action card has a gold/red reel border
				if (slotsEngine.machine.type == SlotMachine.MachineType.Casino)
				{
					anticipationEffectType = typeof(ReelFXTypeReelBorderRacerWild);
				}
			}
			else {
				anticipationEffectType = typeof(ReelFXTypeReelBorderRacer);
			}

			ReelsManager.Instance.reelFX.Play( anticipationEffectType, reelNumber);
		}
	}

	public bool isStagger() {
		return (ReelsManager.Instance.spinStyle == ReelsManager.SpinStyle.Staggered);
	}

	/// <summary>
	/// The last reel is numberOfReels - 1.
	/// </summary>
	bool isLastReel() {
		return reelNumber == (slotsEngine.machine.numberOfReels-1);
	}

	#region Motion Blur graphics
	/// <summary>
	/// Builds the cylinder of blur sprites, one per stop angle, using machine symbols from rows 0
	/// up to motionBlurSymbolsCount - 1.
	/// </summary>
	public void CreateMotionBlurSymbols() {
		motionBlurSymbolSprites = new UISprite[LevelManager.CurrentLevel.motionBlurSymbolsCount];
		if(LevelManager.CurrentLevel.backgroundTilePrefab != null)
		{
			motionBlurBGSprites = new UISprite[LevelManager.CurrentLevel.motionBlurSymbolsCount];
		}
		
		stopAngleIncrement = 360f / LevelManager.CurrentLevel.motionBlurSymbolsCount;
		
		for (int stopNumber = 0; stopNumber < LevelManager.CurrentLevel.motionBlurSymbolsCount; stopNumber ++)
		{
			CreateMotionBlurSymbol(stopNumber, slotsEngine.machine.GetSymbol(reelNumber,stopNumber));
		}
	}

	/// <summary>
	/// Reloads sprite names, and background colours when both the tile prefab and the colour set
	/// exist, from the machine's current symbols. CreateMotionBlurSymbols must have run first.
	/// </summary>
	public void RefreshMotionBlurSymbols() {
		for (int stopNumber = 0; stopNumber < motionBlurSymbolSprites.Length; stopNumber ++)
		{
			string symbol = slotsEngine.machine.GetSymbol(reelNumber,stopNumber);
			motionBlurSymbolSprites[stopNumber].spriteName = symbol + blurSuffix;
			
			if( LevelManager.CurrentLevel.backgroundTilePrefab == true && symbolColorSet == true) {
				motionBlurBGSprites[stopNumber].color = symbolColorSet.GetColor(symbol);
			}
		}
	}

	/// <summary>
	/// Destroys the sprite components but keeps the array references.
	/// </summary>
	public void DestroyMotionBlurSymbols() {
		if(motionBlurSymbolSprites != null) {
			foreach(UISprite symbol in motionBlurSymbolSprites) {
				NGUITools.Destroy(symbol);			
			}
		}

		if(motionBlurBGSprites != null) {
			foreach(UISprite symbol in motionBlurBGSprites) {
				NGUITools.Destroy(symbol);			
			}
		}
	}

	/// <summary>
	/// Places one sprite, and optionally a background tile, on the cylinder. It rotates by
	/// -(increment × stopNumber) about X, then moves -radius along its own Z. With a 30° increment,
	/// stop 3 sits at -90°.
	/// </summary>
	public void CreateMotionBlurSymbol(int stopNumber, string newSymbol) {
		int stopIndex = stopNumber;

		if(motionBlurSymbolSprites[stopIndex]) {
			NGUITools.Destroy (motionBlurSymbolSprites[stopIndex]);
		}
		//SYMBOL
		GameObject galleryDataObject = NGUITools.AddChild(motionBlurRoot.gameObject, ReelsManager.Instance.motionBlurSymbolPrefab.gameObject);
		galleryDataObject.transform.localRotation = Quaternion.Euler(-(stopAngleIncrement * stopNumber),0,0);
		galleryDataObject.transform.Translate(0, 0, -LevelManager.CurrentLevel.motionBlurRadius);
		galleryDataObject.name = "s" + stopNumber;

		motionBlurSymbolSprites[stopIndex] = galleryDataObject.GetComponent<UISprite>();
		if(!motionBlurSymbolSprites[stopIndex]) {
			Debug.LogError("Error - could not get UI sprite on motion blur " + galleryDataObject.name + ". Reel: " + gameObject.name);
		} else {

			if(!LevelManager.CurrentLevel.useMotionBlur) {
				blurSuffix = string.Empty; //since not blurred this wont exist
			}
			motionBlurSymbolSprites[stopIndex].spriteName = newSymbol + blurSuffix;
			motionBlurSymbolSprites[stopIndex].MakePixelPerfect();
			// Depth follows the stop number. Each background below sits two depth steps lower.
			motionBlurSymbolSprites[stopIndex].depth = stopNumber;
			
			if(LevelManager.CurrentLevel.useMotionBlur) {
				motionBlurSymbolSprites[stopIndex].transform.localScale = new Vector3(LevelManager.CurrentLevel.motionBlurWidth,LevelManager.CurrentLevel.motionBlurHeight,1.0f);
			}
		}

		if(LevelManager.CurrentLevel.backgroundTilePrefab) {
			//BACKGROUND
			GameObject galleryDataObject2 = NGUITools.AddChild(motionBlurRoot.gameObject, ReelsManager.Instance.motionBlurSymbolPrefab.gameObject);
			
			galleryDataObject2.transform.localRotation = Quaternion.Euler(-(stopAngleIncrement * stopNumber),0,0);
			galleryDataObject2.transform.Translate(0, 0, -LevelManager.CurrentLevel.motionBlurRadius);

			galleryDataObject2.name = "sB" + stopNumber;
			
			motionBlurBGSprites[stopIndex] = galleryDataObject2.GetComponent<UISprite>();
			if(!motionBlurBGSprites[stopIndex]) {
				Debug.Log("Warning - cound not get UI sprite background on motion blur " + galleryDataObject2.name + ". Reel " + gameObject.name);
				// Without a sprite on the background object, the method returns before setting
				// depth, scale and colour.
				return;
			}

			motionBlurBGSprites[stopIndex].spriteName = "Background_Tile BLUR";
			motionBlurBGSprites[stopIndex].MakePixelPerfect();

			motionBlurBGSprites[stopIndex].depth = stopNumber - 2;
			
			motionBlurBGSprites[stopIndex].transform.localScale = new Vector3(LevelManager.CurrentLevel.motionBlurWidth,LevelManager.CurrentLevel.motionBlurHeight,1.0f);

			if(symbolColorSet) {
				motionBlurBGSprites[stopIndex].color = symbolColorSet.GetColor(newSymbol);
			}
		}
	}
	#endregion



	#region REEL STRIP
	public void SetPeripherierySymbolsVisible(bool state = true) {
		reel2DSymbolStrip.SetPeripherierySymbolsVisible(state);
	}

	/// <summary>
	/// Strip index is row + 1 because strip index 0 holds row -1. The world y of symbolsRoot is
	/// subtracted from the symbol's local position. TheFruit returns the reel's own position with z
	/// set to 0.
	/// </summary>
	public Vector3 GetSymbolLocalPosition(int row) {
		if(slotsEngine.machine.type != SlotMachine.MachineType.TheFruit) {
			int deltaRow = row + 1;
			Vector3 offset = new Vector3(0.0f, symbolsRoot.position.y, 0.0f);
			return reel2DSymbolStrip.GetSymbolByIndex(deltaRow).transform.localPosition - offset;
		}
		else {
			return new Vector3(transform.localPosition.x, transform.localPosition.y, 0.0f);
		}
	}

	/// <summary>
	/// Same row mapping as GetSymbolLocalPosition, using world positions.
	/// </summary>
	public Vector3 GetSymbolPosition(int row) {
		if(slotsEngine.machine.type != SlotMachine.MachineType.TheFruit) {
			int deltaRow = row + 1;
			Vector3 offset = new Vector3(0.0f, symbolsRoot.position.y, 0.0f);
			return reel2DSymbolStrip.GetSymbolByIndex(deltaRow).transform.position - offset;
		}
		else {
			return new Vector3(transform.position.x, transform.position.y, 0.0f);
		}
	}

	public ReelSymbol GetSymbolObject(int row) {
		int deltaRow = row+1;
		return GetSymbolStrip().GetSymbolByIndex(deltaRow);
	}

	/// <summary>
	/// Builds a rect centred on the reel and picks an edge or corner. Center returns the centre
	/// unchanged. For a reel 100 wide at x 0, right-hand sides give x 50 and left-hand sides give
	/// -50.
	/// </summary>
	public Vector3 GetAnchorPoint(UIAnchor.Side side)
	{
		Vector3 result = new Vector3(transform.position.x, transform.position.y, transform.position.z);

		float reelWidth = GetReelWidth();
		float reelHeight = GetReelHeight();
		Rect r = new Rect(transform.position.x - reelWidth/2, transform.position.y - reelHeight/2, reelWidth, reelHeight);
		
		if (side != UIAnchor.Side.Center)
		{
			if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight)
			{
				result.x = r.xMax;
			}
			else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Center || side == UIAnchor.Side.Bottom)
			{
				result.x = transform.position.x;
			}
			else
			{
				result.x = r.xMin;
			}
			
			if (side == UIAnchor.Side.Top || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.TopLeft)
			{
				result.y = r.yMax;
			}
			else if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Center || side == UIAnchor.Side.Right)
			{
				result.y = transform.position.y;
			}
			else
			{
				result.y = r.yMin;
			}
		}
		return result;
	}

	/// <summary>
	/// Symbol width × scale × the strip root's world X scale. 200 × 0.5 × 2 gives 200.
	/// </summary>
	public float GetReelWidth()
	{
		float width = LevelManager.CurrentLevel.symbolWidth * LevelManager.CurrentLevel.symbolScale;
		return width * GetSymbolStrip().symbolsRoot.transform.lossyScale.x;
	}

	/// <summary>
	/// Symbol height × scale × number of rows × the strip root's world Y scale.
	/// </summary>
	public float GetReelHeight(bool includePeripherierySymbols = false)
	{
		return GetSymbolScale() * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows * GetSymbolStrip().symbolsRoot.transform.lossyScale.y;
	}

	public float GetSymbolScale()
	{
		return LevelManager.CurrentLevel.symbolHeight * LevelManager.CurrentLevel.symbolScale;
	}
	#endregion

	/// <summary>
	/// Maps a positive direction to 0 and any other value to 1, matching how Init builds the cached
	/// configs.
	/// </summary>
	int GetCachedGoKitIndexForSpinDirection() {
		return (spinDirection > 0) ? 0 : 1;
	}

	/// <summary>
	/// Debug overlay, drawn when debugReelDisplay is on. It shows the state with a colour and bar
	/// length (idle blue, spinning green, stopping red) and the current rotationStep.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = ReelsManager.Instance.debugUI;	
		if(ReelsManager.Instance.debugReelDisplay) {
			Vector2 debugDisplaySize = new Vector2(100,140);
			Vector3 screenPos = ReelsManager.Instance.reelsCamera.WorldToScreenPoint(transform.position);
			var backgroundMarker = "";
			switch(currentReelState) {
			case ReelState.idle:
				GUI.color = new Color(0.85f,0.85f,1.0f);
				backgroundMarker = "██\n";
				break;
			case ReelState.spinning:
				GUI.color = new Color(0.15f,1.0f,0.15f);
				backgroundMarker = "████\n";
				break;
			case ReelState.stopping:
				GUI.color = new Color(1.0f,0.15f,0.15f);
				backgroundMarker = "████████\n";
				break;
			default:
				
				break;
			}
			
			GUI.Box(new Rect(screenPos.x - debugDisplaySize.x/2,screenPos.y - debugDisplaySize.y/3,debugDisplaySize.x,debugDisplaySize.y),
			        "-" + currentReelState + "-\n"+ backgroundMarker +
			        
			        "\n:" +rotationStep.ToString()  + ":\n");
		}
	}
	
}
