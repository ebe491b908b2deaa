// A burst of particles over a reel when a streak grows: every particle system under it fires once.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeStreakParticleBurst : ReelFXType
	{
		public override void Play()
		{
			base.Play();
			foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
			{
				particles.Stop(true);
				particles.Clear(true);
				particles.Play(true);
			}
		}
	}
}
