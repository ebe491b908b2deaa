// Holds the namespace of the game's data extension methods, which some popups still import; nothing in it is used now.
namespace DataExtensionMethods
{
	internal static class DataExtensionMethodsNamespace
	{
	}
}
