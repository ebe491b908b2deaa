/*
 * Moves one meteor with a position tween, then swaps the symbol at a stored reel column and row,
 * plays break particles and hides the rock. SetPosition has to be called before Play so the tween
 * has endpoints and the finish callback knows which cell to change.
 */
using UnityEngine;

public class BlackholeMeteor : MonoBehaviour 
{
	[SerializeField]
	private TweenPosition tweenPosition;

	[SerializeField]
	private UISprite symbolSprite;

	[SerializeField]
	private ParticleSystem breakParticles;

	[SerializeField]
	private GameObject rockObject;

	private int column;
	private int row;

	private void MakePixelPerfect()
	{
		symbolSprite.MakePixelPerfect();
	}

	public void Play()
	{
		SetActive(true);

		tweenPosition.Play(true);

		if (rockObject)
		{
			NGUITools.SetActive(rockObject, true);
		}
	}

	public void Stop()
	{
		SetActive(false);

		// Reset puts the tween back at its start, so the next Play begins from the start point
		// again.
		tweenPosition.Reset();
	}

	public void SetPosition(Vector3 startPosition, Vector3 endPosition, int x, int y)
	{
		// Tween endpoints are converted into the parent's local space because TweenPosition
		// animates local position.
		tweenPosition.from = transform.parent != null ? transform.parent.InverseTransformPoint(startPosition) : startPosition;
		tweenPosition.to = transform.parent != null ? transform.parent.InverseTransformPoint(endPosition) : endPosition;
		tweenPosition.eventReceiver = this.gameObject;
		// The callback is looked up by name, so renaming OnTweenComplete would silently stop the
		// symbol swap and particles.
		tweenPosition.callWhenFinished = "OnTweenComplete";

		column = x;
		row = y;
	}

	private void SetActive(bool isActive)
	{
		NGUITools.SetActive(this.gameObject, isActive);
	}

	private void OnTweenComplete()
	{
		// column indexes ReelsManager.reels and row is passed to the symbol strip, both taken from
		// the last SetPosition call.
		ReelsManager.Instance.reels[column].GetSymbolStrip().SwapSymbol(row, "wi", false);

		breakParticles.Play(true);

		if (rockObject)
		{
			NGUITools.SetActive(rockObject, false);
		}
	}
}
