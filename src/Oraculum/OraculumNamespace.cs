// The game's Oraculum namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace Oraculum
{
	internal static class OraculumNamespace
	{
	}
}
