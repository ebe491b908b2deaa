// Timing and motion of the reels: how long and fast they spin, how each reel's stop is staggered,
// the wind-up before, the bounce and deceleration at the end, and nudges.
using UnityEngine;

public class ReelAnimationConfiguration : ScriptableObject
{
	public float spinTime = 1.5f;
	// Delay between one reel's stop and the next.
	public float spinTimeIncrement = 0.25f;
	// Extra spin times a reel may get, picked at random, when a scatter is pending or not.
	public float[] scatterSpinTimeIncrements = { 0.8f, 1.0f, 1.2f };
	public float[] normalSpinTimeIncrements = { 0.2f, 0.25f, 0.3f };
	public float staggerTime = 0.05f;

	public float spinSpeed = 18f;
	public float spinSpeedRandomize = 2f;
	public AnimationCurve spinTweenCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.8f, 1.05f), new Keyframe(1f, 1f));

	public float windUpTime = 0.15f;
	public float windUpAmt = 20f;
	public GoEaseType windUpEaseType = GoEaseType.QuadOut;

	public float stopBounceTime = 0.2f;
	public float stopBounceAmt = 16f;

	public float decelerationTime = 0.3f;
	public AnimationCurve decelerationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0.2f);

	// Seconds per symbol step of a nudge.
	public float nudgeTime = 0.15f;
	public GoEaseType nudgeEaseType = GoEaseType.QuadInOut;
}
