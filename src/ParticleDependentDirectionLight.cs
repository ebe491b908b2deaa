/*
 * Keeps a light on only while the assigned particle system is alive, meaning it is emitting or
 * still has particles. This is checked each frame after updates, and nothing happens while either
 * reference is unassigned.
 */
using UnityEngine;

public class ParticleDependentDirectionLight : MonoBehaviour
{
	public ParticleSystem particleSystem;
    public Light lightSource;

	void LateUpdate() 
    {
        if (particleSystem == null || lightSource == null)
        {
            return;
        }
		lightSource.enabled = particleSystem.IsAlive();
	}
}
