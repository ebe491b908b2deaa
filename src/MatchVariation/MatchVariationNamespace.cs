// The game's MatchVariation namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace MatchVariation
{
	internal static class MatchVariationNamespace
	{
	}
}
