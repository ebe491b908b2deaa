// The reel effect holding one melty reel's column of symbol effects.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeMeltySymbols : ReelFXType
	{
		public MeltyReelSymbolColumn meltySymbolColumns;
	}
}
