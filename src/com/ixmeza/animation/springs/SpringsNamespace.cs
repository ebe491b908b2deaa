// Holds nothing the game calls: the game imports namespace com.ixmeza.animation.springs without using a type from it.
namespace com.ixmeza.animation.springs
{
	internal static class SpringsNamespace
	{
	}
}
