// The game's RKAPIBuilder namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace RKAPIBuilder
{
	internal static class RKAPIBuilderNamespace
	{
	}
}
