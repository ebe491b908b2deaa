// A rainbow that scrolls over a reel while it plays: its texture scrollers keep moving in step.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeScrollingRainbow : ReelFXType
	{
		public override void Play()
		{
			base.Play();
			foreach (TextureScrollUV scroller in GetComponentsInChildren<TextureScrollUV>(true))
			{
				scroller.SynchronizeUVs();
			}
		}
	}
}
