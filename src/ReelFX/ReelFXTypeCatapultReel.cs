/*
 * Defines two ReelFX types: a nudge effect whose UV scroll direction follows the machine's nudge
 * steps when played, and a catapult reel effect that holds its effect component.
 */
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeNudge: ReelFXType
	{
		public UITextureScrollUV scrollUVs;
		
		public override void Play()
		{
			base.Play();
			
			// Each pass overwrites the same scroll speed, so the sign of the reel with the last
			// index decides the direction; x and the size of y are kept.
			for(int i=0; i<MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; ++i)
			{
				if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.reelNudgeSteps[i] < 0)
					scrollUVs.scrollSpeed = new Vector2(scrollUVs.scrollSpeed.x, Mathf.Abs(scrollUVs.scrollSpeed.y) * -1f);
				else
					scrollUVs.scrollSpeed = new Vector2(scrollUVs.scrollSpeed.x, Mathf.Abs(scrollUVs.scrollSpeed.y));
			}
		}
		
		public override void Stop()
		{
			base.Stop();
		}
	}
	
	public class ReelFXTypeCatapultReel: ReelFXType
	{
		public CatapultReelEffect catapultReelEffect;
	}
}
