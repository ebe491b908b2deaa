/*
 * A multiplier orb that tweens its position and scale and reports back through notifications.
 * Finishing a forward Animate posts OnGoldenDragonOrbCenter with the orb's sprite color. A move
 * that ends away from the origin waits, then calls MoveBackToOrigin, and the end of that return
 * posts OnGoldenDragonOrbReturn.
 */
using System.Collections;
using UnityEngine;

public class GoldenDragonOrb : MonoBehaviour 
{
	[SerializeField] private GameObject target;
	[SerializeField] private TweenPosition tweenPos;
	[SerializeField] private TweenScale tweenScale;
	[SerializeField] private UILabel multiplierLabel;

	public UISprite sprite;

	public int multiplier = 1;

	public Color effectColor = Color.cyan;

	/// <summary>
	/// MoveToPosition clears this flag and MoveBackToOrigin sets it; OnTweenReturn reads it to tell
	/// the outward leg from the return leg.
	/// </summary>
	private bool atOrigin = true;

	private static float ORB_MOVE_DURATION = 0.35f;
	private static float ORB_BACK_ORIGIN_DELAY = 0.95f;

	public void SetUpLabel(int multiplier)
	{
		multiplierLabel.text = string.Format("x{0}", multiplier);
		this.multiplier = multiplier;
	}

	public void SetActive(bool isActive)
	{
		NGUITools.SetActive(target, isActive);
	}

	public void Animate(bool direction)
	{
		tweenScale.eventReceiver = gameObject;

		if(direction)
		{
			// Only forward play reports completion; playing in reverse clears the callback so
			// shrinking back posts nothing.
			tweenScale.callWhenFinished = "OnTweenComplete";
		}else{
			tweenScale.callWhenFinished = string.Empty;
		}

		tweenPos.Play(direction);
		tweenScale.Play(direction);
	}

	public void MoveToPosition(Vector3 endPosition, bool worldToLocal = true, bool tweenReturn = true)
	{
		tweenPos.from = transform.localPosition;
		// With worldToLocal, the offset of endPosition in the orb's own space is added to its
		// current local position.
		tweenPos.to = worldToLocal ? transform.localPosition + transform.InverseTransformPoint(endPosition) : endPosition;

		tweenPos.eventReceiver = gameObject;
		tweenPos.callWhenFinished = tweenReturn ? "OnTweenReturn" : string.Empty;
		tweenPos.duration = ORB_MOVE_DURATION;
		tweenPos.Reset();
		tweenPos.Play(true);

		atOrigin = false;
	}

	public void SetPosition(Vector3 pos, bool worldToLocal = true)
	{
		transform.localPosition = worldToLocal ? transform.localPosition + transform.InverseTransformPoint(pos) : pos;
	}

	public void MoveBackToOrigin()
	{
		MoveToPosition(Vector3.zero, false);
		// Set after the call because MoveToPosition clears the flag. When this return finishes,
		// OnTweenReturn then posts instead of scheduling another return.
		atOrigin = true;
	}

	public void ResetOrb()
	{
		transform.localPosition = Vector3.zero;
		// Disabling the tween stops a running move from overwriting the reset position.
		tweenPos.enabled = false;
	}

	private void OnTweenComplete()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnGoldenDragonOrbCenter", new Hashtable() { { "color", sprite.color } });
	}

	private void OnTweenReturn()
	{
		if(atOrigin)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnGoldenDragonOrbReturn");
		}else{
			Invoke("MoveBackToOrigin", ORB_BACK_ORIGIN_DELAY);
		}
	}
}
