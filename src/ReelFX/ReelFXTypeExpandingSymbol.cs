// The reel effect that grows a symbol over its whole reel (expanding wilds); it carries the grow effect.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeExpandingSymbol : ReelFXType
	{
		public FullSymbolGrowEffect fullSymbolGrowEffect;
	}
}
