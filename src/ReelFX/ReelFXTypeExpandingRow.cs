// The reel effect that grows a bad or dash symbol along its row (the pits); it carries the grow effect.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeExpandingRow : ReelFXType
	{
		public FullRowGrowEffect fullRowGrowEffect;
	}
}
