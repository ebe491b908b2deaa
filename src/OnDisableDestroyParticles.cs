/*
 * Collects every ParticleSystem on this object and its descendants once in Start. It clears their
 * live particles whenever the object is disabled or DestroyParticles is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnDisableDestroyParticles : MonoBehaviour
{
    public List<ParticleSystem> particleSystems = new List<ParticleSystem>();

    void Start()
    {
        // Clearing first discards entries assigned in the inspector, so the list matches the
        // hierarchy at Start. Systems added later are not tracked.
        particleSystems.Clear();

        GrabAllParticleSystemRecursively(this.transform);
    }

    void OnDisable()
    {
        DestroyParticles();
    }
    
    public void DestroyParticles()
    {
        if ((particleSystems != null) && (particleSystems.Count > 0))
        {
            for (int i = 0; i < particleSystems.Count; i++)
            {
                // Skips systems destroyed since Start, which Unity's null check reports as null.
                if(particleSystems[i] != null)
                {
                    // Clear(true) also clears child systems. It removes current particles without
                    // stopping emission.
                    particleSystems[i].Clear(true);
                }
            }
        }
    }

    private void GrabAllParticleSystemRecursively(Transform t)
    {
        ParticleSystem ps = t.GetComponent<ParticleSystem>();

        if (ps != null)
        {
            particleSystems.Add(ps);
        }

        if(t.childCount > 0)
        {
            foreach(Transform child in t)
            {
                GrabAllParticleSystemRecursively(child);
            }
        }
    }
}
