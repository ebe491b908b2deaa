// The game's Ram.Data namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace Ram.Data
{
	internal static class DataNamespace
	{
	}
}
