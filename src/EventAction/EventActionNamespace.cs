// Holds the namespace of the game's event actions, which the no-ads purchase manager still imports; nothing in it is used now.
namespace EventAction
{
	internal static class EventActionNamespace
	{
	}
}
