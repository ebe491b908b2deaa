// The black hole over the reels of the bees machine; it carries the black hole effect.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeBlackhole : ReelFXType
	{
		public BlackholeEffect blackholeEffect;
	}
}
