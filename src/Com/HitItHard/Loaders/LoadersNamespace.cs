// Holds the namespace of the game's loaders, which the game controls import; it holds none of their types.
namespace Com.HitItHard.Loaders
{
	internal static class LoadersNamespace
	{
	}
}
