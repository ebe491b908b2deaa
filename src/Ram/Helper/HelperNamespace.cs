// The game's Ram.Helper namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace Ram.Helper
{
	internal static class HelperNamespace
	{
	}
}
