// Holds nothing the game calls: the game imports namespace com.ixmeza.reels without using a type from it.
namespace com.ixmeza.reels
{
	internal static class ReelsNamespace
	{
	}
}
