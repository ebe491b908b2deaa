// The game's ProgressiveCore namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace ProgressiveCore
{
	internal static class ProgressiveCoreNamespace
	{
	}
}
