// The game's Renrebex.Util namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace Renrebex.Util
{
	internal static class UtilNamespace
	{
	}
}
