// Holds the namespace of the game's small Facebook helpers, which the recoup popup still imports; nothing in it is used now.
namespace FacebookMini
{
	internal static class FacebookMiniNamespace
	{
	}
}
