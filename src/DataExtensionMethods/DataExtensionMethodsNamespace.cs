// Holds the namespace of the game's data extension methods, which some popups import; it holds none of their types.
namespace DataExtensionMethods
{
	internal static class DataExtensionMethodsNamespace
	{
	}
}
