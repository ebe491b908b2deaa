/*
 * Emits one blast particle delay seconds after each enable, and clears the blast on disable.
 */
using UnityEngine;

public class FiveOfAKind : MonoBehaviour
{
	public ParticleSystem blast;
	public float delay = 0.45f;
	
	void OnEnable()
	{
		Invoke("Blast", delay);
	}
	
	void OnDisable()
	{
		blast.Clear();
	}
	
	void Blast()
	{
		blast.Emit(1);
	}
}
