// Holds nothing the game calls: the game imports namespace Wellezo.Slots.Core without using a type from it.
namespace Wellezo.Slots.Core
{
	internal static class CoreNamespace
	{
	}
}
