// The game's Middleware namespace: a script imports it but uses none of its types, so it holds only this marker.
namespace Middleware
{
	internal static class MiddlewareNamespace
	{
	}
}
