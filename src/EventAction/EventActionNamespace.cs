// Holds the namespace of the game's event actions, which the no-ads purchase manager imports; it holds none of their types.
namespace EventAction
{
	internal static class EventActionNamespace
	{
	}
}
