// Holds nothing the game calls: the game imports namespace pririto.net without using a type from it.
namespace pririto.net
{
	internal static class NetNamespace
	{
	}
}
