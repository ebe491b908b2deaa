// Holds nothing the game calls: the game imports namespace pririto.logging without using a type from it.
namespace pririto.logging
{
	internal static class LoggingNamespace
	{
	}
}
