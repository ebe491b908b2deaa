/*
 * Alternates a set of scale tweens forward and backward on a fixed interval while playing, and
 * stops by playing them backward once more. Inspector test flags trigger each action once and then
 * clear themselves.
 */
using UnityEngine;
using System.Collections;

public class TournamentLabelToggle : MonoBehaviour
{
	public TweenScale[] tweenScales;

	public bool IsPlaying
	{
		get
		{
			return isPlaying;
		}
	}

	bool isPlaying = false;

	public bool testRepeated;
	public bool testForward;
	public bool testBackward;
	public float alternateInterval = 2.0f;

	void Update()
	{
		if (testRepeated)
		{
			testRepeated = false;
			AlternateRepeated();
		}

		if (testForward)
		{
			testForward = false;
			ToggleDescription(true);
		}

		if (testBackward)
		{
			testBackward = false;
			ToggleDescription(false);
		}
	}

	public void AlternateRepeated()
	{
		if (isPlaying)
			return;

		// isPlaying is set even when the object is inactive and no coroutine starts, so later
		// calls return early until StopAndReset runs.
		isPlaying = true;
		StopAllCoroutines();

		if (gameObject.activeInHierarchy)
			StartCoroutine(AlternateToggle(alternateInterval));
	}

	public void StopAndReset()
	{
		if (!isPlaying)
			return;

		if (isPlaying)
			StopAllCoroutines();

		ToggleDescription(false);
		isPlaying = false;
	}

	void ToggleDescription(bool showMoneyLabel)
	{
		// UI for tournament jackpot is seen as moving on and fade in as alternate
		for (int i = 0; i < tweenScales.Length; i++)
			tweenScales[i].Play(showMoneyLabel);
	}

	IEnumerator AlternateToggle(float interval)
	{
		yield return new WaitForSeconds(interval);
		ToggleDescription(true);
		
		yield return new WaitForSeconds(interval);
		ToggleDescription(false);

		// Restarting itself after both waits keeps the cycle going until StopAllCoroutines ends
		// it.
		yield return StartCoroutine(AlternateToggle(interval));
	}
}
