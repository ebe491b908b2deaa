// The burst a flying coin plays where it lands: its particles and tweens play, then the object hides.
using UnityEngine;

public class PlayCoinHighlight : MonoBehaviour
{
	public float hideAfter = 0.5f;

	public void Play()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Play();
		}
		foreach (UITweener tween in GetComponentsInChildren<UITweener>())
		{
			tween.Reset();
			tween.Play(true);
		}
		CancelInvoke("Hide");
		Invoke("Hide", hideAfter);
	}

	private void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
