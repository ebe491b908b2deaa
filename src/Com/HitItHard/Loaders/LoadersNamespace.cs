// Holds the namespace of the game's loaders, which the game controls still import; nothing in it is used now.
namespace Com.HitItHard.Loaders
{
	internal static class LoadersNamespace
	{
	}
}
