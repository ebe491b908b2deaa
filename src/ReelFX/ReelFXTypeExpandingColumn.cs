// The reel effect that grows a column over its reel (casino machines); it carries the grow effect.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeExpandingColumn : ReelFXType
	{
		public FullColumnGrowEffect fullColumnGrowEffect;
	}
}
