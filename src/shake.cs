// Shakes its object: random offsets around its resting position that die away over the duration.
using UnityEngine;

public class shake : MonoBehaviour
{
	public float duration = 0.5f;
	public float magnitude = 10f;

	private Vector3 rest;
	private float remaining;

	/// <summary>
	/// Rest is captured only when no shake is running, so calling Shake again mid-shake restarts
	/// the timer without adopting a shaken position as rest.
	/// </summary>
	public void Shake()
	{
		if (remaining <= 0f)
		{
			rest = transform.localPosition;
		}
		remaining = duration;
	}

	public void Stop()
	{
		if (remaining > 0f)
		{
			transform.localPosition = rest;
		}
		remaining = 0f;
	}

	void Update()
	{
		if (remaining <= 0f)
		{
			return;
		}
		remaining -= Time.deltaTime;
		if (remaining <= 0f)
		{
			Stop();
			return;
		}
		// The range fades linearly: magnitude 10, duration 0.5 and remaining 0.25 give offsets
		// within ±5.
		float strength = magnitude * remaining / Mathf.Max(duration, 0.0001f);
		transform.localPosition = rest + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
	}
}
