// Holds nothing the game calls: the game imports namespace pririto.core without using a type from it.
namespace pririto.core
{
	internal static class CoreNamespace
	{
	}
}
