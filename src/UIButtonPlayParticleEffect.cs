/*
 * On click, plays or stops the assigned particle system, depending on the chosen effect.
 */
using UnityEngine;

public class UIButtonPlayParticleEffect : MonoBehaviour
{
	public enum PlayOrStop
	{
		Play,
		Stop
	}
	
	public ParticleSystem particles;
	
	public PlayOrStop effect;
	
	void OnClick()
	{
		if(effect == PlayOrStop.Play)	
			particles.Play();
		else
			particles.Stop();
	}
}
