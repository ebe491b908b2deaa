/*
 * An editor-only test helper triggered by releasing the U key. With playImmediately set, it plays
 * the particle system and its children. Otherwise it emits one particle per frame for
 * defaultEmissionTime seconds, which gives about 60 particles over 1 second at 60 frames per
 * second.
 */
using UnityEngine;
using System.Collections;

public class EmitParticleScript : MonoBehaviour {
	public bool playImmediately;
	
	[SerializeField] private ParticleSystem particleSystem;
		
	[SerializeField] private float defaultEmissionTime = 1f;
		
	private void doEmission()
	{
		if(playImmediately)
		{
			particleSystem.Play(true);
		}
		else
		{
			StartCoroutine(Emit(defaultEmissionTime));
		}
	}
	
	private IEnumerator Emit(float duration)
	{
		float endTime = Time.time+duration;
		
		while(Time.time < endTime)
		{
			particleSystem.Emit(1);
			yield return null;
		}
		yield return null;
	}
	
	void Update()
	{
		if(Application.isEditor)
		{
			if(Input.GetKeyUp(KeyCode.U))
			{
				doEmission();
			}
		}
	}
}
