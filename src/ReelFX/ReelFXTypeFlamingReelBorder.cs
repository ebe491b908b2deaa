// Flames round the reels during a hot streak: its particles burn while it plays and die down when
// it stops.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeFlamingReelBorder : ReelFXType
	{
		public override void Play()
		{
			base.Play();
			foreach (ParticleSystem flames in GetComponentsInChildren<ParticleSystem>(true))
			{
				flames.Play(true);
			}
		}

		public override void Stop()
		{
			foreach (ParticleSystem flames in GetComponentsInChildren<ParticleSystem>(true))
			{
				flames.Stop(true);
			}
			base.Stop();
		}
	}
}
