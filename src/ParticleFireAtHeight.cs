/*
 * Plays the particle system once the object rises above triggerY, then removes this component.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleFireAtHeight : MonoBehaviour
{
	private ParticleSystem particles;
	private bool triggered;
	public float triggerY = 0.5f;
	
	public Vector2 randomDelay;
	private float randomDelayValue;
	
	void Awake()
	{	
		particles = gameObject.GetComponent<ParticleSystem>();
		
		// A zero randomDelay range leaves the delay at 0, so the effect fires in the same frame
		// the height is crossed.
		if(randomDelay.magnitude > 0.001f)
		{
			randomDelayValue = UnityEngine.Random.Range(randomDelay.x, randomDelay.y);
		}
	}
	
	
	void Update()
	{
		if( transform.position.y > triggerY)
		{
			if(randomDelayValue > 0.0f)
			{
				Invoke("Poof", randomDelayValue);
			}
			else
			{
				Poof();
			}				
		} 
	}
	
	void Poof()
	{
		triggered = true;
		particles.Play();
		
		NGUITools.Destroy(this);
	}
}
