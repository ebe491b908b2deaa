// Holds nothing the game calls: the game imports namespace Wellezo.Zdk without using a type from it.
namespace Wellezo.Zdk
{
	internal static class ZdkNamespace
	{
	}
}
