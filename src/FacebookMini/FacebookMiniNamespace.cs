// Holds the namespace of the game's small Facebook helpers, which the recoup popup imports; it holds none of their types.
namespace FacebookMini
{
	internal static class FacebookMiniNamespace
	{
	}
}
