// Holds nothing the game calls: the game imports namespace com.wellezo.core.util without using a type from it.
namespace com.wellezo.core.util
{
	internal static class UtilNamespace
	{
	}
}
