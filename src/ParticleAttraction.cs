/*
 * Each frame while the system plays, pulls every live particle straight toward endPoint. A
 * particle moves at most attractionSpeed times the frame time and never overshoots.
 */
using UnityEngine;

public class ParticleAttraction : MonoBehaviour
{
	public ParticleSystem PS;
	public Transform endPoint;
	public float attractionSpeed = 1f;
	
	// Update is called once per frame
	void Update ()
	{
		Attract();
	}
	
	public void Attract()
    {
        if (!PS.isPlaying)
        {
            return;
        }

        // The array is sized to the current count, so GetParticles returns every live particle,
        // and SetParticles writes the same number back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[PS.particleCount];
        int num = PS.GetParticles(particles);

        for (int i = 0; i < num; i++)
        {
            particles[i].position = Vector3.MoveTowards(particles[i].position, endPoint.position, Time.deltaTime * attractionSpeed);
        }

        PS.SetParticles(particles, num);
    }
}
