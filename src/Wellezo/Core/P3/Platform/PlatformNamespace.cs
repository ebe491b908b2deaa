// Holds nothing the game calls: the game imports namespace Wellezo.Core.P3.Platform without using a type from it.
namespace Wellezo.Core.P3.Platform
{
	internal static class PlatformNamespace
	{
	}
}
