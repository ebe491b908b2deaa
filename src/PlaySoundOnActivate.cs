/*
 * Each time the object is enabled, plays one clip picked at random from the sound array after
 * delay. It can skip the first enable. Disabling cancels a play still waiting.
 */
using UnityEngine;

public class PlaySoundOnActivate : MonoBehaviour
{
	public AudioClip[] sound;
	public float delay;
	public bool dontPlayOnFirstEnable;

	private bool disabled = true;
	private bool firstEnable = true;
	
	public void OnEnable()
	{
		if(!dontPlayOnFirstEnable || !firstEnable)
		{
			Invoke("Activated", delay);
		}
		firstEnable = false;
	}
	
	public void OnDisable()
	{
		CancelInvoke();
	}
	
	public void Activated()
	{
		SoundManager.PlayCappedSFX(sound[UnityEngine.Random.Range(0,sound.Length)], "UI", float.MaxValue, float.MaxValue, default(Vector3), 0f);
	}

}
