// Holds nothing the game calls: the game imports namespace Wellezo.Core.Util without using a type from it.
namespace Wellezo.Core.Util
{
	internal static class UtilNamespace
	{
	}
}
