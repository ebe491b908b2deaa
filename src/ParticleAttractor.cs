/*
 * Each frame, copies out every live particle of each listed system, blends its velocity toward a
 * vector of length speed aimed at this object, and writes the particles back.
 */
using UnityEngine;

//pulls the particles of the given systems towards this transform

public class ParticleAttractor : MonoBehaviour {
    public ParticleSystem[] systems;
    float radius = 10.0F;
    public float power = 1.0f;
    public float maxPower = 100.0f;
    public float speed=5.0f;

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < systems.Length; i++ )
        {
            ParticleSystem system = systems[i];
            Transform sTransform = system.transform;
            // A new buffer sized to the current live count is allocated every frame, and
            // SetParticles writes back exactly that many.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
            system.GetParticles(particles);

            for (int p = 0; p < system.particleCount; p++)
            {
                                Vector3 particlepos = particles[p].position;
                                Debug.DrawLine(particlepos, this.transform.position, new Color(1.0f,0.5f,0.5f, 0.25f));
                                
                                Vector3 direction = this.transform.position - particlepos;
                                // Weight falls linearly from power/maxPower at distance 0 to 0 at
                                // radius, e.g. 5 units away gives (1 - 5/10) * 1/100 = 0.005, and
                                // Lerp clamps negative weights beyond radius to 0, leaving those
                                // particles unchanged.
                                float eval = ((1.0f - ((direction ).magnitude / radius)) * power / maxPower);
                                // Normalized only after the distance is used, so distance still
                                // sets the weight while the target velocity keeps length speed.
                                direction.Normalize();
                                particles[p].velocity = Vector3.Lerp(particles[p].velocity, (direction * speed), eval * Time.deltaTime);
            }
            system.SetParticles(particles, particles.Length);
        }
    }

}
