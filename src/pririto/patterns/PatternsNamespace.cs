// Holds nothing the game calls: the game imports namespace pririto.patterns without using a type from it.
namespace pririto.patterns
{
	internal static class PatternsNamespace
	{
	}
}
